/*
 * Converts 3-byte pixels into weighted gray values stored as 4-byte floats.
 */
using System;

internal sealed class Rgb24ToGrayFloatWriter : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int lspos;

		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + TargetStride * line;
			lspos = line * dstStep + dstOffset;
			int i = lpos;
			for (int x = 0; x < width; x++) {
				var red = data[i++];
				var green = data[i++];
				var blue = data[i++];

				// BitConverter.GetBytes(float) gives four bytes in the machine's byte order, so
				// lspos moves four bytes per pixel.
				byte[] grayArray =
					BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
				Buffer.BlockCopy(grayArray, 0, pixels, lspos, grayArray.Length);
				lspos += grayArray.Length;
			}
		}
	}
}
