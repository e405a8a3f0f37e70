/*
 * Casts the given record to Int16Quartet and writes its four values to the stream in order, first
 * to fourth, through a BinaryWriter, always returning true.
 */
using System.IO;

/// <summary>
/// Writes the four 16-bit fields of a record.
/// </summary>
internal sealed class HeaderFieldsWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 fieldRecord, Stream stream)
    {
        Int16Quartet record = (Int16Quartet)(object)fieldRecord;

        // The writer is left undisposed, so the caller's stream stays open; values are written
        // little-endian.
        BinaryWriter bw = new BinaryWriter(stream);
        bw.Write(record.GetFirstShort());
        bw.Write(record.GetSecondShort());
        bw.Write(record.GetThirdShort());
        bw.Write(record.GetFourthShort());
        return true;
    }
}
