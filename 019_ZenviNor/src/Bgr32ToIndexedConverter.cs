/// <summary>
/// Converts rows of 4-byte pixels into packed palette indices. Each pixel goes to bitReader for its
/// nearest palette index, and several indices are packed into one byte, starting at the high bits.
/// The cgaq field carries the partly filled byte between pixels.
/// </summary>
internal sealed class Bgr32ToIndexedConverter : IndexedRowConverter2 {
	protected override void ConvertRowIndexed(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep, int startShift) {
		int lpos;
		int ipos;

		int p;
		int pos;

		for (int line = 0; line < height; line++) {
			lpos = srcOffset + DestStride * line;
			ipos = line * dstStep + dstOffset;
			pos = startShift;

			for (int i = 0; i < width; i++) {
				p = i * deik + lpos;

				var ddb = data[p++];
				var c3 = data[p++];
				var c2 = data[p++];
				var c1 = data[p];

				// The fourth byte read becomes the top byte and the first byte read becomes the
				// lowest byte of the value that is matched against the palette.
				var iARGB = (c1 << 24) | (c2 << 16) | (c3 << 8) | ddb;

				int index = bitReader.GetNearestColorIndex(iARGB);
				if (index > deig) {
					index = Threshold;
				}

				byte c = (byte) (index << pos);
				cgaq |= c;
				pos -= SourceBitsPerPixel;
				// For example, with 4 bits per pixel and startShift 4, the first index goes into
				// bits 4–7 and the second into bits 0–3. The shift then drops below zero, so the
				// byte is written. The last pixel of a row also writes the byte, so each row ends
				// on a whole byte.
				if (pos < 0 || i + 1 == width) {
					pos = deii;
					pixels[ipos++] = cgaq;
					cgaq = 0;
				}
			}
		}
	}
}
