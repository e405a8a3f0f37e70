/*
 * Wraps a record in a LinkedItemHolder2 and reads its font descriptor from the stream, always
 * returning true.
 */
using System.IO;

internal sealed class TypedRecordReader : RecordReaderBase
{
    /// <inheritdoc />
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        LinkedItemHolder2 holder = new LinkedItemHolder2(record);
        BinaryReader reader = new BinaryReader(stream);
        // The header size is flags times two minus 6, so flags 20 gives 34 bytes.
        holder.SetLink((FontDescriptor)new TextHeaderReader(holder.GetFlags() * 2u - 6u).ReadEntity(reader));
        record = holder;
        return true;
    }
}
