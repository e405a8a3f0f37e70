/*
 * Reads and writes a size as two 32-bit integers, width then height, so each method reverses the
 * other.
 */
using System.IO;

internal sealed class SizeSerializer {
	public static ZenviNor.Size ReadSize(BinaryReader reader) {
		int width = reader.ReadInt32();
		return new ZenviNor.Size(width, reader.ReadInt32());
	}

	public static void WriteSize(BinaryWriter writer, ZenviNor.Size size) {
		writer.Write(size.Width);
		writer.Write(size.Height);
	}
}
