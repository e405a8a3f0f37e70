/// <summary>
/// Provider whose GetBuilder returns a new ShapeActionNode on every call.
/// </summary>
[Tag]
internal sealed class EmjProviderFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new ShapeActionNode();
    }
}
