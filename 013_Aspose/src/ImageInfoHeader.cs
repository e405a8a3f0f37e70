/// <summary>
/// Holds bitmap-style header values as plain getter and setter pairs. No setter checks or derives
/// anything, so width, bit depth, stride, image size, palette and pixel data agree with one another
/// only when callers keep them in step.
/// </summary>
internal sealed class ImageInfoHeader : IEntryStore
{
    private uint width;

    private uint height;

    private uint xPelsPerMeter;

    private ushort bitsPerPixel;

    private uint compression;

    private uint imageSize;

    private uint colorsUsed;

    private uint colorsImportant;

    /// <summary>
    /// Stride is stored as given; nothing here computes it from width and bit depth.
    /// </summary>
    private uint stride;

    private byte[] palette;

    private bool topDown;

    private byte[] pixelData;

    /// <summary>
    /// Every field starts at zero, false or null until a setter runs; the source entry goes to the
    /// base constructor.
    /// </summary>
    internal ImageInfoHeader(IEntryStore source)
        : base(source)
    {
    }

    internal uint GetWidth()
    {
        return width;
    }

    internal void SetWidth(uint value)
    {
        width = value;
    }

    internal uint GetHeight()
    {
        return height;
    }

    internal void SetHeight(uint value)
    {
        height = value;
    }

    /// <summary>
    /// Only a horizontal resolution is kept; there is no vertical value here.
    /// </summary>
    internal uint GetXPelsPerMeter()
    {
        return xPelsPerMeter;
    }

    internal void SetXPelsPerMeter(uint value)
    {
        xPelsPerMeter = value;
    }

    internal ushort GetBitsPerPixel()
    {
        return bitsPerPixel;
    }

    internal void SetBitsPerPixel(ushort value)
    {
        bitsPerPixel = value;
    }

    internal uint GetCompression()
    {
        return compression;
    }

    internal void SetCompression(uint value)
    {
        compression = value;
    }

    internal uint GetImageSize()
    {
        return imageSize;
    }

    internal void SetImageSize(uint value)
    {
        imageSize = value;
    }

    internal uint GetColorsUsed()
    {
        return colorsUsed;
    }

    internal void SetColorsUsed(uint value)
    {
        colorsUsed = value;
    }

    internal uint GetColorsImportant()
    {
        return colorsImportant;
    }

    internal void SetColorsImportant(uint value)
    {
        colorsImportant = value;
    }

    internal uint GetStride()
    {
        return stride;
    }

    internal void SetStride(uint value)
    {
        stride = value;
    }

    internal byte[] GetPalette()
    {
        return palette;
    }

    /// <summary>
    /// The array is stored by reference, so later changes to the caller's array show through here.
    /// </summary>
    internal void SetPalette(byte[] dataArray)
    {
        palette = dataArray;
    }

    public bool IsTopDown()
    {
        return topDown;
    }

    /// <summary>
    /// Only stored; nothing in this class reorders rows based on it.
    /// </summary>
    public void SetTopDown(bool value)
    {
        topDown = value;
    }

    public byte[] GetPixelData()
    {
        return pixelData;
    }

    /// <summary>
    /// Stored by reference like the palette, with no length check against width, height or stride.
    /// </summary>
    public void SetPixelData(byte[] value)
    {
        pixelData = value;
    }
}
