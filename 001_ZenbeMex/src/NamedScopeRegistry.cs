/// <summary>
/// Caches one BidirectionalMap per string key. A null lookup result counts as missing, so the map
/// is created and stored on first request, and later calls with the same key return that same
/// instance.
/// </summary>
internal sealed class NamedScopeRegistry
{
    private readonly StringKeyedDictionary<BidirectionalMap> mWatermarkFileNameCache = new StringKeyedDictionary<BidirectionalMap>();

    public NamedScopeRegistry()
        : base() {; }

    internal BidirectionalMap GetOrCreate(string imgPath)
    {
        BidirectionalMap watermark = mWatermarkFileNameCache[imgPath];

        if (watermark == null)
        {
            watermark = new BidirectionalMap();

            mWatermarkFileNameCache[imgPath] = watermark;
        }

        return watermark;
    }
}
