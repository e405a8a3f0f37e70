/// <summary>
/// Turns two-byte gray samples into 4-byte pixels: the gray byte three times, then 0xFF.
/// </summary>
internal sealed class Gray16ToRgb32Writer : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int dw;

		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + TargetStride * line;
			dw = line * dstStep + dstOffset;
			int i = lpos;
			for (int x = 0; x < width; x++) {
				// i steps by two, so only the first byte of each sample is used.
				var g = data[i];

				pixels[dw++] = g;
				pixels[dw++] = g;
				pixels[dw++] = g;
				pixels[dw++] = 0xff;
				i += 2;
			}
		}
	}
}
