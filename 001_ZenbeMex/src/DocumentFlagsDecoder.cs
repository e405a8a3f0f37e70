/*
 * Unpacks a packed integer into named entries of the inherited dmlf collection and keeps the raw
 * value in dmle. It prints the collection when SegmentStreamReader tracing is on.
 */
using System;

internal sealed class DocumentFlagsDecoder : BitFlagsBase
{
    public DocumentFlagsDecoder()
    {
    }

    public override void ParseFlags(int flags)
    {
        dmle = flags;
        dmlf[StringTable2.Lookup(-2076525850)] = flags & 1;
        dmlf[StringTable2.Lookup(-2076525296)] = (flags >> 1) & 1;
        // Two-bit fields are masked with 3. For flags 0x34 (binary 110100), bits 2–3 give 1 and
        // bits 4–5 give 3. Bits above 12 reach only dmle.
        dmlf[StringTable2.Lookup(-2076525305)] = (flags >> 2) & 3;
        dmlf[StringTable2.Lookup(-2076525258)] = (flags >> 4) & 3;
        dmlf[StringTable2.Lookup(-2076525275)] = (flags >> 6) & 1;
        dmlf[StringTable2.Lookup(-2076525233)] = (flags >> 7) & 1;
        dmlf[StringTable2.Lookup(-2076525200)] = (flags >> 8) & 1;
        dmlf[StringTable2.Lookup(-2076525157)] = (flags >> 9) & 1;
        dmlf[StringTable2.Lookup(-2076525182)] = (flags >> 10) & 3;
        dmlf[StringTable2.Lookup(-2076525136)] = (flags >> 12) & 1;
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(dmlf);
        }
    }
}
