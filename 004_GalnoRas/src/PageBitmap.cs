using System;
using System.Diagnostics;

/// <summary>
/// Bitmap image with specific width and height.
/// </summary>
internal sealed class PageBitmap : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageWrapper3 image;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageBitmap"/> class.
    /// </summary>
    public PageBitmap()
    {
        // Every instance starts as a blank 816 by 1056 image; no other size can be requested.
        this.image = ImageWrapper3.CreateBlank(new FrameSize(816, 1056));
    }

    /// <summary>
    /// Gets a image
    /// </summary>
    public ImageWrapper3 GetCanvas()
    {
        // The canvas is unavailable after Dispose, because the image has been released and the
        // field cleared.
        if (this.disposed)
        {
            throw new ObjectDisposedException("Bitmap");
        }

        return this.image;
    }

    /// <summary>
    /// Dispose managed and native resources.
    /// </summary>
    public void Dispose()
    {
        // Only the first call releases anything; later calls do nothing.
        if (this.disposed == false)
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            // The flag is set after cleanup, so if the image's Dispose throws, the flag stays
            // false and a later call tries again.
            this.disposed = true;
        }
    }

    /// <summary>
    /// Core of the dispose.
    /// </summary>
    /// <param name="disposing">true to release managed resources; false otherwise.</param>
    protected void Dispose(bool disposing)
    {
        // Only managed cleanup exists; with false nothing is released.
        if (disposing == false)
        {
            return;
        }

        this.image.Dispose();
        this.image = null;
    }
}
