/// <summary>
/// Supplies a fresh GripNode as the builder on every call.
/// </summary>
[TagAttribute]
internal sealed class NodeFactory2 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new GripNode();
    }
}
