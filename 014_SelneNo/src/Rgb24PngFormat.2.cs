/*
 * Reports the Rgb24BppPng pixel format; everything else comes from GrayscaleConverter.
 */
using SelneNo;

internal sealed class Rgb24PngFormat : GrayscaleConverter
{
	public override PixelDataFormat GetPixelFormat()
	{
		return PixelDataFormat.Rgb24BppPng;
	}
}
