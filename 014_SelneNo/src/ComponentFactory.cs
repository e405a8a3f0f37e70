/// <summary>
/// Builder provider that returns a new SpatialFilter on each call.
/// </summary>
[Tag]
internal sealed class ComponentFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new SpatialFilter();
    }
}
