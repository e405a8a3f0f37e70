/*
 * Reads a blur effect record: a single-precision radius, then a 32-bit integer where any positive
 * value turns on edge expansion.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class EmfPlusBlurReader
{
    public static EmfPlusBlurEffect ReadBlurEffect(BinaryReader data)
    {
        var result = new EmfPlusBlurEffect();
        result.BlurRadius = data.ReadSingle();
        result.ExpandEdge = data.ReadInt32() > 0;
        return result;
    }
}
