/*
 * Unpacks rows of fixed-size source pixels into 32-bit integers, on one of two paths chosen by
 * whether a stream was supplied. Each pixel is read from five bytes at offsets 0 to 4, and then
 * the source index advances by bytesPerPixel.
 */
using System.Collections.Generic;
using System.IO;

internal class RawPixelDecoder : RasterBitWriter {
	protected readonly int bytesPerPixel;

	private MemoryStream stream;

	public RawPixelDecoder(MemoryStream stream, int bitsPerPixel, int width, int height, ZenviNor.Rectangle bounds) : base(bitsPerPixel, width, height, bounds) {
		this.bytesPerPixel = bitsPerPixel / 8;
		this.stream = stream;
	}

	protected override void WritePixels(object destination, ref int destinationIndex, IList<byte> source, int sourceIndex, int rowIndex, int count) {
		int[] pixels = (int[])destination;
		if (this.stream != null) {
			for (int i = 0; i < count; sourceIndex += this.bytesPerPixel, i++) {
				int alpha = source[sourceIndex + 4];
				if (alpha == 0) {
					pixels[destinationIndex++] = 255;
					continue;
				}
				// Packs the first four bytes big-endian, with byte 0 in the top eight bits.
				pixels[destinationIndex++] = source[sourceIndex] << 24 | source[sourceIndex + 1] << 16 | source[sourceIndex + 2] << 8 | source[sourceIndex + 3];
			}
			return;
		}
		for (int i = 0; i < count; i++) {
			int alpha = source[sourceIndex + 4];
			if (alpha == 0) {
				pixels[destinationIndex++] = 0;
			} else {
				int black = source[sourceIndex + 3];
				// The division by alpha is reached only when alpha is non-zero. For example, byte
				// 0 and black both 0 with alpha 128 give 65025 / 128 = 508, which is clamped below
				// to 255.
				int red = (255 - source[sourceIndex]) * (255 - black) / alpha;
				int green = (255 - source[sourceIndex + 1]) * (255 - black) / alpha;
				int blue = (255 - source[sourceIndex + 2]) * (255 - black) / alpha;
				if (red > 255) {
					red = 255;
				}
				if (green > 255) {
					green = 255;
				}
				if (blue > 255) {
					blue = 255;
				}
				pixels[destinationIndex++] = alpha << 24 | red << 16 | green << 8 | blue;
			}
			sourceIndex += this.bytesPerPixel;
		}
	}
}
