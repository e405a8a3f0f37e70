/// <summary>
/// Abstract base that passes options, pool, region and cached object unchanged to ComponentBase.
/// </summary>
internal abstract class ResourceBase : ComponentBase<ComponentOptions>
{
    protected ResourceBase(ComponentOptions options, BufferPool pool, BlockRegion region, CachedObject cachedObject)
        : base(options, pool, region, cachedObject)
    {
    }
}
