/*
 * Reads one vertex: two 32-bit coordinates, then red, green, blue and alpha as 16-bit values, in
 * that order.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using System.IO;

internal sealed class EmfTriVertexReader
{
	public static EmfTriVertex ReadTriVertex(BinaryReader reader)
	{
		EmfTriVertex result = new EmfTriVertex
		{
			X = reader.ReadInt32(),
			Y = reader.ReadInt32(),
			Red = reader.ReadInt16(),
			Green = reader.ReadInt16(),
			Blue = reader.ReadInt16(),
			Alpha = reader.ReadInt16()
		};
		return result;
	}
}
