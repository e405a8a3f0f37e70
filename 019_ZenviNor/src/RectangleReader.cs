/*
 * Reads four little-endian signed 16-bit values into a ShortQuad3 built from the incoming record,
 * and the new object replaces that record.
 */
using System.IO;

sealed class RectangleReader
    : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        var quad = new ShortQuad3(record);
        var reader = new BinaryReader(stream);
        quad.SetFirstShort(reader.ReadInt16());
        quad.SetSecondShort(reader.ReadInt16());
        quad.SetThirdShort(reader.ReadInt16());
        quad.SetFourthShort(reader.ReadInt16());
        record = quad;
        return true;
    }
}
