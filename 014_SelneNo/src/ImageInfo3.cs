/// <summary>
/// Plain mutable record of an image's width, height, bit depth and palette, each behind a get/set
/// method pair with no checks or derived values. The palette is kept as the array reference passed
/// in, so later changes to that array show through.
/// </summary>
internal sealed class ImageInfo3
{
    #region Properties and indexers

    private uint width;
    private uint height;
    private uint bitDepth;
    private PaletteEntry2[] palette;

    #endregion Properties and indexers

    #region Methods

    public uint GetBitDepth()
    {
        return this.bitDepth;
    }

    public void SetBitDepth(uint value)
    {
        this.bitDepth = value;
    }

    public uint GetWidth()
    {
        return this.width;
    }

    public void SetWidth(uint value)
    {
        this.width = value;
    }

    public uint GetHeight()
    {
        return this.height;
    }

    public void SetHeight(uint value)
    {
        this.height = value;
    }

    public PaletteEntry2[] GetPalette()
    {
        return this.palette;
    }

    public void SetPalette(PaletteEntry2[] value)
    {
        this.palette = value;
    }

    #endregion Methods
}
