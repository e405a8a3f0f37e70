/// <summary>
/// Builds a lookup table that maps each source byte to the palette colors of the pixels it holds.
/// </summary>
internal sealed class PaletteLookupTableBuilder : lap
{
	/// <inheritdoc/>
	protected override byte[][] CreateLookupTable(int[] palette)
	{
		// There is one entry for every possible byte value. Each entry holds the colors of all
		// pixels packed in that byte.
		byte[][] table = new byte[256][];
		int entrySize = cehl * cehn;
		for (int value = 0; value < 256; value++)
		{
			table[value] = new byte[entrySize];
			int index = 0;
			for (int pixel = 0; pixel < cehn; pixel++)
			{
				// Pixels are taken from the high bits first. With 4 bits per pixel, 0x3A gives
				// palette indexes 3 and then 10.
				int paletteIndex = (value >> (8 - (pixel + 1) * aihb)) & ceho;
				int argb = palette[paletteIndex];
				byte a = (byte)(argb >> 24);
				byte r = (byte)(argb >> 16);
				byte g = (byte)(argb >> 8);
				byte b = (byte)argb;
				// Colors are stored in B, G, R, A order.
				table[value][index++] = b;
				table[value][index++] = g;
				table[value][index++] = r;
				table[value][index++] = a;
			}
		}
		return table;
	}
}
