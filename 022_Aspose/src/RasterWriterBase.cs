/*
 * Abstract raster writer base built from TiffOptions, width and height. Subclasses implement
 * WritePixels for int pixel arrays or raw bytes with RawDataSettings. Public Dispose calls
 * Dispose(true) and then suppresses finalization.
 */
using System;

using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal abstract partial class RasterWriterBase : RasterBase, IMetadataHolder, IDisposable
{
	private bool _disposed;

	private Cache _streamToWriteThumbnail;

	public abstract void WritePixels(int[] data, Rectangle rect, PaletteSource palette);

	public abstract void WritePixels(byte[] data, Rectangle rect, PaletteSource palette, RawDataSettings rawDataSettings);

	protected RasterWriterBase(TiffOptions options, int width, int height) : base(options, width, height)
	{
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
