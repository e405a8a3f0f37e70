/// <summary>
/// Reorders each 4-byte pixel so the first and third bytes trade places, row by row.
/// </summary>
internal sealed class BgraToRgbaWriter : PixelRowWriter {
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
				var a = data[i++];

				// The fourth byte stays in the fourth position.
				pixels[lspos++] = r;
				pixels[lspos++] = g;
				pixels[lspos++] = b;
				pixels[lspos++] = a;
			}
		}
	}
}
