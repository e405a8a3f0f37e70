/*
 * Wraps a record in a DataHolder2 and, when its flags exceed 3, reads (flags - 3) * 2 extra bytes
 * from the stream into it; for example, flags 5 reads 4 bytes. The holder then replaces the
 * caller's record.
 */
using System.IO;

internal sealed class ExtendedHeaderReader2 : RecordReaderBase
{
    #region Methods
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        var holder = new DataHolder2(record);

        if (holder.GetFlags() > 3u)
        {
            var reader = new BinaryReader(stream);
            var extraBytes = reader.ReadBytes(((int)holder.GetFlags() - 3) * 2);
            holder.SetData(extraBytes);
        }
        record = holder;
        return true;
    }
    #endregion
}
