/// <summary>
/// A KeyBase key built from two values, named by a ResourceCache lookup.
/// </summary>
internal sealed class CacheKey2 : KeyBase
{
    internal CacheKey2(long dt, int DSTX)
        : base(dt, DSTX)
    {
    }

    internal override string KeyName()
    {
        return ResourceCache.Lookup(596731185);
    }
}
