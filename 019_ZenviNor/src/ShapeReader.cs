/*
 * Reads one little-endian unsigned 16-bit value into a UShortHolder that wraps the incoming
 * record, replaces the reference with it and returns true.
 */
using System.IO;

internal sealed class ShapeReader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 _object, Stream data)
    {
        var cursor = new UShortHolder(_object);
        var binaryReader = new BinaryReader(data);
        cursor.SetValue(binaryReader.ReadUInt16());
        _object = cursor;
        return true;
    }
}
