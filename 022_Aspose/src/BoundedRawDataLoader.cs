/*
 * Wraps another partial raw data loader for a fixed region. Each Process call first passes the
 * data to the renderer looked up for this object, with the stored raw data settings and no region
 * cache. It then forwards the same arguments to the inner loader, and the overload that takes load
 * options ignores them. Width, Height and Size come from the stored bounds. Constructor setup and
 * NotifyLoaded both pass this object to the embedded resource host.
 */
using Aspose.PSD;

internal sealed class BoundedRawDataLoader : IPartialRawDataLoader, IObjectWithBounds
{
    private readonly Aspose.PSD.Rectangle bounds;

    private readonly RawDataSettings rawDataSettings;

    /// <summary>
    /// Process dereferences this field, so it must be set before the first Process call.
    /// </summary>
    private IPartialRawDataLoader innerLoader;

    public int Height
    {
        get
        {
            return this.bounds.Height;
        }
    }

    public Aspose.PSD.Size Size
    {
        get
        {
            Aspose.PSD.Rectangle rectangle = this.bounds;
            return new Aspose.PSD.Size(rectangle.Width, this.bounds.Height);
        }
    }

    public int Width
    {
        get
        {
            return this.bounds.Width;
        }
    }

    public BoundedRawDataLoader(RasterImage image, Aspose.PSD.Rectangle bounds, IPartialRawDataLoader loader, RawDataSettings settings)
    {
        this.bounds = bounds;
        this.rawDataSettings = settings;
        this.Initialize(image, loader);
    }

    public void NotifyLoaded()
    {
        object[] args = new object[] { this };
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    public void Process(Aspose.PSD.Rectangle rectangle, byte[] data, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        ImageRenderer.Lookup(this).Render((IObjectWithBounds)this, rectangle, data, this.rawDataSettings, (RegionCache)null);
        this.innerLoader.Process(rectangle, data, start, end);
    }

    public void Process(Aspose.PSD.Rectangle rectangle, byte[] data, Aspose.PSD.Point start, Aspose.PSD.Point end, LoadOptions loadOptions)
    {
        this.Process(rectangle, data, start, end);
    }

    public Aspose.PSD.Rectangle Bounds
    {
        get
        {
            // The offset is dropped, so bounds of (10, 20, 30, 40) give (0, 0, 30, 40).
            return new Aspose.PSD.Rectangle(0, 0, this.bounds.Width, this.bounds.Height);
        }
    }

    private void Initialize(RasterImage image, IPartialRawDataLoader loader)
    {
        object[] args = new object[] { this, image, loader };
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }
}
