/// <summary>
/// Builds 256 rows, one per index byte; for each bit group of the byte, high bits first, it writes
/// that group's palette colour as red, green, blue and drops the top byte.
/// </summary>
internal sealed class RgbLookupTable : LookupTableBaseType
{
	protected override byte[][] BuildLookupTable(int[] palette)
	{
		int index = 0;
		byte[][] table = new byte[256][];
		int position = 0;
		int entrySize = ayhj * ayhl;
		for (index = 0; index < 256; index++)
		{
			table[index] = new byte[entrySize];
			position = 0;
			for (int i = 0; i < ayhl; i++)
			{
				int paletteIndex = index >> 8 - (i + 1) * ckbq & ayhm;
				int color = palette[paletteIndex];
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				table[index][position++] = red;
				table[index][position++] = green;
				table[index][position++] = blue;
			}
		}
		return table;
	}
}
