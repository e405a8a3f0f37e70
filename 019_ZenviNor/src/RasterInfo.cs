/// <summary>
/// Mutable record of raster format settings and size. The constructor copies color type,
/// compression, filter method, bit depth, flags and palette from an ImageSource, but takes width
/// and height from a separate bounds rectangle, so the size comes from the given area rather than
/// from the source. Each field then has a plain getter and setter.
/// </summary>
[StringValue]
sealed class RasterInfo
{
    private int colorType;
    private int bitDepth;
    private int compression;
    private int filterMethod;
    private int width;
    private int height;
    private byte flags;
    private ArgbColor4 palette;
    /// <summary>
    /// The constructor does not set this, so it stays null until SetPixels is called.
    /// </summary>
    private int[] pixels;

    public RasterInfo(ImageSource source, ZenviNor.Rectangle bounds)
    {
        this.colorType = source.GetColorType();
        this.compression = source.GetCompression();
        this.filterMethod = source.GetFilterMethod();
        this.bitDepth = source.GetBitDepth();

        // Because the size comes from bounds, two infos built on the same source can differ in
        // width and height.
        this.width = bounds.Width;
        this.height = bounds.Height;
        this.flags = source.GetFlags();

        // Stores the palette object the source returns, and GetPalette hands back that same
        // reference.
        this.palette = source.GetPalette();
    }

    public int GetColorType()
    {
        RasterInfo info = this;
        return info.colorType;
    }

    public void SetColorType(int value)
    {
        this.colorType = value;
    }

    public int GetBitDepth()
    {
        RasterInfo info = this;
        return info.bitDepth;
    }

    public void SetBitDepth(int value)
    {
        this.bitDepth = value;
    }

    public int GetCompression()
    {
        RasterInfo info = this;
        return info.compression;
    }

    public void SetCompression(int value)
    {
        this.compression = value;
    }

    public int GetFilterMethod()
    {
        RasterInfo info = this;
        return info.filterMethod;
    }

    public void SetFilterMethod(int value)
    {
        this.filterMethod = value;
    }

    public int GetWidth()
    {
        RasterInfo info = this;
        return info.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        RasterInfo info = this;
        return info.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public byte GetFlags()
    {
        RasterInfo info = this;
        return info.flags;
    }

    public void SetFlags(byte value)
    {
        this.flags = value;
    }

    public ArgbColor4 GetPalette()
    {
        RasterInfo info = this;
        return info.palette;
    }

    public void SetPalette(ArgbColor4 value)
    {
        this.palette = value;
    }

    public int[] GetPixels()
    {
        RasterInfo info = this;
        return info.pixels;
    }

    public void SetPixels(int[] value)
    {
        this.pixels = value;
    }
}
