/*
 * Stores the raw integer and splits its two lowest bits into two named entries, printing them when
 * tracing is on.
 */
using System;
using ZenbeMex;

internal sealed class FlagsWriter : BitFlagsBase
{
    public FlagsWriter()
    {
    }

    public override void ApplyFlags( int i)
    {
        // For example, i = 2 stores 0 under the first name and 1 under the second.
        RawValue = i;
        Values[StringTable2.Lookup(-2076526019)] = (i) & 1;
        Values[StringTable2.Lookup(-2076538977)] = (i >> 1) & 1;

        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(Values);
        }
    }
}
