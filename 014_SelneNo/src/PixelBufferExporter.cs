/*
 * Exporter that only captures pixels in memory: CanSaveWith is false and SaveImage throws, while
 * ExportRaster allocates a CachedRasterImage the size of the target rectangle and loads that
 * rectangle's ARGB pixels into it, replacing any earlier buffer. GetBuffer returns the last
 * capture; the stream is not written.
 */
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;

internal sealed class PixelBufferExporter : RasterizingExporter
{
	private CachedRasterImage buffer;

	public CachedRasterImage GetBuffer()
	{
		return buffer;
	}

	private void SetBuffer(CachedRasterImage value)
	{
		buffer = value;
	}

	[SpecialName]
	protected override string FormatName()
	{
		return StringTable.GetString(1523009201);
	}

	protected override bool CanSaveWith(Image image, ImageOptionsBase options)
	{
		return false;
	}

	protected override bool IsLoadable()
	{
		return true;
	}

	protected override void SaveImage(Image image, Stream stream, ImageOptionsBase exportOptions, Rectangle imageRectangle)
	{
		throw new System.NotImplementedException();
	}

	protected override void ExportRaster(RenderHost.ExportContext serializationParameters, RasterImage raster, Stream stream, ImageOptionsBase createOptions, Rectangle newImageRectangle)
	{
		SetBuffer(new CachedRasterImage(null, newImageRectangle.Width, newImageRectangle.Height));
		raster.LoadPartialArgb32Pixels(newImageRectangle, new OffsetPixelLoader(GetBuffer()));
	}
}
