/*
 * Reads a gradient rectangle as two little-endian 32-bit integers, upper-left first, then
 * lower-right, advancing the reader by 8 bytes.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfGradientRectangleReader
{
	public static EmfGradientRectangle ReadGradientRectangle(BinaryReader reader)
	{
		EmfGradientRectangle rectangle = new EmfGradientRectangle();
		rectangle.UpperLeft = reader.ReadInt32();
		rectangle.LowerRight = reader.ReadInt32();
		return rectangle;
	}
}
