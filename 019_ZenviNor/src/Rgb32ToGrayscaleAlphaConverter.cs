/// <summary>
/// Reduces 4-byte pixels to a gray byte followed by the fourth byte.
/// </summary>
internal sealed class Rgb32ToGrayscaleAlphaConverter : PixelFormatConverter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int lspos;
		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + DestStride * line;
			lspos = line * dstStep + dstOffset;
			int i = lpos;
			for (int x = 0; x < width; x++) {
				byte r = data[i++];
				byte g = data[i++];
				byte b = data[i++];
				byte a = data[i++];

				// The 0.2126 weight applies to the third byte read and 0.0722 to the first. The
				// cast truncates the result.
				pixels[lspos++] = (byte) (0.2126 * b + 0.7152 * g + 0.0722 * r);
				pixels[lspos++] = a;
			}
		}
	}
}
