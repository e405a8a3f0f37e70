/// <summary>
/// Hands out a new AssociationNetwork as the builder on every call.
/// </summary>
[TagAttribute]
sealed class DwgSerializerFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder() => new AssociationNetwork();
}
