internal sealed partial class PixelCacheHost : PixelCacheHostBase
{
    public PixelCacheHost() : base()
    {
        // The factory is created once per host and given this host; Cache returns it.
        _pixelCache = new PixelCacheFactory(this);
    }

    public override PixelCache2 Cache
    {
        get
        {
            return _pixelCache;
        }
    }
}
