/*
 * Unpacks rows of four-byte-ordered pixels into packed 32-bit ARGB integers. It steps through the
 * source by the byte width derived from the bit depth.
 */
using SelneNo;

internal class Argb32RowDecoder : BitPackedPixelWriter {
	
	protected readonly int bytesPerPixel;
	
	public Argb32RowDecoder(int bitsPerPixel, int width, int height, Rectangle bounds) : 
			base(bitsPerPixel, width, height, bounds) {
		this.bytesPerPixel = (bitsPerPixel / 8);
	}
	
	protected override void WritePixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int length, int count) {
		int i;
		int[] pixels = ((int[])(destination));
		for (i = 0; (i < count); i++) {
			// The source byte order is R, G, B, A. Alpha at offset 3 goes to the top byte, red to
			// bits 16-23, green to 8-15 and blue to the low byte.
			int alpha = (source[(sourceIndex + 3)] << 24);
			int red = (source[sourceIndex] << 16);
			int green = (source[(sourceIndex + 1)] << 8);
			int blue = source[(sourceIndex + 2)];
			int argb = (alpha | 
						(red | 
						(green | blue)));
			pixels[destinationIndex++] = argb;
			sourceIndex = (sourceIndex + this.bytesPerPixel);
		}
	}
}
