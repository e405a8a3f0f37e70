/// <summary>
/// Supplies builders: each GetBuilder call returns a new LayerFilter.
/// </summary>
[Tag]
internal sealed class DefaultItemFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new LayerFilter();
    }
}
