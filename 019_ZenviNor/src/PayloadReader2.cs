/*
 * Wraps the incoming record in a PayloadHeader and skips GetFlags5 bytes forward when that value
 * is nonzero. It then replaces the caller's record with the header.
 */
using System.IO;

internal sealed class PayloadReader2 : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 resource, BinaryReader binaryReader)
    {
        PayloadHeader header = new PayloadHeader(resource);
        if (header.GetFlags5() != 0)
        {
            binaryReader.BaseStream.Seek(header.GetFlags5(), SeekOrigin.Current);
        }
        resource = header;
        return true;
    }
}
