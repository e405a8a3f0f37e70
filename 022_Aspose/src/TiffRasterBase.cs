/*
 * Abstract base for TIFF raster sources. Subclasses implement writing integer pixels or raw bytes
 * for a rectangle through a page flusher, and may override ReleaseResources to free what they
 * hold. Dispose runs ReleaseResources at most once. The disposed flag is set in finally, so even
 * if the release throws, later Dispose calls do nothing.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal abstract class TiffRasterBase : LoadSource, IInfoHolder, IDisposable
{
    bool disposed;

    BlockKind options;

    public abstract void WriteInt32Rows(int[] pixels, Rectangle rectangle, IPageFlusher flusher);

    public abstract void WriteByteRows(byte[] data, Rectangle rectangle, IPageFlusher flusher, RawDataSettings settings);

    protected TiffRasterBase(TiffOptions tiffOptions, int width, int height)
        : base(tiffOptions, width, height)
    {
    }

    /// <summary>
    /// Options is a plain get/set pair over one BlockKind field, with no validation.
    /// </summary>
    public BlockKind Options()
    {
        return this.options;
    }

    public void Options(BlockKind value)
    {
        this.options = value;
    }

    public void Dispose()
    {
        this.DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void ReleaseResources()
    {
    }

    private void DisposeCore(bool disposing)
    {
        if (!this.disposed)
        {
            try
            {
                if (disposing)
                {
                    this.ReleaseResources();
                }
            }
            finally
            {
                this.disposed = true;
            }
        }
    }
}
