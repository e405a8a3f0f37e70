using Aspose.PSD;

/// This class represents partial image data loader for RasterImage.
internal sealed class PartialPixelLoaderProxy : DisposableObject, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    /// The source partial image loader instance.
    private readonly IPartialArgb64PixelLoader partialBlendLoader;

    /// The rasterImage represents this data loader.
    private readonly RasterImage rasterImage;

    /// Initializes a new instance of the class.
    /// The rasterImage represents this data loader.
    /// The source data loader.
    public PartialPixelLoaderProxy(RasterImage rasterImage, IPartialArgb64PixelLoader blendLoader) : base()
    {
        this.partialBlendLoader = blendLoader;
        this.rasterImage = rasterImage;
        this.Create();
    }

    /// Processes pixels of the specified rectangle.
    /// The rectangle of pixels to process.
    /// pixels data.
    /// The destination point.
    /// The invert start point.
    public void Process(Rectangle rect, int[] data, Point destPoint, Point startInvert)
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", new object[] { this, rect, data, destPoint, startInvert });
    }

    /// Processes pixels of the specified rectangle.
    /// The rectangle of pixels to process.
    /// pixels data.
    /// The destination point.
    /// The invert start point.
    public void Process64(Rectangle rect, long[] data, Point destPoint, Point startInvert)
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", new object[] { this, rect, data, destPoint, startInvert });
    }

    /// Releases the managed resources
    protected override void ReleaseManagedResources()
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", new object[] { this });
    }

    /// Creates this object.
    private void Create()
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", new object[] { this });
    }
}
