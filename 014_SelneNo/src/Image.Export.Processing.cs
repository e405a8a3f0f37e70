using System;

[Tag]
internal sealed class PixelBuffer : ICloneable
{
    private uint[] pixels;
    private int width;
    private int height;

    /// <summary>
    /// Gets the pixels.
    /// </summary>
    /// <returns>The pixels.</returns>
    public uint[] GetPixels()
    {
        // Returns the array itself, so writes through it change this buffer.
        return pixels;
    }

    /// <summary>
    /// Sets the pixels.
    /// </summary>
    /// <param name="value">The pixels.</param>
    public void SetPixels(uint[] value)
    {
        pixels = value;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>The width.</returns>
    public int GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    /// <param name="value">The width.</param>
    public void SetWidth(int value)
    {
        width = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>The height.</returns>
    public int GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    /// <param name="value">The height.</param>
    public void SetHeight(int value)
    {
        height = value;
    }

    /// <summary>
    /// Copies the buffer with its pixels.
    /// </summary>
    /// <returns>The copy.</returns>
    public object Clone()
    {
        var copy = new PixelBuffer();
        copy.width = width;
        copy.height = height;
        // Copies exactly width × height pixels. pixels must hold at least that many, and any extra
        // elements are dropped.
        copy.pixels = new uint[copy.width * copy.height];
        Array.Copy(pixels, 0, copy.pixels, 0, copy.width * copy.height);
        return copy;
    }
}
