/// <summary>
/// Mutable record of one image's width and height as unsigned ints and its colour count, reserved,
/// planes and bit count as bytes. Each value has a plain getter and setter with no validation, and
/// every field starts at zero after the parameterless constructor.
/// </summary>
internal sealed class ImageInfo
{
    private uint width;
    private uint height;
    private byte colorCount;
    private byte reserved;
    private byte planes;
    private byte bitCount;

    public ImageInfo()
    {
    }

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    public byte GetColorCount()
    {
        return colorCount;
    }

    public void SetColorCount(byte value)
    {
        colorCount = value;
    }

    public byte GetReserved()
    {
        return reserved;
    }

    public void SetReserved(byte value)
    {
        reserved = value;
    }

    public byte GetPlanes()
    {
        return this.planes;
    }

    public void SetPlanes(byte value)
    {
        this.planes = value;
    }

    public byte GetBitCount()
    {
        return this.bitCount;
    }

    public void SetBitCount(byte value)
    {
        this.bitCount = value;
    }
}
