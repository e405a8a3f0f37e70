/*
 * Reads two consecutive 32-bit integers as the UpperLeft and then LowerRight of a gradient
 * rectangle.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfGradientRectangleReader
{
    public static EmfGradientRectangle ReadGradientRectangle(BinaryReader reader)
    {
        return new EmfGradientRectangle { UpperLeft = reader.ReadInt32(), LowerRight = reader.ReadInt32() };
    }
}
