internal partial class Tiff16BitRowEncoder : TiffPixelEncoders.IndexedRowEncoderBase
{
	/// <summary>
	/// szm, which premultiplies colour by alpha, is set only for 64 bits per pixel with associated
	/// alpha storage.
	/// </summary>
	public Tiff16BitRowEncoder(SelneNo.ImageOptions.TiffOptions tiffOptions, int width, int height, int bitsPerSample, int bitsPerPixel, int samplesPerPixel, StreamSink sink)
		: base(tiffOptions, width, height, bitsPerSample, bitsPerPixel, sink)
	{
		szl = samplesPerPixel;
		szm = bitsPerPixel == 64 && options.AlphaStorage == SelneNo.FileFormats.Tiff.Enums.TiffAlphaStorage.Associated;
	}

	/// <summary>
	/// Writes each 16-bit-per-channel pixel as differences from the previous pixel, two bytes per
	/// sample, high byte first: red, green, blue, then alpha at bytes 6 and 7. The predictors
	/// persist in szn to szq, so a row may span several calls.
	/// </summary>
	protected override void EncodeRow(long[] pixels, int offset, int count)
	{
		byte[] array = buffer;
		int position = bufferIndex;
		long difference;
		ushort previousAlpha = szn;
		ushort previousRed = szo;
		ushort previousGreen = szp;
		ushort previousBlue = szq;
		long pixelsLeft = rowLeft;
		int pixelStep = szl * 2;
		bool hasAlpha = bitsPerPixel == 64;
		for (int i = 0; i < count; i++)
		{
			long pixel = pixels[offset++];
			long alpha = (pixel >> 48) & 0xFFFF;
			long red = (pixel >> 32) & 0xFFFF;
			long green = (pixel >> 16) & 0xFFFF;
			long blue = pixel & 0xFFFF;
			if (hasAlpha)
			{
				// The alpha difference is written before premultiplying, and the premultiplied
				// colours become the next predictors.
				difference = alpha - previousAlpha;
				array[position + 6] = (byte)(difference >> 8);
				array[position + 7] = (byte)difference;
				if (szm)
				{
					red = red * alpha / 65535;
					green = green * alpha / 65535;
					blue = blue * alpha / 65535;
				}
			}
			// Example: red 1000 then 1200 writes 0x00, 0xC8; 1200 then 1000 writes -200 as 0xFF,
			// 0x38.
			difference = red - previousRed;
			array[position] = (byte)(difference >> 8);
			array[position + 1] = (byte)difference;
			difference = green - previousGreen;
			array[position + 2] = (byte)(difference >> 8);
			array[position + 3] = (byte)difference;
			difference = blue - previousBlue;
			array[position + 4] = (byte)(difference >> 8);
			array[position + 5] = (byte)difference;
			position += pixelStep;
			pixelsLeft--;
			// When the count of pixels left is a multiple of width, a row has ended and the
			// predictors reset to 0, so the first pixel of each row is written as its raw value.
			if (pixelsLeft % width == 0L)
			{
				previousAlpha = 0;
				previousRed = 0;
				previousGreen = 0;
				previousBlue = 0;
			}
			else
			{
				previousAlpha = (ushort)alpha;
				previousRed = (ushort)red;
				previousGreen = (ushort)green;
				previousBlue = (ushort)blue;
			}
		}
		bufferIndex = position;
		szn = previousAlpha;
		szo = previousRed;
		szp = previousGreen;
		szq = previousBlue;
	}

	/// <summary>
	/// Uses the same scheme for 8-bit channels: each difference is truncated to one byte and placed
	/// in the first byte of its two-byte slot, with 0 in the second, and premultiplying divides by
	/// 255.
	/// </summary>
	protected override void EncodeRow(int[] pixels, int offset, int count)
	{
		byte[] array = buffer;
		int position = bufferIndex;
		int alpha;
		ushort previousRed = szo;
		ushort previousGreen = szp;
		ushort previousBlue = szq;
		ushort previousAlpha = szn;
		int red;
		int green;
		int blue;
		long pixelsLeft = rowLeft;
		int pixelStep = szl * 2;
		bool hasAlpha = bitsPerPixel == 64;
		for (int i = 0; i < count; i++)
		{
			int pixel = pixels[offset++];
			alpha = (pixel >> 24) & 0xFF;
			red = (pixel >> 16) & 0xFF;
			green = (pixel >> 8) & 0xFF;
			blue = pixel & 0xFF;
			if (hasAlpha)
			{
				array[position + 6] = (byte)(alpha - previousAlpha);
				array[position + 7] = 0;
				if (szm)
				{
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
			}
			array[position] = (byte)(red - previousRed);
			array[position + 1] = 0;
			array[position + 2] = (byte)(green - previousGreen);
			array[position + 3] = 0;
			array[position + 4] = (byte)(blue - previousBlue);
			array[position + 5] = 0;
			position += pixelStep;
			pixelsLeft--;
			if (pixelsLeft % width == 0L)
			{
				previousAlpha = 0;
				previousRed = 0;
				previousGreen = 0;
				previousBlue = 0;
			}
			else
			{
				previousAlpha = (ushort)alpha;
				previousRed = (ushort)red;
				previousGreen = (ushort)green;
				previousBlue = (ushort)blue;
			}
		}
		bufferIndex = position;
		szo = previousRed;
		szp = previousGreen;
		szq = previousBlue;
		szn = previousAlpha;
	}
}
