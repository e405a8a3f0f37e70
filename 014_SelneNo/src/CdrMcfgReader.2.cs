/*
 * Reads a CDR page-size record. It skips a header whose length depends on the file version, reads
 * a width and a height, and stores them on the mcfg object and, converted to pixels, on the
 * document.
 */
using SelneNo.FileFormats.Cdr.Exceptions;
using SelneNo.FileFormats.Cdr.Objects;
using System;

internal sealed class CdrMcfgReader       : RecordProcessorBase
{
    public CdrMcfgReader() : base()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject cdrObject, Int32 size)
    {
        // Objects other than CdrMcfg are ignored, and the stream position is left where it is.
        CdrMcfg mcfg = cdrObject as CdrMcfg;

        if (mcfg == null)
            return;

        // Version 1300 and up skips 12 bytes, 900 to 1299 skips 4, and 600 to 699 skips 28; all
        // other versions skip nothing.
        if (cdrReader.Version >= 1300)
            reader.GetStream().Seek(0xc, System.IO.SeekOrigin.Current);
        else if (cdrReader.Version >= 900)
            reader.GetStream().Seek(0x4, System.IO.SeekOrigin.Current);
        else if ((cdrReader.Version < 700) && (cdrReader.Version >= 600))
            reader.GetStream().Seek(0x1c, System.IO.SeekOrigin.Current);

        Double ang = 0, agn = 0;

        // Before version 400 the record holds two corners after a 2-byte gap, and the size is
        // their absolute difference: read values 10, 5, 110 and 65 give a width of 100 and a
        // height of 60.
        if (cdrReader.Version < 400)
        {
            reader.GetStream().Seek(0x02, System.IO.SeekOrigin.Current);

            Double YMin = reader.ReadLength(cdrReader.BitDepth);
            Double XMin = reader.ReadLength(cdrReader.BitDepth);
            Double st   = reader.ReadLength(cdrReader.BitDepth);
            Double sin  = reader.ReadLength(cdrReader.BitDepth);

            ang = Math.Abs(st - YMin);
            agn = Math.Abs(sin - XMin);
        }
        else
        {
            // Later versions store the width and height directly, in that order.
            ang = reader.ReadLength(cdrReader.BitDepth);
            agn = reader.ReadLength(cdrReader.BitDepth);
        }

        mcfg.Width  = ang;
        mcfg.Height = agn;

        cdrReader.Document.dqth = CdrConversion.ToPixels(ang);
        cdrReader.Document.dqti = CdrConversion.ToPixels(agn);
    }
}
