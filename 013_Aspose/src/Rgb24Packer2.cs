/// <summary>
/// Packs int pixels into 3-byte RGB rows, writing the low byte first and dropping the top byte.
/// </summary>
internal sealed class Rgb24Packer2 : PixelPackerBase
{
	public Rgb24Packer2(Layout layout, DataSource source) : base(layout, source, null)
	{
	}

	protected override void PackPixels(byte[] output, int[] pixels, BlockRegion region, PixelReaderBase.ByteRange range)
	{
		int index, row, column, pixel, source;
		int height = region.GetHeight();
		int width = region.GetWidth();
		source = 0;
		for (row = 0; row < height; row++)
		{
			// Each row starts at range.length times the row index, so range.length is the row
			// stride in bytes. For example, with width 5 and stride 16, row 1 fills bytes 16 to 30
			// and leaves byte 31 untouched.
			index = range.length * row;
			for (column = 0; column < width; column++)
			{
				// Pixels are read consecutively with no stride, so the array holds width times
				// height packed values. An int laid out as 0x00RRGGBB comes out as B, G, R.
				pixel = pixels[source++];
				output[index++] = (byte)pixel;
				output[index++] = (byte)(pixel >> 8);
				output[index++] = (byte)(pixel >> 16);
			}
		}
	}
}
