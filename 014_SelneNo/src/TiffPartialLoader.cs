/*
 * Loads a rectangle of a TIFF frame, as ARGB pixels or as raw data. It builds a reader for the
 * frame's layout over the frame's data buffer and passes it, with the progress handler, to
 * RectangleTiler.ProcessRegion.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;

[Configuration(FormatKind.Enabled)]
internal sealed class TiffPartialLoader : FrameLoader
{
	public TiffPartialLoader(TiffOptions options, int width, int height, LoadOptions loadOptions)
		: base(options, width, height, loadOptions)
	{
	}

	[DefaultConstructor]
	private protected TiffPartialLoader()
	{
	}

	public byte[] GetRawBuffer()
	{
		return dataBuffer.ToArray();
	}

	public override void LoadRegion(TiffStreamReader reader, Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
	{
		IPixelSource source;
		// Tiled frames use the tiled loader and others use TiffJpegPageReader; each reader gets
		// the array from GetRawBuffer.
		if (!isTiled)
		{
			source = new TiffJpegPageReader(this, reader, pixelLoader, GetRawBuffer());
		}
		else
		{
			source = new TiffTiledPageLoader(this, reader, pixelLoader, GetRawBuffer());
		}
		// Load options reach the source only when it implements IDisposableRaster; other sources
		// run without them.
		IDisposableRaster raster = source as IDisposableRaster;
		if (raster != null)
		{
			raster.SetOptions(loadContext.GetOptions());
		}
		RectangleTiler.ProcessRegion(rectangle, source, (IProgressSource)GetProgressHandler());
	}

	public override void LoadRegion(TiffStreamReader reader, Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
	{
		IPixelSource source;
		if (!isTiled)
		{
			// The raw path passes the load options directly, and for tiled frames the tile layout
			// too.
			source = new TiffJpegTileLoader(this, reader, GetRawBuffer(), rawDataSettings, rawDataLoader, loadContext.GetOptions());
		}
		else
		{
			source = new TiffTileReader(this, reader, GetRawBuffer(), tileLayout, rawDataSettings, rawDataLoader, loadContext.GetOptions());
		}
		RectangleTiler.ProcessRegion(rectangle, source, (IProgressSource)GetProgressHandler());
	}
}
