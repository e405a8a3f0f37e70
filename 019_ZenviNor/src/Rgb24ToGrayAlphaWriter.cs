internal sealed class Rgb24ToGrayAlphaWriter : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		// Each line is read at the source offset and stride and written at the destination offset
		// and stride; only every third byte is read as gray.
		for (int line = 0; line < height; line++)
		{
			int i = srcOffset + TargetStride * line;
			int j = line * dstStep + dstOffset;
			for (int x = 0; x < width; x++, i+=3)
			{
				pixels[j] = data[i];
				// Alpha is always written fully opaque.
				pixels[j + 1] = 255;
				j+=2;
			}
		}
	}
}
