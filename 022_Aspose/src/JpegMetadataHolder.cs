/*
 * Groups a decoded JPEG's size, pixel format and stream sources with its JFIF, EXIF and XMP
 * metadata. All fields start at their defaults.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.Sources;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.Xmp;
using Aspose.PSD.Exif;
internal sealed class JpegMetadataHolder
{
	private int width;

	private int height;

	private PixelFormat pixelFormat;

	private DecodeContext decodeContext;

	private StreamSource source;

	private StreamSource thumbnailSource;

	private JFIFData jfifData;

	private JpegExifData exifData;

	private XmpPacketWrapper xmpData;

	private string comment;

	/// <summary>
	/// Each resource key maps to a list, so one key can record several offsets.
	/// </summary>
	private Dictionary<ResourceKey, List<int>> markerOffsets;

	public JpegMetadataHolder()
	{
	}
}
