using ZenviNor;

/// <summary>
/// Checks pixel blocks, caches them and passes them to the innermost renderer.
/// </summary>
internal sealed class BufferedSurface : DisposableObject, IClipper, IRegionFiller
{
    private readonly IClipper _renderInternal;
    private readonly RasterCanvas Image;

    /// <summary>
    /// Initializes a new instance of the <see cref="BufferedSurface"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="renderInternal">The inner renderer.</param>
    public BufferedSurface(RasterCanvas image, IClipper renderInternal)
    {
        this._renderInternal = renderInternal;
        this.Image = image;

        // Registration must run after Image is assigned, because the registry keys this instance
        // to the image.
        EngineHooks();
    }

    public void FillRegion(Rectangle rect, int[] data, Point pt1, Point pt2)
    {
        // This surface accepts only packed long data through ClipSegment.
        throw new System.NotSupportedException(ResourceStrings2.GetString(-923745198) + this.GetType().FullName + ResourceStrings2.GetString(-923745235));
    }

    public void ClipSegment(Rectangle rect, long[] data, Point pt1, Point pt2)
    {
        if (data == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923745257));
        }
        // The block must cover exactly the given rectangle: pt1 is its top-left and pt2 its
        // bottom-right corner.
        if (pt1 != rect.Location)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923745252), ResourceStrings2.GetString(-923412154));
        }

        if (pt2 != new Point(rect.Right, rect.Bottom))
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923744799), ResourceStrings2.GetString(-923411734));
        }

        // One long per pixel. For example, a 4 by 3 rectangle needs at least 12 entries.
        var requiredSize = rect.Width * rect.Height;
        if (data.Length < requiredSize)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923744778), ResourceStrings2.GetString(-923411866) + requiredSize.ToString() + ResourceStrings2.GetString(-923411910));
        }

        var cache = RendererCache.GetRenderer(Image, Image.GetHashCode() ^ RendererCache.KeySeed.GetHashCode());
        if (cache != null)
        {
            cache.WriteLongs(rect, data);
        }
        // The context found here was registered in the constructor; once the object is disposed,
        // the lookup no longer has this entry.
        ContextRegistry.Find(this).DrawPacked(Image, rect, data, Image.GetPalette(), cache);

        // write the block into the innermost renderer
        var nnProxy = _renderInternal;
        // Walks past nested surfaces so the data reaches the first renderer that is not a
        // BufferedSurface, and each layer's own checks run only once.
        while (nnProxy is BufferedSurface)
            nnProxy = (nnProxy as BufferedSurface)._renderInternal;
        nnProxy.ClipSegment(rect, data, pt1, pt2);
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Undoes the registration made in the constructor.
        ContextRegistry.Unregister(this);
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Registers this instance with the image.
    /// </summary>
    private void EngineHooks()
    {
        ContextRegistry.Register(this, Image);
    }
}
