internal sealed partial class BitmapHeader4 : CachedImage3, IShortRange, ITextStyleProvider
{
    /// <summary>
    /// Size comes from the canvas's GetDpiX and GetDpiY, which in this class return width and
    /// height, and depth from its Depth; the canvas itself is wrapped in a HeaderWriter13 as the
    /// data source.
    /// </summary>
    public BitmapHeader4(RasterCanvas canvas)
    {
        width = canvas.GetDpiX();
        height = canvas.GetDpiY();
        bitDepth = canvas.Depth();
        SetDataSource(new HeaderWriter13(canvas));
    }

    /// <param name="width"><c>Width</c></param>
    /// <param name="height"><c>Height</c></param>
    public BitmapHeader4(int width, int height)
    {
        // Depth is fixed at 32 and no data source is set, so IsMultiPage2 answers from the
        // usesPalette field.
        this.width = width;
        this.height = height;
        bitDepth = 32;
    }

    internal BitmapHeader4(BitmapDataReader reader)
    {
        PixelTileWriter tileWriter = new PixelTileWriter(reader);
        width = reader.GetWidth();
        height = reader.GetHeight();
        usesPalette = tileWriter.IsAvailable();
        // The stride is cast to short, so a stride above 32767 wraps; for example, 40000 becomes
        // -25536.
        SetStep((short)reader.GetStride());
        bitDepth = tileWriter.BitDepth();
        SetDataSource(tileWriter);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Depth()
    {
        return bitDepth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiY()
    {
        return height;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiX()
    {
        return width;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsMultiPage2()
    {
        // Answers from the data source when it is a PixelTileWriter or a RasterCanvas; with no
        // source, or a source of any other type, it returns the usesPalette field.
        if (GetDataSource() != null)
        {
            PixelTileWriter tileWriter = GetDataSource() as PixelTileWriter;
            if (tileWriter != null)
                return tileWriter.IsAvailable();

            RasterCanvas canvas = GetDataSource() as RasterCanvas;
            if (canvas != null)
                return canvas.IsMultiPage2();
        }

        return usesPalette;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override CacheNode GetMemoryStrategy()
    {
        // An owned header returns its owner's strategy instead of its own.
        if (GetOwner() != null)
            return GetOwner().GetMemoryStrategy();

        return base.GetMemoryStrategy();
    }

    /// <summary>
    /// Step, minimum and maximum are stored in the horizontalResolution, verticalResolution and
    /// colorCount fields.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public short GetStep()
    {
        return horizontalResolution;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStep(short value) { horizontalResolution = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetMinimum()
    {
        return verticalResolution;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetMinimum(short value) { verticalResolution = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetMaximum()
    {
        return colorCount;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetMaximum(short value) { colorCount = value; }

    /// <summary>
    /// The short values are exposed as ints crosswise: GetX gives the step, GetY the maximum and
    /// GetWidth the minimum.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int GetX()
    {
        return GetStep();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetY()
    {
        return GetMaximum();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetWidth()
    {
        return GetMinimum();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ColorMode2 GetStyle() => ColorMode2.Raster;

    /// <summary>
    /// Returns this header itself as the canvas.
    /// </summary>
    public RasterCanvas GetFont()
    {
        return this;
    }

    /// <summary>
    /// Only the size changes; bit depth, step, minimum and maximum are kept.
    /// </summary>
    protected override void NotifyResized(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}
