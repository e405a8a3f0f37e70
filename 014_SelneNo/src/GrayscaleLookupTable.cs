/// <summary>
/// Builds 256 rows, one per index byte; for each bit group of the byte, high bits first, it writes
/// the weighted gray of that group's palette colour three times and ignores the colour's top byte.
/// </summary>
internal sealed class GrayscaleLookupTable : LookupTableBaseType
{
	protected override byte[][] BuildLookupTable(int[] palette)
	{
		int index = 0;
		byte[][] table = new byte[256][];
		int position = 0;
		byte gray = 0;
		int entrySize = ayhj * ayhl;
		for (index = 0; index < 256; index++)
		{
			table[index] = new byte[entrySize];
			position = 0;
			for (int i = 0; i < ayhl; i++)
			{
				// Same split as the other tables: (index >> (8 - (i + 1) * ckbq)) & ayhm.
				int paletteIndex = index >> 8 - (i + 1) * ckbq & ayhm;
				int color = palette[paletteIndex];
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				gray = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
				table[index][position++] = gray;
				table[index][position++] = gray;
				table[index][position++] = gray;
			}
		}
		return table;
	}
}
