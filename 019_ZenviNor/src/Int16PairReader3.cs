/*
 * Reads two little-endian signed 16-bit values, X then Y, into a new ShortPoint.
 */
using System.IO;

internal sealed class Int16PairReader3 : EntityReader
{
    internal override ShallowCloneable ReadEntity(BinaryReader a)
    {
        var result = new ShortPoint();
        result.SetX(a.ReadInt16());
        result.SetY(a.ReadInt16());
        return result;
    }
}
