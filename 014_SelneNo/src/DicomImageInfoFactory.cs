/*
 * Maps the color type in DicomOptions to a TableEntry. 8-bit and 16-bit grayscale get fixed
 * single-sample entries. 24-bit RGB gets a three-sample entry whose name and compression depend on
 * whether Rle is requested. A null options argument throws ArgumentNullException, and any other
 * color type throws NotSupportedException naming it.
 */
using System;

internal static class DicomImageInfoFactory
{
	public static TableEntry GetImageInfo(SelneNo.ImageOptions.DicomOptions options)
	{
		if (options == null)
		{
			System.String paramName = StringDecoder.DecodeString(312671216);
			throw new System.ArgumentNullException(paramName);
		}

		SelneNo.FileFormats.Dicom.ColorType colorType = options.ColorType;
		if (colorType != SelneNo.FileFormats.Dicom.ColorType.Grayscale8Bit)
		{
			if (colorType != SelneNo.FileFormats.Dicom.ColorType.Grayscale16Bit)
			{
				if (colorType == SelneNo.FileFormats.Dicom.ColorType.Rgb24Bit)
				{
					return CreateRgb24Info(options);
				}
			}
			else
			{
				return CreateGrayscale16Info();
			}
		}
		else
		{
			return CreateGrayscale8Info();
		}

		System.String format = StringDecoder.DecodeString(312670163);
		throw new System.NotSupportedException(string.Format(format, options.ColorType));
	}

	private static TableEntry CreateGrayscale8Info()
	{
		return new TableEntry(StringDecoder.DecodeString(312610404), DicomCompressionKind.None, DicomByteOrder.LittleEndian, 1, 8, 8, 7);
	}

	private static TableEntry CreateGrayscale16Info()
	{
		// Same layout as the 8-bit entry, with 16, 16, 15 in place of 8, 8, 7; in each entry the
		// last number is one below the one before it.
		return new TableEntry(StringDecoder.DecodeString(312610404), DicomCompressionKind.None, DicomByteOrder.LittleEndian, 1, 16, 16, 15);
	}

	private static TableEntry CreateRgb24Info(SelneNo.ImageOptions.DicomOptions options)
	{
		// An Rle compression type selects DicomCompressionKind.Rle and its own name; any other
		// type falls back to None and the other name.
		System.String name = options.Compression.Type == SelneNo.FileFormats.Dicom.CompressionType.Rle ? StringDecoder.DecodeString(312610324) : StringDecoder.DecodeString(312610334);
		DicomCompressionKind compression = options.Compression.Type == SelneNo.FileFormats.Dicom.CompressionType.Rle ? DicomCompressionKind.Rle : DicomCompressionKind.None;

		return new TableEntry(name, compression, DicomByteOrder.LittleEndian, 3, 8, 8, 7);
	}
}
