/// <summary>
/// Resolves a profile's item collections by casting it, taking its owner, and asking the
/// TypeHandlerRegistry3 instance.
/// </summary>
internal sealed class DrawingObjectConverter : IPrimitiveVisitor
{
    public ItemCollections Visit(IProfileDefinition profile)
    {
        return TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)((IIfcContainerItem)profile).GetOwner());
    }
}
