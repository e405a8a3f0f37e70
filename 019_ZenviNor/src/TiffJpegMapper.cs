/*
 * Converts a TIFF photometric interpretation into the colour mode used for JPEG compression and
 * exposes two static lookup tables. Both min-is-white and min-is-black map to grayscale, and
 * separated maps to CMYK. Unsupported values throw FrameworkException wrapping
 * NotSupportedException.
 */
using System;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.FileFormats.Tiff.Enums;

internal static class TiffJpegMapper
{
	private static readonly byte[] byteTable;

	private static readonly int[] intTable;

	/// <summary>
	/// The shared array itself is returned, so any change a caller makes is seen by every later
	/// caller.
	/// </summary>
	public static byte[] GetByteTable()
	{
		return byteTable;
	}

	public static int[] GetIntTable()
	{
		return intTable;
	}

	public static JpegCompressionColorMode ToJpegColorMode(TiffPhotometrics photometrics)
	{
		switch (photometrics)
		{
		case TiffPhotometrics.MinIsWhite:
			return JpegCompressionColorMode.Grayscale;
		case TiffPhotometrics.MinIsBlack:
			return JpegCompressionColorMode.Grayscale;
		case TiffPhotometrics.Rgb:
			return JpegCompressionColorMode.Rgb;
		case TiffPhotometrics.Separated:
			return JpegCompressionColorMode.Cmyk;
		case TiffPhotometrics.Ycbcr:
			return JpegCompressionColorMode.YCbCr;
		default:
			throw new FrameworkException(ResourceStrings2.GetString(-923738776), new NotSupportedException());
		}
	}
}
