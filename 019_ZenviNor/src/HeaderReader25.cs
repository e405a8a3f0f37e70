/*
 * Builds a PointPosition from the record and fills its left and then its top from two
 * little-endian UInt16 values; the reader is not disposed.
 */
using System.IO;

internal sealed class HeaderReader25 : RecordReaderBase
{
    override internal bool ReadFrom(ref ShapeRecord5 obj, System.IO.Stream stream)
    {
        PointPosition pen = new PointPosition(obj);

        BinaryReader reader = new BinaryReader(stream);

        pen.SetLeft(reader.ReadUInt16());
        pen.SetTop(reader.ReadUInt16());

        obj = pen;
        return true;
    }
}
