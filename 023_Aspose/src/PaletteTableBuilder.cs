/// <summary>
/// Builds a 256-entry table mapping each byte of packed palette indices to blue, green and red
/// bytes for every index it holds, dropping the colour's top byte.
/// </summary>
internal sealed class PaletteTableBuilder : PackedSampleReader
{
	public PaletteTableBuilder()
	{
	}

	protected override byte[][] BuildLookup(int[] palette)
	{
		int value, offset;
		byte[][] table = new byte[256][];
		int unit;
		int entrySize = this.bytesPerUnit * this.unitsPerByte;
		for (value = 0; value < 256; value++)
		{
			table[value] = new byte[entrySize];
			offset = 0;
			for (unit = 0; unit < this.unitsPerByte; unit++)
			{
				// Takes indices from high bits down; e.g. with N 2 and mask 3, byte 0xB4 yields
				// indices 2, 3, 1, 0.
				int index = (value >> (8 - (unit + 1) * this.N)) & this.valueMask;
				int color = palette[index];
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				table[value][offset++] = blue;
				table[value][offset++] = green;
				table[value][offset++] = red;
			}
		}
		return table;
	}
}
