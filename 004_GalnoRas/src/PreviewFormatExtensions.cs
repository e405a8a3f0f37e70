/*
 * Maps the BMP, JPEG and PNG preview formats to the matching System.Drawing image formats; any
 * other value throws NotSupportedException.
 */
using System;
using System.Drawing.Imaging;
using GalnoRas.Signature.Options.PreviewOptions;

internal static class PreviewFormatExtensions
{
	internal static ImageFormat ToImageFormat(this PreviewFormats format)
	{
		switch (format)
		{
		default:
			throw new NotSupportedException();
		case PreviewFormats.BMP:
			return ImageFormat.Bmp;
		case PreviewFormats.JPEG:
			return ImageFormat.Jpeg;
		case PreviewFormats.PNG:
			return ImageFormat.Png;
		}
	}
}
