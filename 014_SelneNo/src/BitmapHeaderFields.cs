/// <summary>
/// Holds eleven bitmap header values as private fields with one plain getter and setter each:
/// header size, width, height, plane and bit counts, compression, image byte size, pixels per meter
/// in x and y, and two color counts. Nothing is validated or derived here, so keeping the values
/// consistent with each other is left to the code that fills and reads them.
/// </summary>
internal sealed class BitmapHeaderFields
{
    private uint headerSize;

    private uint imageWidth;

    /// <summary>
    /// Unsigned, so a signed height has to be converted before SetImageHeight is called; this class
    /// keeps no sign.
    /// </summary>
    private uint imageHeight;

    private ushort planeCount;

    private ushort bitCount;

    private uint compression;

    /// <summary>
    /// Not recomputed when width, height or bit count change; only a SetImageByteSize call updates
    /// it.
    /// </summary>
    private uint imageByteSize;

    private uint xPixelsPerMeter;

    private uint yPixelsPerMeter;

    private uint colorsUsed;

    private uint colorsImportant;

    public uint GetHeaderSize()
    {
        return this.headerSize;
    }

    public void SetHeaderSize(uint value)
    {
        this.headerSize = value;
    }

    public uint GetImageWidth()
    {
        return this.imageWidth;
    }

    public void SetImageWidth(uint value)
    {
        this.imageWidth = value;
    }

    public uint GetImageHeight()
    {
        return this.imageHeight;
    }

    public void SetImageHeight(uint value)
    {
        this.imageHeight = value;
    }

    public ushort GetPlaneCount()
    {
        return this.planeCount;
    }

    public void SetPlaneCount(ushort value)
    {
        this.planeCount = value;
    }

    public ushort GetBitCount()
    {
        return this.bitCount;
    }

    public void SetBitCount(ushort value)
    {
        this.bitCount = value;
    }

    public uint GetCompression()
    {
        return this.compression;
    }

    public void SetCompression(uint value)
    {
        this.compression = value;
    }

    public uint GetImageByteSize()
    {
        return this.imageByteSize;
    }

    public void SetImageByteSize(uint value)
    {
        this.imageByteSize = value;
    }

    public uint GetXPixelsPerMeter()
    {
        return this.xPixelsPerMeter;
    }

    public void SetXPixelsPerMeter(uint value)
    {
        this.xPixelsPerMeter = value;
    }

    public uint GetYPixelsPerMeter()
    {
        return this.yPixelsPerMeter;
    }

    public void SetYPixelsPerMeter(uint value)
    {
        this.yPixelsPerMeter = value;
    }

    public uint GetColorsUsed()
    {
        return this.colorsUsed;
    }

    public void SetColorsUsed(uint value)
    {
        this.colorsUsed = value;
    }

    public uint GetColorsImportant()
    {
        return this.colorsImportant;
    }

    public void SetColorsImportant(uint value)
    {
        this.colorsImportant = value;
    }
}
