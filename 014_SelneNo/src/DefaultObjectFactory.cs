/// <summary>
/// Builder provider that returns a new GeometryTable on each GetBuilder call.
/// </summary>
[Tag]
internal sealed class DefaultObjectFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new GeometryTable();
    }
}
