/*
 * Locks every pixel of a GDI+ bitmap for reading, in the bitmap's own pixel format, and hands the
 * locked data to the base reader. Disposing unlocks the bitmap and, if requested, disposes it as
 * well.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class LockedBitmap : BitmapDataReader, IDisposable
{
    private Bitmap bitmap;
    private bool disposeBitmap;
    private bool disposed;

    public LockedBitmap(Bitmap bitmap, bool disposeBitmap)
        : base(bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat))
    {
        this.bitmap = bitmap;
        this.disposeBitmap = disposeBitmap;
    }

    public void Dispose()
    {
        if (!disposed)
        {
            // The disposed flag makes repeated Dispose calls, including the one from the
            // finalizer, unlock the bitmap only once.
            bitmap.UnlockBits(bitmapData);
            if (disposeBitmap)
                bitmap.Dispose();
            disposed = true;
        }
    }

    ~LockedBitmap()
    {
        if (!disposed)
            Dispose();
    }
}
