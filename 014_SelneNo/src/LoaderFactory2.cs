/// <summary>
/// Builder provider that returns a new PyramidLayerSet on every call.
/// </summary>
[Tag]
internal sealed class LoaderFactory2 : IBuilderProvider
{

    public EntityWithChildren GetBuilder()
    {
        return new PyramidLayerSet();
    }
}
