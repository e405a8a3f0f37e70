/*
 * Reads one little-endian 16-bit value into a CodeHolder wrapping the incoming record, then
 * replaces the record with it.
 */
using System.IO;

internal sealed class HeaderReaderShort : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        var holder = new CodeHolder(record);
        var reader = new BinaryReader(stream);

        holder.eyvd(reader.ReadUInt16());

        record = holder;
        return true;
    }
}
