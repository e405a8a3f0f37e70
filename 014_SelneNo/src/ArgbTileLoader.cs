/// <summary>
/// Feeds 64-bit ARGB pixel tiles into a PixelRowStore&lt;long&gt;, and GetBuffer and SetBuffer
/// delegate to that store's angc and angd. Only the 64-bit path works. Process64 hands each
/// rectangle and its pixel array to the store's angi and then calls Collect on the context. The
/// 32-bit Process always throws NotSupportedException.
/// </summary>
internal sealed class ArgbTileLoader : ResampleFilter, IStateful,
    SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    private readonly SelneNo.IPartialArgb64PixelLoader _previousLoader;
    private readonly int _rowBytes;
    private readonly int _bitsPerPixel;
    private readonly int _width;
    private readonly int _stride;

    private PixelRowStore<long> _pixelCache;

    public ArgbTileLoader(
        int width,
        int stride,
        int bpp,
        int rowbytes,
        SelneNo.IPartialArgb64PixelLoader previousLoader64,
        MemoryTracker filter)
        : base(width, stride, bpp, rowbytes, previousLoader64,
            filter)
    {
        this._width = width;
        this._stride = stride;
        this._bitsPerPixel = bpp;
        this._rowBytes = rowbytes;
        this._previousLoader = previousLoader64;

        // The store is built once from the sizes also given to the base, plus the base's inverse X
        // and Y scales and the previous 64-bit loader. The base constructor has already run, so
        // those scales are available here.
        this._pixelCache = new PixelRowStore<long>(width, stride, bpp, _rowBytes,
            GetInverseScaleX(), GetInverseScaleY(), previousLoader64);
    }

    public object GetBuffer()
    {
        return this._pixelCache.angc();
    }

    public void SetBuffer(object obj)
    {
        this._pixelCache.angd(obj);
    }

    public override void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point loadDelta, SelneNo.Point loadPosition)
    {
        throw new System.NotSupportedException();
    }

    public void Process64(SelneNo.Rectangle rectangle, long[] pixelData, SelneNo.Point loadDelta, SelneNo.Point loadPosition)
    {
        this._pixelCache.angi(rectangle, pixelData);
        GetContext().Collect();
    }
}
