/*
 * Renders regions of a decoded JPEG-family image through a renderer chosen by compression mode.
 * The constructor records the decoder table and appearance and derives the mode from the table's
 * runtime type and RasterCheck.IsInvalidPattern. Render casts the table to the class that mode
 * expects and hands it to a renderer, together with the buffer set through SetBuffer. Draw is the
 * entry point for filling a rectangle: it prepares BGR output options and runs rendering under a
 * lock on this instance.
 */
using ZenviNor.FileFormats.Jpeg;

internal sealed class JpegImageWriter : IBoundsHandler, IRegionRenderer, IDataHolder
{
    private EntityAppearance appearance;

    private CadTableBase table;

    private JpegCompressionMode compressionMode;

    private bool rasterizerFlag;

    private ZenviNor.Point origin;

    private IImageSourceHolder buffer;

    private CacheNode cache;

    public ZenviNor.Point GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(ZenviNor.Point a)
    {
        origin = a;
    }

    public IImageSourceHolder GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(IImageSourceHolder a)
    {
        buffer = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsEmpty()
    {
        // True whenever the table's GetFont value is anything other than ColorType3.Ycck, so only
        // Ycck reports false.
        return table.GetFont() != ColorType3.Ycck;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public RenderOptions6 GetRegion()
    {
        return table.GetPen();
    }

    public JpegCompressionMode GetCompressionMode()
    {
        return compressionMode;
    }

    public DecoderState2 GetColorSpace()
    {
        return table.GetPalette();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CacheNode GetData()
    {
        return cache;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetData(CacheNode a)
    {
        cache = a;
    }

    public JpegImageWriter(JpegDecoder a, EntityAppearance b, bool c)
    {
        Initialize(a, b);
        rasterizerFlag = c;
    }

    public JpegImageWriter(JpegFrameDecoder a, EntityAppearance b, bool c)
    {
        Initialize(a, b);
        rasterizerFlag = c;
    }

    /// <summary>
    /// For this constructor, rasterizerFlag keeps its default of false.
    /// </summary>
    public JpegImageWriter(RasterEncoder a, EntityAppearance b)
    {
        Initialize(a, b);
    }

    public void Draw(ZenviNor.Rectangle a, IRegionFiller b)
    {
        UnimplementedRasterizer rasterizer = new UnimplementedRasterizer(b, rasterizerFlag);
        RenderOptions6 options = new RenderOptions6();
        options.SetExportSettings(ColorValue.GetBgrTriple());
        // Three bytes per pixel for BGR, so a 100-pixel-wide rectangle gets a channel count of
        // 300.
        options.SetChannelCount(a.Width * 3);
        // Only Draw takes this lock. Code that calls Render directly is not serialized by it.
        lock (this)
        {
            Render(a, options, rasterizer);
        }
    }

    public void Render(ZenviNor.Rectangle a, RenderOptions6 b, IRenderOptions2 c)
    {
        IImageSourceHolder source = GetBuffer();
        if (compressionMode == JpegCompressionMode.Lossless)
        {
            RegionRenderer renderer = new RegionRenderer((JpegFrameDecoder)table, c, b, source, appearance);
            TileWriter2.WriteTiles(a, renderer, appearance);
        }
        else if (compressionMode == JpegCompressionMode.JpegLs)
        {
            RasterTileDecoder decoder = new RasterTileDecoder((RasterEncoder)table, c, b, source, appearance);
            TileWriter2.WriteTiles(a, decoder, appearance);
        }
        else
        {
            // The remaining mode does not go through TileWriter2. Its renderer instead gets the
            // cache node as its monitor and the rectangle as its bounds.
            TileRenderer3 tileRenderer = new TileRenderer3((JpegDecoder)table, c, b, source, appearance);
            tileRenderer.SetMonitor(GetData());
            tileRenderer.SetBounds(a);
        }
    }

    private void Initialize(CadTableBase a, EntityAppearance b)
    {
        table = a;
        appearance = b;
        // When IsInvalidPattern is true, a JpegFrameDecoder maps to Baseline, a RasterEncoder to
        // Lossless, and any other table to JpegLs. Otherwise the same three map to Lossless,
        // JpegLs and Baseline.
        if (RasterCheck.IsInvalidPattern())
        {
            if (a is JpegFrameDecoder)
            {
                compressionMode = JpegCompressionMode.Baseline;
            }
            else if (a is RasterEncoder)
            {
                compressionMode = JpegCompressionMode.Lossless;
            }
            else
            {
                compressionMode = JpegCompressionMode.JpegLs;
            }
        }
        else if (a is JpegFrameDecoder)
        {
            compressionMode = JpegCompressionMode.Lossless;
        }
        else if (a is RasterEncoder)
        {
            compressionMode = JpegCompressionMode.JpegLs;
        }
        else
        {
            compressionMode = JpegCompressionMode.Baseline;
        }
    }
}
