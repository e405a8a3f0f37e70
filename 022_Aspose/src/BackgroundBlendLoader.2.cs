/// <summary>
/// Composites each ARGB scanline pixel over a fixed opaque background color and then hands the
/// scanline to the wrapped loader. Pixels with alpha 255 pass unchanged. Pixels with alpha 0 take
/// the background color. Other alphas mix the pixel and the background linearly, and every changed
/// pixel comes out opaque.
/// </summary>
internal sealed class BackgroundBlendLoader : Aspose.PSD.IPartialArgb32PixelLoader, IOffsetConverter
{
	private readonly byte blue;

	private readonly byte green;

	private readonly byte red;

	private readonly Aspose.PSD.IPartialArgb32PixelLoader innerLoader;

	public BackgroundBlendLoader(int backgroundColor, Aspose.PSD.IPartialArgb32PixelLoader pixelLoader)
	{
		int num = backgroundColor;
		// Only bits 0 to 23 are kept, so the alpha byte of backgroundColor is ignored.
		red = (byte)(num >> 16);
		green = (byte)(num >> 8);
		blue = (byte)num;
		innerLoader = pixelLoader;
	}

	public void Process(Aspose.PSD.Rectangle pixelsRectangle, int[] scanline, Aspose.PSD.Point scanlineStart, Aspose.PSD.Point docStart)
	{
		for (int i = 0; i < scanline.Length; i++)
		{
			int num = scanline[i];
			byte b = (byte)(num >> 24);
			byte b2 = (byte)(num >> 16);
			byte b3 = (byte)(num >> 8);
			byte b4 = (byte)num;
			if (b < byte.MaxValue)
			{
				if (b == 0)
				{
					b2 = red;
					b3 = green;
					b4 = blue;
				}
				else
				{
					// Integer division truncates: alpha 128 and channel 200 over background 0 give
					// 25600 / 255 = 100.
					b2 = (byte)(b2 * b / 255 + red * (255 - b) / 255);
					b3 = (byte)(b3 * b / 255 + green * (255 - b) / 255);
					b4 = (byte)(b4 * b / 255 + blue * (255 - b) / 255);
				}
				scanline[i] = -16777216 | b2 << 16 | b3 << 8 | b4;
			}
		}
		innerLoader.Process(pixelsRectangle, scanline, scanlineStart, docStart);
	}

	public long ToOffset(long value)
	{
		long num = 0L;
		IOffsetConverter converter;
		if ((converter = innerLoader as IOffsetConverter) != null)
		{
			num += converter.ToOffset(value);
		}
		return num;
	}

	public Aspose.PSD.IPartialArgb32PixelLoader GetInnerLoader()
	{
		return innerLoader;
	}
}
