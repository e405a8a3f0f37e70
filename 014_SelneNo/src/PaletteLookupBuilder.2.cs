/// <summary>
/// Builds, for each of the 256 possible byte values, the 15-bit colors of the palette indices
/// packed in that byte, at two little-endian bytes per index. Blue fills bits 0 to 4, green bits 5
/// to 9 and red bits 10 to 14.
/// </summary>
internal sealed class PaletteLookupBuilder : LookupTableBaseType
{
	protected sealed override byte[][] BuildColorLookup(int[] palette)
	{
		int value;
		var lookup = new byte[256][];
		int position, entry, packed;
		var entrySize = this.OutputBytesPerEntry * this.EntriesPerByte;
		for (value = 0; value < 256; value++)
		{
			lookup[value] = new byte[entrySize];
			position = 0;
			for (entry = 0; entry < this.EntriesPerByte; entry++)
			{
				// Indices are read from the high bits first. With 4-bit indices, entry 0 is value
				// >> 4 and entry 1 is value >> 0, each masked by IndexMask.
				var index = (value >> (8 - ((entry + 1) * this.SourceBitsPerPixel))) & this.IndexMask;
				var color = palette[index];
				var red = (color >> 16) & 255;
				var green = (color >> 8) & 255;
				var blue = color & 255;
				// Each channel is divided by 8.2258… and rounded, so 255 becomes 31 and 0 stays 0.
				packed = (31 & (int)((blue / 8.225806451612904D) + 0.5D)) | ((31 & (int)((green / 8.225806451612904D) + 0.5D)) << 5) | ((31 & (int)((red / 8.225806451612904D) + 0.5D)) << 10);
				lookup[value][position++] = (byte)packed;
				lookup[value][position++] = (byte)((packed & 65280) >> 8);
			}
		}

		return lookup;
	}
}
