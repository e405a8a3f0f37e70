/// <summary>
/// Expands an index byte into palette colours: each of 256 rows holds, for each bit group of the
/// byte, high bits first, that group's ARGB palette colour written as blue, green, red, alpha.
/// </summary>
internal sealed class BgraLookupTable : LookupTableBaseType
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
				// Parsed as (index >> (8 - (i + 1) * ckbq)) & ayhm; with ckbq 4 and ayhm 15, index
				// 0xA3 yields palette entries 10 then 3.
				int paletteIndex = index >> 8 - (i + 1) * ckbq & ayhm;
				int color = palette[paletteIndex];
				byte alpha = (byte)(color >> 24);
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				table[index][position++] = blue;
				table[index][position++] = green;
				table[index][position++] = red;
				table[index][position++] = alpha;
			}
		}
		return table;
	}
}
