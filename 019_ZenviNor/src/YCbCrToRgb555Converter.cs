/// <summary>
/// Converts 3-byte pixels into 16-bit pixels with 5 bits per channel. Seven lookup tables, filled
/// once in the constructor, hold each input's contribution to the output channels as integers
/// scaled by 65536. Per pixel, the looked-up terms are summed, shifted down, clamped to 0–255 and
/// packed.
/// </summary>
internal sealed class YCbCrToRgb555Converter : YCbCrConverterBase {
	public YCbCrToRgb555Converter() {
		// The three weights must be set before BuildTables, which derives the factors from them.
		ceou = 0.299;
		ceov = 0.587;
		ceow = 0.114;

		BuildTables();
	}

	private void BuildTables() {
		int i;
		// With these weights, Cb1 = 2 − 2 × 0.299 = 1.402 and Cr2 = 2 − 2 × 0.114 = 1.772.
		double Cb1 = 2 - 2 * ceou, Cr1 = ceow * (2 - 2 * ceow) / ceov
			, Cb2 = ceou * (2 - 2 * ceou) / ceov, Cr2 = 2 - 2 * ceow;

		ceox = new int[256 * 7];
		for (i = 0; i < 256; i++) {
			ceox[i] = 65536 * i;
			ceox[i + 256] = 65536 * i;
			ceox[i + 512] = 65536 * i;
			ceox[i + 768] = ToFixedPoint(Cb1) * (i - 128);
			ceox[i + 1024] = -ToFixedPoint(Cr1) * (i - 128);
			ceox[i + 1280] = -ToFixedPoint(Cb2) * (i - 128);
			ceox[i + 1536] = ToFixedPoint(Cr2) * (i - 128);
		}
	}

	/// <summary>
	/// Scales by 65536 and rounds: 1.402 gives 91881.97, which becomes 91881.
	/// </summary>
	private static int ToFixedPoint(double x) {
		double temp = x;
		int result = (int) (temp * 65536.0 + 0.5);
		return result;
	}

	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + TargetStride * line, ipos;
			byte source1, source2, source3;
			int d1, d2, d3;
			ipos = line * dstStep + dstOffset;
			int i;
			for (i = 0; i < width; i++) {
				var pos = i * 3 + lpos;
				source1 = data[pos];
				source2 = data[++pos];
				source3 = data[++pos];
				// For source1 100 and source3 128, the centered term ceox[896] is 0, so d1 =
				// 6553600 >> 16 = 100.
				d1 = (ceox[source1] + ceox[768 + source3]) >> 16;
				d2 = (ceox[256 + source1] + ceox[1024 + source2] + ceox[1280 + source3])
				     >> 16;
				d3 = (ceox[512 + source1] + ceox[1536 + source2]) >> 16;
				if (d1 < 0) {
					d1 = 0;
				}
				else if (d1 > 255) {
					d1 = 255;
				}

				if (d2 < 0) {
					d2 = 0;
				}
				else if (d2 > 255) {
					d2 = 255;
				}

				if (d3 < 0) {
					d3 = 0;
				}
				else if (d3 > 255) {
					d3 = 255;
				}

				int pixel = (31 & (int) ((d3 / 8.225806451612904) + 0.5)) |
				            ((31 & (int) ((d2 / 8.225806451612904) + 0.5)) << 5) |
				            ((31 & (int) ((d1 / 8.225806451612904) + 0.5)) << 10);
				pixels[ipos++] = (byte) pixel;
				pixels[ipos++] = (byte) ((pixel & 0xFF00) >> 8);
			}
		}
	}
}
