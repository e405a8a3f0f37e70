using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

/// <summary>
/// Loads the pixels of a fill brush, blended with its vector mask when present.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class CompositeRasterLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    [Serialized]
    private FillBrush brush;

    [Serialized]
    private RawDataCache cache = new RawDataCache();

    [DefaultConstructor]
    private CompositeRasterLoader()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeRasterLoader"/> class.
    /// </summary>
    /// <param name="brush">The brush.</param>
    public CompositeRasterLoader(FillBrush brush)
    {
        this.brush = brush;
    }

    /// <summary>
    /// Gets a value indicating whether raw data is available.
    /// </summary>
    public bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Raw data loading is not supported.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="rawDataSettings">The raw data settings.</param>
    /// <param name="rawDataLoader">The raw data loader.</param>
    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Loads the 32-bit ARGB pixels of the specified area.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="partialPixelLoader">The partial pixel loader.</param>
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
    {
        ArgbPixelBuffer buffer = new ArgbPixelBuffer(this.brush.Bounds);
        IPixelSource source = this.brush.CreateRenderBrush(buffer, rectangle);
        RectangleTiler.ProcessRegion(buffer.Bounds, source, (IProgressSource)null);
        this.ApplyMask(buffer, rectangle);
        buffer.LoadPartialArgb32Pixels(rectangle, partialPixelLoader);
    }

    private void ApplyMask(ArgbPixelBuffer buffer, Rectangle rectangle)
    {
        ByteBlockRecordBase mask = (ByteBlockRecordBase)this.brush.GetResource(typeof(ByteBlockRecordBase));
        if (mask == null)
        {
            return;
        }

        Pair2<Rectangle, byte[]> rendered = this.cache.GetOrRender(mask, this.brush.Container.Width, this.brush.Container.Height);
        CompositePartialArgb32PixelLoader loader = new CompositePartialArgb32PixelLoader(new IPartialArgb32PixelLoader[]
        {
            new MaskBlender(rendered.GetSecond(), rendered.GetFirst()),
            new OffsetPixelLoader((IArgbPixelWriter)buffer)
        });
        PartialLoaderAdapter adapter = new PartialLoaderAdapter(buffer, loader);
        RectangleTiler.ProcessRegion(rectangle, adapter, (IProgressSource)null);
    }

    [Configuration(FormatKind.Binary)]
    private sealed class RawDataCache
    {
        [Serialized]
        private byte[][] pathData;

        [Serialized]
        private byte[] maskData;

        [Serialized]
        private Rectangle maskBounds;

        /// <summary>
        /// Gets the rasterized mask, rendering it again when its paths changed.
        /// </summary>
        /// <param name="mask">The mask record.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>The mask bounds and data.</returns>
        public Pair2<Rectangle, byte[]> GetOrRender(ByteBlockRecordBase mask, int width, int height)
        {
            if (!this.IsCached(mask.Paths))
            {
                this.Remember(mask.Paths);
                PathRasterizer rasterizer = new PathRasterizer(mask, width, height);
                this.maskData = rasterizer.Rasterize(true);
                this.maskBounds = rasterizer.GetBounds();
            }

            return new Pair2<Rectangle, byte[]>(this.maskBounds, this.maskData);
        }

        private bool IsCached(VectorPathRecord[] paths)
        {
            if (this.pathData == null || this.pathData.Length != paths.Length)
            {
                return false;
            }

            for (int i = 0; i < paths.Length; i++)
            {
                byte[] current = paths[i].dkwp();
                byte[] cached = this.pathData[i];
                if (current.Length != cached.Length)
                {
                    return false;
                }

                for (int j = 0; j < current.Length; j++)
                {
                    if (current[j] != cached[j])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void Remember(VectorPathRecord[] paths)
        {
            this.pathData = new byte[paths.Length][];
            for (int i = 0; i < paths.Length; i++)
            {
                VectorPathRecord path = paths[i];
                this.pathData[i] = path.dkwp();
            }
        }
    }
}
