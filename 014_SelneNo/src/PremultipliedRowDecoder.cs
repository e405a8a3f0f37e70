/*
 * Converts rows of premultiplied RGBA bytes into straight ARGB integers. It steps through the
 * source by the byte width derived from the bit depth.
 */
using SelneNo;

internal class PremultipliedRowDecoder : BitPackedPixelWriter {
	
	protected readonly int bytesPerPixel;
	
	public PremultipliedRowDecoder(int bitsPerPixel, int width, int height, Rectangle bounds) : 
			base(bitsPerPixel, width, height, bounds) {
		this.bytesPerPixel = (bitsPerPixel / 8);
	}
	
	protected override void WritePixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int length, int count) {
		int i;
		byte alpha;
		float factor;
		int red;
		int green;
		int blue;
		int[] pixels = ((int[])(destination));
		for (i = 0; (i < count); i++) {
			alpha = source[(sourceIndex + 3)];
			// A zero alpha gives a fully transparent 0 and avoids dividing by zero.
			if ((alpha == 0)) {
				pixels[destinationIndex++] = 0;
			}
			else {
				// Each channel is scaled by 255/alpha, rounded and capped at 255. With alpha 128
				// and red 100, 100 × 1.992 + 0.5 truncates to 199.
				factor = (255F / alpha);
				red = ((int)(((source[sourceIndex] * factor) + 0.5F)));
				green = ((int)(((source[(sourceIndex + 1)] * factor) + 0.5F)));
				blue = ((int)(((source[(sourceIndex + 2)] * factor) + 0.5F)));
				if ((red > 255)) {
					red = 255;
				}
				if ((green > 255)) {
					green = 255;
				}
				if ((blue > 255)) {
					blue = 255;
				}
				int argb = ((alpha << 24) 
							| ((red << 16) 
							| ((green << 8) 
							| blue)));
				pixels[destinationIndex++] = argb;
			}
			sourceIndex = (sourceIndex + this.bytesPerPixel);
		}
	}
}
