/// <summary>
/// Supplies a builder by creating a new BlockGripNode on every call.
/// </summary>
[Tag]
internal sealed class ComponentFactory2 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new BlockGripNode();
    }
}
