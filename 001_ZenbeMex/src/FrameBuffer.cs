using System;

/// <summary>
/// Holds a 32bpp pixel buffer of limited size.
/// </summary>
internal class FrameBuffer
{
    /// <summary>
    /// Each dimension may range from 0 to 256 inclusive, so a buffer holds at most 262144 bytes.
    /// </summary>
    private const int MaxDimension = 256;

    private byte[] mPixels;
    private int mWidth;
    private int mHeight;

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameBuffer"/> class.
    /// </summary>
    protected internal FrameBuffer()
    {
    }

    /// <summary>
    /// Constructs a new instance of this class.
    /// </summary>
    private FrameBuffer(int width, int height)
    {
        if (width < 0 || width > MaxDimension || height < 0 || height > MaxDimension)
        {
            throw new ArgumentOutOfRangeException();
        }

        mWidth = width;
        mHeight = height;
    }

    /// <summary>
    /// Return a FrameBuffer instance that encapsulates the input bits.
    /// </summary>
    internal FrameBuffer(int w, int h, byte[] data) : this(w, h)
    {
        if (data == null)
        {
            throw new ArgumentNullException();
        }

        // Four bytes per pixel; longer arrays are accepted. The array is stored as given, so later
        // changes by the caller show through.
        if (data.Length < GetWidth() * GetHeight() * 4)
        {
            throw new ArgumentOutOfRangeException();
        }

        mPixels = data;
    }

    /// <summary>
    /// Return a FrameBuffer instance that encapsulates the input bits.
    /// </summary>
    internal FrameBuffer(int w, int h, IntPtr bitmap) : this(w, h)
    {
        if (bitmap == IntPtr.Zero)
        {
            throw new ArgumentNullException();
        }

        // Create buffer to hold the bits, Marshal's methods require an array of managed bytes.
        mPixels = new byte[w * h * 4];
        System.Runtime.InteropServices.Marshal.Copy(bitmap, mPixels, 0, mPixels.Length);
    }

    /// <summary>
    /// Gets a reference to the 32bpp data buffer owned by this instance.
    /// </summary>
    internal byte[] GetPixels()
    {
        // The stored array itself is returned, so writes to it change this buffer.
        return mPixels;
    }

    /// <summary>
    /// Returns the width.
    /// </summary>
    internal int GetWidth()
    {
        return mWidth;
    }

    /// <summary>
    /// Returns the height.
    /// </summary>
    internal int GetHeight()
    {
        return mHeight;
    }
}
