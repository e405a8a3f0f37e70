/*
 * Base for TIFF frame codecs that process pixel rows and track their own disposal. Subclasses
 * supply ProcessRows for 32-bit pixels. The 64-bit overload converts each row to 32 bits and
 * forwards it, and raw byte processing is unsupported unless it is overridden. Dispose runs
 * ReleaseResources at most once.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;

[Configuration((FormatKind)1)]
internal abstract class TiffBufferedRaster : TiffFrameCodec, IDisposableRaster, IDisposable
{
    [Serialized]
    private bool disposed;

    private MemoryTracker palette;

    private NeverEqualComparer metadata;

    public abstract void ProcessRows(int[] pixels, Rectangle region, IAdvancedBufferProcessor processor);

    protected TiffBufferedRaster(TiffOptions options, int width, int height)
        : base(options, width, height)
    {
    }

    [DefaultConstructor]
    private protected TiffBufferedRaster()
    {
    }

    [Serialized]
    public MemoryTracker Palette
    {
        get { return this.palette; }
        set { this.palette = value; }
    }

    [Serialized]
    public NeverEqualComparer Metadata
    {
        get { return this.metadata; }
        set { this.metadata = value; }
    }

    /// <summary>
    /// Each row is converted into the same rowPixels array and passed as a one-pixel-high region
    /// whose Y moves down by one per step, so implementations must not keep the array.
    /// </summary>
    public virtual void ProcessRows(long[] pixels, Rectangle region, IAdvancedBufferProcessor processor)
    {
        int[] rowPixels = new int[region.Width];
        Rectangle rowRegion = region;
        rowRegion.Height = 1;
        for (int n = 0; n < pixels.Length; n++)
        {
            Argb64PixelLoaderAdapter.Argb64ToArgb32Into(pixels, n, rowPixels, 0, region.Width);
            this.ProcessRows(rowPixels, rowRegion, processor);
            n += region.Width;
            rowRegion.Y += 1;
        }
    }

    /// <summary>
    /// Subclasses that accept raw bytes have to override this.
    /// </summary>
    public virtual void ProcessBytes(byte[] data, Rectangle region, IAdvancedBufferProcessor processor, RawDataSettings settings)
    {
        throw new NotSupportedException();
    }

    public void Dispose()
    {
        this.DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void ReleaseResources()
    {
    }

    /// <summary>
    /// The flag is set in finally, so even if ReleaseResources throws, later Dispose calls do
    /// nothing.
    /// </summary>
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
