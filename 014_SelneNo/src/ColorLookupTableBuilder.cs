/// <summary>
/// Builds one entry for every byte value 0–255. Each TargetBitsPerPixel-wide field, taken highest
/// first, picks a palette colour, whose low, middle and third bytes are written in that order. With
/// 4 bits, 0x3A gives palette entries 3 then 10.
/// </summary>
internal sealed class ColorLookupTableBuilder : IndexedBitmapDecoder
{
	protected override byte[][] BuildColorTable(int[] palette)
	{
		int num = 0;
		byte[][] array = new byte[256][];
		int num2 = BytesPerLine * SamplesPerByte;
		for (num = 0; num < 256; num++)
		{
			array[num] = new byte[num2];
			int num3 = 0;
			for (int i = 0; i < SamplesPerByte; i++)
			{
				int num4 = (num >> 8 - (i + 1) * TargetBitsPerPixel) & SampleMask;
				int num5 = palette[num4];
				byte b = (byte)((uint)(num5 >> 16) & 0xFFu);
				byte b2 = (byte)((uint)(num5 >> 8) & 0xFFu);
				byte b3 = (byte)((uint)num5 & 0xFFu);
				array[num][num3++] = b3;
				array[num][num3++] = b2;
				array[num][num3++] = b;
			}
		}
		return array;
	}
}
