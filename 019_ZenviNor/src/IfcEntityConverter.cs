/// <summary>
/// Casts the root to IBoundedSpaceEntity, which throws for other non-null owners, then returns a
/// null ItemCollections.
/// </summary>
internal sealed class IfcEntityConverter : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner root)
    {
        IIfcCollectionOwner node = root;
        IBoundedSpaceEntity spaceNode = (IBoundedSpaceEntity)node;
        ItemCollections dynamicNode = null;
        return dynamicNode;
    }
}
