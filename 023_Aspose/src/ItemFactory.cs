/// <summary>
/// Returns a new DefaultItem holding the given id for any requested id.
/// </summary>
internal sealed class ItemFactory : ItemFactoryBase
{
    public Chunk CreateItem(ushort id)
    {
        return new DefaultItem(id);
    }
}
