/*
 * Reads and writes a drawing state as a 16-bit mode, then a 16-bit color count, then that many
 * 32-bit colors. Each color is converted between its stored byte order and its in-memory order.
 */
using System.IO;

internal sealed class PaletteSerializer
{
	public static DrawingState6 ReadPalette(BinaryReader reader)
	{
		short count = default(short);
		DrawingState6 result = new DrawingState6();
		result.SetMode(reader.ReadInt16());
		// The mode comes before the count, which matches the order WritePalette writes them in.
		count = reader.ReadInt16();
		result.SetPalette(ReadColors(reader, count));
		return result;
	}

	public static void WritePalette(BinaryWriter writer, DrawingState6 state)
	{
		writer.Write(state.GetMode());
		writer.Write((short)state.GetPalette().Length);
		WriteColors(writer, state.GetPalette());
	}

	public static int[] ReadColors(BinaryReader reader, int count)
	{
		int[] array = new int[count];
		for (int i = 0; i < count; i++)
		{
			int num = reader.ReadInt32();
			// Swaps bytes 0 and 2 and forces the top byte to 0xFF, so stored 0x00332211 becomes
			// 0xFF112233.
			array[i] = -16777216 | ((num & 0xFF) << 16) | (num & 0xFF00) | ((num >> 16) & 0xFF);
		}
		return array;
	}

	/// <summary>
	/// Swaps the low and high bytes back, undoing ReadColors, and writes the top byte as zero.
	/// </summary>
	public static void WriteColors(BinaryWriter writer, int[] colors)
	{
		for (int i = 0; i < colors.Length; i++)
		{
			int num = colors[i];
			writer.Write(((num & 0xFF) << 16) | (num & 0xFF00) | ((num >> 16) & 0xFF));
		}
	}
}
