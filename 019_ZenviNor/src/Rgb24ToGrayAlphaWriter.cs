internal sealed class Rgb24ToGrayAlphaWriter : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int j = 0;
		// The loop runs over the whole data array, not width or height, and reads only every third
		// byte as gray.
		for (int i = 0; i < data.Length; i+=3)
		{
			pixels[j] = data[i];
			// Alpha is always written fully opaque.
			pixels[j + 1] = 255;
			j+=2;
		}
	}
}
