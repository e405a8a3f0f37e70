/// <summary>
/// Packs 4-byte pixels into 16-bit values with five bits per channel, written low byte first.
/// </summary>
internal sealed class Bgra32ToRgb555Writer : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int lspos;

		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + TargetStride * line;
			lspos = line * dstStep + dstOffset;
			for (int i = 0; i < width; i++) {
				var ipos = i * 4 + lpos;
				byte b = data[ipos++];
				byte g = data[ipos++];
				byte r = data[ipos];

				// Dividing by 255/31 and adding 0.5 rounds a byte to 5 bits, so 255 gives 31 and
				// 128 gives 16. The first byte fills bits 0–4 and the third byte fills bits 10–14.
				int color =
					(31 & (int) ((b / 8.225806451612904) + 0.5)) |
					((31 & (int) ((g / 8.225806451612904) + 0.5)) << 5) |
					((31 & (int) ((r / 8.225806451612904) + 0.5)) << 10);

				pixels[lspos++] = (byte) color;
				pixels[lspos++] = (byte) ((color & 0xFF00) >> 8);
			}
		}
	}
}
