/// <summary>
/// Packs region.Width() by region.Height() pixels into destination at three bytes each, low byte
/// first, so 0x00112233 becomes 33 22 11. Each row starts at Stride times its index, so any bytes
/// between a row's end and the next row are left untouched.
/// </summary>
internal sealed class RgbPixelPacker : ImageEncoderBase
{
	public RgbPixelPacker(BitmapInfoHeader header, ByteSource source)
		: base(header, source, null)
	{
	}

	protected override void PackRgbBytes(byte[] destination, int[] pixels, ImageRegion region, EncodingLayout.FileHeaderStruct layout)
	{
		int rows = region.Height();
		int columns = region.Width();
		int pixelIndex = 0;
		for (int i = 0; i < rows; i++)
		{
			int index = layout.Stride * i;
			for (int j = 0; j < columns; j++)
			{
				int pixel = pixels[pixelIndex++];
				destination[index++] = (byte)pixel;
				destination[index++] = (byte)(pixel >> 8);
				destination[index++] = (byte)(pixel >> 16);
			}
		}
	}
}
