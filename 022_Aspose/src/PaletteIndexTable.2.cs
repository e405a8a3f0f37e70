/// <summary>
/// Builds a 256-row lookup in which each byte value is split into EntriesPerByte fields of
/// BitsPerEntry bits, most significant first. Each field's colour from colorMap is written as blue,
/// green and red bytes.
/// </summary>
internal sealed class PaletteIndexTable : LookupBuilderBase
{
	public PaletteIndexTable()
	{
	}

	protected override byte[][] BuildPaletteTable(int[] colorMap)
	{
		byte[][] table = new byte[256][];
		int rowLength = BytesPerEntry * EntriesPerByte;
		for (int i = 0; i < 256; i++)
		{
			table[i] = new byte[rowLength];
			int position = 0;
			for (int j = 0; j < EntriesPerByte; j++)
			{
				// With 2 bits per entry and a mask of 3, j = 0 shifts by 6 to read the top two
				// bits, and j = 3 shifts by 0 to read the lowest two.
				int key = (i >> 8 - (j + 1) * BitsPerEntry) & EntryMask;
				int color = colorMap[key];
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				table[i][position++] = blue;
				table[i][position++] = green;
				table[i][position++] = red;
			}
		}
		return table;
	}
}
