/*
 * Mutable holder for image size, pixel format, a raw-data loader, two stream sources, JFIF, EXIF
 * and XMP blocks, a comment and marker offsets. Each value has a same-named method pair: the
 * no-argument form returns the field, and the one-argument form overwrites it without checks.
 * References go in and come out unchanged, so a caller that mutates the returned dictionary or its
 * lists changes the stored state.
 */
using System.Collections.Generic;

internal sealed class JpegImageInfo
{
	/// <summary>
	/// Width and height stay 0 until set, and every reference field stays null, so readers must
	/// handle unset values.
	/// </summary>
	private int width;

	private int height;

	private Aspose.PSD.PixelFormat pixelFormat;

	private JpegRawDataLoader colorModel;

	private Aspose.PSD.Sources.StreamSource primarySource;

	private Aspose.PSD.Sources.StreamSource secondarySource;

	private Aspose.PSD.FileFormats.Jpeg.JFIFData jfifData;

	private Aspose.PSD.Exif.JpegExifData exifData;

	private Aspose.PSD.Xmp.XmpPacketWrapper xmpPacket;

	private string comment;

	/// <summary>
	/// Maps each marker to a list of ints, so one marker can have several entries. It stays null
	/// until MarkerOffsets(value) is called.
	/// </summary>
	private Dictionary<Aspose.PSD.FileFormats.Jpeg.Constants.JpegMarkers, List<int>> markerOffsets;

	public int Width()
	{
		return width;
	}

	public void Width(int value)
	{
		width = value;
	}

	public int Height()
	{
		return height;
	}

	public void Height(int value)
	{
		height = value;
	}

	public Aspose.PSD.PixelFormat PixelFormat()
	{
		return pixelFormat;
	}

	public void PixelFormat(Aspose.PSD.PixelFormat value)
	{
		pixelFormat = value;
	}

	public JpegRawDataLoader ColorModel()
	{
		return colorModel;
	}

	public void ColorModel(JpegRawDataLoader value)
	{
		colorModel = value;
	}

	public Aspose.PSD.Sources.StreamSource PrimarySource()
	{
		return primarySource;
	}

	public void PrimarySource(Aspose.PSD.Sources.StreamSource value)
	{
		primarySource = value;
	}

	public Aspose.PSD.Sources.StreamSource SecondarySource()
	{
		return secondarySource;
	}

	public void SecondarySource(Aspose.PSD.Sources.StreamSource value)
	{
		secondarySource = value;
	}

	public Aspose.PSD.FileFormats.Jpeg.JFIFData JfifData()
	{
		return jfifData;
	}

	public void JfifData(Aspose.PSD.FileFormats.Jpeg.JFIFData value)
	{
		jfifData = value;
	}

	public Aspose.PSD.Exif.JpegExifData ExifData()
	{
		return exifData;
	}

	public void ExifData(Aspose.PSD.Exif.JpegExifData value)
	{
		exifData = value;
	}

	public Aspose.PSD.Xmp.XmpPacketWrapper XmpPacket()
	{
		return xmpPacket;
	}

	public void XmpPacket(Aspose.PSD.Xmp.XmpPacketWrapper value)
	{
		xmpPacket = value;
	}

	public string Comment()
	{
		return comment;
	}

	public void Comment(string value)
	{
		comment = value;
	}

	public Dictionary<Aspose.PSD.FileFormats.Jpeg.Constants.JpegMarkers, List<int>> MarkerOffsets()
	{
		return markerOffsets;
	}

	public void MarkerOffsets(Dictionary<Aspose.PSD.FileFormats.Jpeg.Constants.JpegMarkers, List<int>> value)
	{
		markerOffsets = value;
	}
}
