/// <summary>
/// Turns 4-byte pixels into one gray byte each. The first three bytes are weighted and the result
/// is truncated.
/// </summary>
internal sealed class Bgra32ToGrayWriter : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int lspos;
		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + TargetStride * line;
			lspos = line * dstStep + dstOffset;
			int i = lpos;
			for (int x = 0; x < width; x++) {
				var b = data[i++];
				var g = data[i++];
				var r = data[i++];
				// The fourth byte of each pixel is skipped.
				i++;

				pixels[lspos++] = (byte) (0.2126 * r + 0.7152 * g + 0.0722 * b);
			}
		}
	}
}
