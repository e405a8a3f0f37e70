using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/// <summary>
/// Holds a copy of the pixel data of a locked bitmap.
/// </summary>
internal sealed class BitmapPixels
{
    /// <summary>
    /// Creates a new wrapper around a locked bitmap data.
    /// </summary>
    public BitmapPixels(System.Drawing.Imaging.BitmapData data)
    {
        mWidth = data.Width;
        mHeight = data.Height;
        mStride = data.Stride;

        // Stride already includes each row's padding, so whole rows are copied. For example,
        // stride 32 and height 5 copy 160 bytes.
        int size = data.Stride * data.Height;
        mPixels = new byte[size];
        System.Runtime.InteropServices.Marshal.Copy(data.Scan0, mPixels, 0, size);
    }

    /// <summary>
    /// Returns the held array itself, so a caller's changes show in later calls.
    /// </summary>
    public byte[] GetPixelData()
    {
        return mPixels;
    }

    public int GetWidth()
    {
        return mWidth;
    }

    public int GetHeight()
    {
        return mHeight;
    }

    public int GetStride()
    {
        return mStride;
    }

    private readonly byte[] mPixels;
    private readonly int mWidth;
    private readonly int mHeight;
    private readonly int mStride;
}
