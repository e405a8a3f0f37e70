/// <summary>
/// Supplies a fresh BlockVisibilityGrip as the builder on every GetBuilder call.
/// </summary>
[TagAttribute]
internal sealed class ImkObjectFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new BlockVisibilityGrip();
    }
}
