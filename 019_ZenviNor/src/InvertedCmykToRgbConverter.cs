/*
 * Converts four-byte pixels to RGB or grey row by row, reading rows at TargetStride spacing and
 * writing them at destinationStride spacing. InvertedCmykToRgbConverter writes three bytes per
 * pixel. BgrToGrayConverter writes one grey byte, reading blue, green and red in that order and
 * skipping the fourth byte.
 */
using ZenviNor;

/// <summary>
/// Inverted CMYK 32 bits per pixel to RGB loader.
///</summary>
internal sealed class InvertedCmykToRgbConverter : PixelRowWriter
{
	/// <summary>
	/// ataa.fgpe() runs once before any pixel is read. Each output channel works out to its byte
	/// times the fourth byte over 255; for example, 255,128,0,255 gives 255,128,0.
	/// </summary>
	protected override void ConvertInvertedCmykToRgb(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		ataa.fgpe();
		for (int row = 0; row < height; row++)
		{
			int sourceIndex = sourceOffset + TargetStride * row;
			int targetIndex = row * destinationStride + destinationOffset;

			for (int column = 0; column < width; column++)
			{
				double cyan = 1 - source[sourceIndex++] / 255d;
				double magenta = 1 - source[sourceIndex++] / 255d;
				double yellow = 1 - source[sourceIndex++] / 255d;
				double black = 1 - source[sourceIndex++] / 255d;
				destination[targetIndex++] = (byte)Clamp(255 * (1 - cyan) * (1 - black), 0, 255);
				destination[targetIndex++] = (byte)Clamp(255 * (1 - magenta) * (1 - black), 0, 255);
				destination[targetIndex++] = (byte)Clamp(255 * (1 - yellow) * (1 - black), 0, 255);
			}
		}
	}

	private static double Clamp(double value, double min, double max)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}
}

/// <summary>
/// 32 bits per pixel BGRA to greyscale loader.
///</summary>
internal sealed class BgrToGrayConverter : PixelRowWriter
{
	protected override void ConvertBgrToGray(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < height; row++)
		{
			int sourceIndex = sourceOffset + TargetStride * row;
			int targetIndex = row * destinationStride + destinationOffset;

			for (int column = 0; column < width; column++)
			{
				byte blue = source[sourceIndex++];
				byte green = source[sourceIndex++];
				byte red = source[sourceIndex++];
				++sourceIndex; //Alpha
				// These are the BT.709 luma weights, and the cast truncates the fraction.
				destination[targetIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
			}
		}
	}
}
