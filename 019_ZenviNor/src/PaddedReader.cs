/*
 * Wraps the last entity as a padded record and skips forward by its Flags5 value, leaving those
 * bytes unread.
 */
using System.IO;

internal sealed class PaddedReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 pLastLayoutEntity, System.IO.BinaryReader Stream)
    {
        PaddedRecord buf = new PaddedRecord(pLastLayoutEntity);
        if (buf.GetFlags5() != 0)
        {
            Stream.BaseStream.Seek(buf.GetFlags5(), System.IO.SeekOrigin.Current);
        }

        pLastLayoutEntity = buf;
        return true;
    }
}
