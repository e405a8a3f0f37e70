[global::Newtonsoft.Json.JsonObjectAttribute(global::Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract partial class RasterPixelLoaderBase : global::SelneNo.IRasterImageArgb32PixelLoader, global::SelneNo.IRasterImageRawDataLoader
{
    /// <summary>
    /// Fixed at false for every instance, whatever GetRawData returns.
    /// </summary>
    public bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Load part of raster image
    /// </summary>
    /// <param name="bounds">Portion of image to load</param>
    /// <param name="pixelLoader">Partial pixel loader</param>
    public void LoadPartialArgb32Pixels(global::SelneNo.Rectangle bounds, global::SelneNo.IPartialArgb32PixelLoader pixelLoader)
    {
        // Bundles this loader, the requested bounds and the caller's pixel sink into a
        // PartialPixelLoader, then passes it to TileProcessor.Process over the same bounds.
        IRegionInvalidator processor = new RasterPixelLoaderBase.PartialPixelLoader(this, bounds, pixelLoader);
        TileProcessor.Process(bounds, processor, null);
    }

    /// <summary>
    /// Subclasses supply the image size, bit depth and raw bytes through these accessors.
    /// CreateDjvuRaster reads the size from them.
    /// </summary>
    public abstract int GetWidth();
    public abstract void SetWidth(int value);
    public abstract int GetHeight();
    public abstract void SetHeight(int value);
    public abstract int GetBitDepth();
    public abstract void SetBitDepth(int value);
    public abstract sbyte[] GetRawData();
    public abstract void SetRawData(sbyte[] value);

    /// <summary>
    /// Creates a raster the size of this image, backed by this loader, and loads its full bounds
    /// through a PartialPixelLoader3 sink. It then applies Rotate180FlipX, which amounts to a
    /// vertical flip, so the loaded rows end up in reverse order.
    /// </summary>
    public global::SelneNo.FileFormats.Djvu.DjvuRaster CreateDjvuRaster()
    {
        global::SelneNo.FileFormats.Djvu.DjvuRaster djvuRaster = new global::SelneNo.FileFormats.Djvu.DjvuRaster(GetWidth(), GetHeight(), this);
        global::SelneNo.IPartialArgb32PixelLoader pixelLoader = new PartialPixelLoader3(djvuRaster);
        djvuRaster.LoadPartialArgb32Pixels(djvuRaster.Bounds, pixelLoader);
        djvuRaster.RotateFlip(global::SelneNo.RotateFlipType.Rotate180FlipX);
        return djvuRaster;
    }

    /// <summary>
    /// Under the opt-in member serialization set here, only fields marked JsonProperty are
    /// serialized. The three fields below keep exactly what the constructor received.
    /// </summary>
    [global::Newtonsoft.Json.JsonObjectAttribute(global::Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class PartialPixelLoader : IRegionInvalidator
    {
        /// <summary>
        /// The partial pixel loader.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute]
        private global::SelneNo.IPartialArgb32PixelLoader pixelLoader;

        /// <summary>
        /// The container.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute]
        private RasterPixelLoaderBase container;

        /// <summary>
        /// The bounds.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute]
        private global::SelneNo.Rectangle bounds;

        /// <summary>
        /// Initializes a new instance of the <see cref="PartialPixelLoader"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="pixelLoader">The partial pixel loader instance.</param>
        public PartialPixelLoader(RasterPixelLoaderBase container, global::SelneNo.Rectangle bounds, global::SelneNo.IPartialArgb32PixelLoader pixelLoader)
        {
            this.container = container;
            this.pixelLoader = pixelLoader;
            this.bounds = bounds;
        }
    }
}
