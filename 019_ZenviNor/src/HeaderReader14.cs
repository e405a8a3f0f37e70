/*
 * Reads four little-endian 16-bit integers as left, top, right and bottom into bounds built from
 * the record, replaces the caller's record with those bounds, and always returns true.
 */
using System.IO;

internal sealed class HeaderReader14 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 a, Stream b)
    {
        ShortBounds bounds = new ShortBounds(a);
        BinaryReader binaryReader = new BinaryReader(b);
        bounds.SetLeft(binaryReader.ReadInt16());
        bounds.SetTop(binaryReader.ReadInt16());
        bounds.SetRight(binaryReader.ReadInt16());
        bounds.SetBottom(binaryReader.ReadInt16());
        a = bounds;
        return true;
    }
}
