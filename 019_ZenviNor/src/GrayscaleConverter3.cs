/// <summary>
/// Turns packed RGB ints into grayscale, writing one four-byte big-endian value per pixel from a
/// weighted sum of the three channels; bits above the red byte are masked off.
/// </summary>
internal sealed class GrayscaleConverter3 : IPixelBlitter
{
	public void BlitPixels(int row, int[] pixels, int pixelOffset, int count, byte[] output, int outputOffset, int outputStride)
	{
		for (int n = 0; n < count; n++)
		{
			int pixel = pixels[pixelOffset++];
			int red = 255 & (pixel >> 16);
			int green = 255 & (pixel >> 8);
			int blue = 255 & pixel;
			// A black pixel gives 0 + 0.5, which truncates to 0.
			BigEndianConverter.WriteUInt32BigEndian((uint)((0.2989 * (double)red + 0.587 * (double)green + 0.114 * (double)blue) * 1.6843009E+07 + 0.5), output, outputOffset);
			outputOffset += 4;
		}
	}
}
