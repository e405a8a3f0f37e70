/*
 * Reads a point as two little-endian 32-bit integers from BinaryReader, X first, each wrapped in
 * EmfBitFix28To4.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using System.IO;

internal sealed class EmfPointReader
{
    public static EmfPoint28To4 ReadPoint(BinaryReader reader)
    {
        var ret = new EmfPoint28To4();

        ret.X = new EmfBitFix28To4(reader.ReadInt32());
        ret.Y = new EmfBitFix28To4(reader.ReadInt32());

        return ret;
    }
}
