/// <summary>
/// Casts the input to a bounded half-space shape, which throws on other types, and returns null.
/// </summary>
internal sealed class ObjectCaster : IEntityConverter2
{
    /// <inheritdoc />
    public ItemCollections Convert(IIfcCollectionOwner entityInfo)
    {
        IBoundedHalfSpaceShape shape = (IBoundedHalfSpaceShape)entityInfo;
        return null;
    }
}
