using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class VectorImageCanvas : VectorImage
{
    private VectorRasterCanvas deviceContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="VectorImageCanvas" /> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public VectorImageCanvas(int width, int height)
    {
        this.DeviceContext = new VectorRasterCanvas(width, height, new VectorRasterizationOptions());
        this.contentWidth = width;
        this.contentHeight = height;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VectorImageCanvas" /> class.
    /// </summary>
    /// <param name="settings">The page settings.</param>
    public VectorImageCanvas(PaperSettings settings)
    {
        this.DeviceContext = new VectorRasterCanvas(settings, new VectorRasterizationOptions());
        this.contentWidth = this.DeviceContext.Width;
        this.contentHeight = this.DeviceContext.Height;
    }

    /// <summary>
    ///     Gets the device context.
    /// </summary>
    /// <value>
    ///     The device context.
    /// </value>
    [JsonProperty]
    public VectorRasterCanvas DeviceContext
    {
        get
        {
            return this.deviceContext;
        }
        private set
        {
            this.deviceContext = value;
        }
    }

    /// <summary>
    /// Returns the width of the image.
    /// </summary>
    /// <value>
    /// The width in pixels.
    /// </value>
    public override int Width
    {
        get { return this.DeviceContext.Width; }
    }

    /// <summary>
    /// Returns the height of the image.
    /// </summary>
    /// <value>The height in pixels.</value>
    public override int Height
    {
        get { return this.DeviceContext.Height; }
    }

    /// <summary>
    /// Creates a page holding a copy of the recorded content.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <param name="rasterMode">The raster mode.</param>
    /// <param name="bounds">The bounds.</param>
    /// <returns>
    /// The page instance
    /// </returns>
    internal override PaperSettings ToGdiMetafile(ImageOptionsBase options, RasterMode rasterMode, Rectangle bounds)
    {
        var gdiMetafile = new PaperSettings(this.WidthF, this.HeightF);

        gdiMetafile.AddChild(this.DeviceContext.CloneRecording());

        return gdiMetafile;
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (this.DeviceContext != null)
        {
            this.DeviceContext.Dispose();
        }

        base.ReleaseManagedResources();
    }
}
