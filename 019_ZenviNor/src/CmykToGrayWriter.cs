/// <summary>
/// Reduces 4-byte samples to one gray byte. Each output channel is the product of a sample byte and
/// the fourth byte, and the three results are then weighted.
/// </summary>
internal sealed class CmykToGrayWriter : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int lspos;
		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + TargetStride * line;
			lspos = line * dstStep + dstOffset;
			int i = lpos;
			for (int x = 0; x < width; x++) {
				double v1 = 1 - data[i++] / 255.0;
				double v2 = 1 - data[i++] / 255.0;
				double v3 = 1 - data[i++] / 255.0;
				double v4 = 1 - data[i++] / 255.0;

				// Since 1 − v equals the raw byte divided by 255, c works out to byte1 × byte4 /
				// 255. For example, 255 and 128 give 128.
				double c = System.Math.Max(0.0, System.Math.Min(255.0, 255 * (1 - v1) * (1 - v4)));
				double m = System.Math.Max(0.0, System.Math.Min(255.0, 255 * (1 - v2) * (1 - v4)));
				double y = System.Math.Max(0.0, System.Math.Min(255.0, 255 * (1 - v3) * (1 - v4)));
				pixels[lspos++] = (byte) (0.2126 * c + 0.7152 * m + 0.0722 * y);
			}
		}
	}
}
