/*
 * Replaces the incoming record with a HeaderRecord6 built from it, then seeks forward past
 * GetFlags5 bytes, which needs a seekable stream.
 */
using System.IO;

internal sealed class HeaderSkipper : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        HeaderRecord6 header;
        
        header = new HeaderRecord6(record);
        if (header.GetFlags5() != 0)
            reader.BaseStream.Seek(header.GetFlags5(), SeekOrigin.Current);
        record = header;
        return true;
    }
}
