/// <summary>
/// Converts 4-byte samples into 4-byte output. The first three bytes go through inverted chroma
/// formulas clamped to 0–255, and the fourth passes through unchanged.
/// </summary>
internal sealed class YcckToCmykConverter : PixelFormatConverter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int lspos;

		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + DestStride * line;
			lspos = line * dstStep + dstOffset;
			int i = lpos;
			for (int x = 0; x < width; x++) {
				byte v1 = data[i++];
				byte v2 = data[i++];
				byte v3 = data[i++];
				byte v4 = data[i++];

				// The constants fold in the 128 chroma offset: 179.456 is 1.402 × 128 and
				// 135.45984 is (0.34414 + 0.71414) × 128.
				double c = 255 - (v1 + 1.402 * v3 - 179.456);
				double m = 255 - (v1 - 0.34414 * v2 - 0.71414 * v3 + 135.45984);
				double y = 255 - (v1 + 1.7718 * v2 - 226.816);
				pixels[lspos++] = (byte) System.Math.Max(0, System.Math.Min(255, c));
				pixels[lspos++] = (byte) System.Math.Max(0, System.Math.Min(255, m));
				pixels[lspos++] = (byte) System.Math.Max(0, System.Math.Min(255, y));
				pixels[lspos++] = v4;
			}
		}
	}
}
