/*
 * Maps a DICOM export's compression setting to a description string from the resource table. JPEG
 * compression is handed to a second lookup keyed on its JPEG compression mode. An unrecognised
 * type or mode raises NotSupportedException.
 */
using System;
using ZenviNor.FileFormats.Dicom;
using ZenviNor.FileFormats.Jpeg;

internal static class CompressionDescriber
{
    public static string DescribeCompression(DicomExport export)
    {
		// The null check runs first, so GetCompression is never reached on a missing export.
		if (export == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923663935));
		}
		switch (export.GetCompression().Type)
		{
		case CompressionType.None:
			return ResourceStrings2.GetString(-923560391);
		case CompressionType.Jpeg:
			// JPEG is the only type whose text depends on further settings, which are read through
			// fulp() on the same compression object.
			return DescribeJpeg(export.GetCompression().fulp());
		case CompressionType.Jpeg2000:
			return ResourceStrings2.GetString(-923554205);
		case CompressionType.Rle:
			return ResourceStrings2.GetString(-923554036);
		default:
			// The message is formatted with the unhandled enum value, so the exception shows which
			// type was met.
			throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923661761), export.GetCompression().Type));
		}
	}

    private static string DescribeJpeg(JpegSettings settings)
    {
		switch (settings.GetCompressionMode())
		{
		case JpegCompressionMode.Baseline:
			return ResourceStrings2.GetString(-923560080);
		case JpegCompressionMode.Progressive:
			return ResourceStrings2.GetString(-923554811);
		case JpegCompressionMode.Lossless:
			return ResourceStrings2.GetString(-923554811);
		case JpegCompressionMode.JpegLs:
			return ResourceStrings2.GetString(-923554554);
		default:
			throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923661761), settings.GetCompressionMode()));
		}
	}
}
