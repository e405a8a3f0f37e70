using System;

/// <summary>
/// Pixel array with its width and height.
/// </summary>
[StringValue]
internal sealed class PixelBuffer : ICloneable
{
    private uint[] _border;
    private int _dimension;
    private int _bitsPerColumn;

    /// <summary>
    /// Gets the pixels.
    /// </summary>
    /// <returns>Pixel array</returns>
    public uint[] GetPixels()
    {
        return _border;
    }

    /// <summary>
    /// Sets the pixels.
    /// </summary>
    /// <param name="value">Pixel array</param>
    public void SetPixels(uint[] value)
    {
        _border = value;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>The width.</returns>
    public int GetWidth()
    {
        return _dimension;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    /// <param name="value">The width.</param>
    public void SetWidth(int value)
    {
        _dimension = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>The height.</returns>
    public int GetHeight()
    {
        return _bitsPerColumn;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    /// <param name="value">The height.</param>
    public void SetHeight(int value)
    {
        _bitsPerColumn = value;
    }

    /// <summary>
    /// Makes a deep copy of the pixel array; it copies width*height elements, so the array must
    /// hold at least that many.
    /// </summary>
    public object Clone()
    {
        var result = new PixelBuffer();
        result._dimension = _dimension;
        result._bitsPerColumn = _bitsPerColumn;
        result._border = new uint[result._dimension * result._bitsPerColumn];
        Array.Copy(_border, 0, result._border, 0, result._dimension * result._bitsPerColumn);

        return result;
    }
}
