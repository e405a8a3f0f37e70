/// <summary>
/// ReadRgb reads four bytes as red, green, blue and an ignored fourth byte, and returns an opaque
/// ARGB int with alpha 0xFF. WriteRgb writes red, green, blue and a zero byte, dropping the alpha.
/// </summary>
internal sealed class RgbColorSerializer
{
	public static int ReadRgb(System.IO.BinaryReader reader)
	{
		int red = reader.ReadByte();
		int green = reader.ReadByte();
		int blue = reader.ReadByte();
		reader.ReadByte();
		return -16777216 | (red << 16) | (green << 8) | blue;
	}

	public static void WriteRgb(System.IO.BinaryWriter writer, int color)
	{
		writer.Write((byte)(color >> 16));
		writer.Write((byte)(color >> 8));
		writer.Write((byte)color);
		writer.Write((byte)0);
	}
}
