/// <summary>
/// Copies pixel data unchanged: in one block for interleaved input, or by interleaving separate
/// planes for planar input.
/// </summary>
internal sealed class PlainRasterWriter : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		// dstStep × height bytes are copied at once, so source rows are taken at the destination
		// stride.
		System.Array.Copy(data, srcOffset, pixels, dstOffset, dstStep * height);
	}

	protected override void __n5720dbc2dddd3dad9b3caf9e(ZenviNor.Rectangle region, byte[][] src, int srcOffset, int srcStep, int width, int height, byte[] dst, int dstOffset, int dstStep, int freeW) {
		int j = dstOffset;
		int x0, i, k;

		// Interleaves z separate planes into dst pixel by pixel over the region. Writing starts at
		// dstOffset.
		var z = ChannelInfo.fgpe();
		for (i = region.Top; i < region.Bottom; i++) {
			// Each plane keeps its rows freeW elements apart, so row i, column x0 sits at i ×
			// freeW + x0.
			int row = i * freeW;
			for (x0 = region.Left; x0 < region.Right; x0++) {
				var column = row + x0;
				for (k = 0; k < z; k++) {
					dst[j++] = src[k][column];
				}
			}
		}
	}
}
