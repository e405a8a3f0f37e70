/// <summary>
/// Returns a new AssociationManagerHost as the builder on every call.
/// </summary>
[Tag]
internal sealed class DefaultFactory3 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new AssociationManagerHost();
    }
}
