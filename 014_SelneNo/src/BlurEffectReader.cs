/*
 * Reads a 32-bit float radius, then a 32-bit integer that sets ExpandEdge only when positive; zero
 * or negative gives false.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class BlurEffectReader
{
    public BlurEffectReader()
    {
    }

    public static EmfPlusBlurEffect ReadBlurEffect(BinaryReader aReader)
    {
        return new EmfPlusBlurEffect
        {
            BlurRadius = aReader.ReadSingle(),
            ExpandEdge = (aReader.ReadInt32() > 0)
        };
    }
}
