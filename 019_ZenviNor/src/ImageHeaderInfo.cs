/// <summary>
/// Plain holder for a decoded image's parts: a HeaderBlock2 header, a ColorPalette5 palette,
/// unsigned width and height, and a raw pixel byte array. Each getter and setter reads or replaces
/// its field directly, and nothing checks the pixel array against the dimensions.
/// </summary>
internal sealed class ImageHeaderInfo
{
    private HeaderBlock2 header;
    private ColorPalette5 palette;
    private uint width;
    private byte[] pixelData;
    private uint height;

    public HeaderBlock2 GetHeader()
    {
        return header;
    }

    public void SetHeader(HeaderBlock2 value)
    {
        header = value;
    }

    public ColorPalette5 GetPalette()
    {
        return palette;
    }

    public void SetPalette(ColorPalette5 value)
    {
        palette = value;
    }

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public byte[] GetPixelData()
    {
        return pixelData;
    }

    public void SetPixelData(byte[] value)
    {
        pixelData = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }
}
