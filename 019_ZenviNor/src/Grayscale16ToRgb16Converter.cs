/// <summary>
/// Turns two-byte gray samples into 16-bit pixels in which all three 5-bit fields hold the same
/// value, written low byte first.
/// </summary>
internal sealed class Grayscale16ToRgb16Converter : PixelFormatConverter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		for (int line = 0; line < height; line++) {
			int ipos, i;
			byte source;
			int pixelValue;

			int lpos = srcOffset + DestStride * line;
			ipos = line * dstStep + dstOffset;
			for (i = 0; i < width; i++) {
				int pos = i * 2 + lpos;
				source = data[pos];
				// Gray 255 gives 31 in each field and gray 128 gives 16 (15.56 + 0.5, truncated).
				// Only the first byte of each sample is used.
				pixelValue = (31 & (int) ((source / 8.225806451612904) + 0.5)) |
				             ((31 & (int) ((source / 8.225806451612904) + 0.5)) << 5) |
				             ((31 & (int) ((source / 8.225806451612904) + 0.5)) << 10);
				pixels[ipos++] = (byte) pixelValue;
				pixels[ipos++] = (byte) ((pixelValue & 0xFF00) >> 8);
			}
		}
	}
}
