/*
 * Reads two consecutive single-precision floats from a BinaryReader, X first and then Y, into a
 * new point.
 */
using System.IO;
using ZenviNor;

internal sealed class FloatPointReader
{
    public static FloatPair4 ReadPoint(BinaryReader reader)
    {
        FloatPair4 point = new FloatPair4();
        point.SetX(reader.ReadSingle());
        point.SetY(reader.ReadSingle());
        return point;
    }
}
