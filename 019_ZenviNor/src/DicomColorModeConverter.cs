/*
 * Maps DICOM colour types to JPEG colour modes and component counts, throwing
 * NotSupportedException for any type it does not list.
 */
using System;
using ZenviNor.FileFormats.Dicom;
using ZenviNor.FileFormats.Jpeg;

internal static class DicomColorModeConverter
{
	public static JpegCompressionColorMode ToJpegColorMode(ColorType cType)
	{
		if (cType == ColorType.Grayscale8Bit)
		{
			return JpegCompressionColorMode.Grayscale;
		}
		if (cType == ColorType.Rgb24Bit)
		{
			return JpegCompressionColorMode.Rgb;
		}
		// Grayscale16Bit ends here too, although GetComponentCount accepts it with 2.
		throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923661343), cType));
	}

	public static int GetComponentCount(ColorType cType)
	{
		switch (cType)
		{
		case ColorType.Grayscale8Bit:
			return 1;
		case ColorType.Grayscale16Bit:
			return 2;
		case ColorType.Rgb24Bit:
			return 3;
		default:
			throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923661343), cType));
		}
	}
}
