/// <summary>
/// Holds an array of PatternEntry items, which starts out empty rather than null.
/// </summary>
internal sealed class ItemList2
{
    public PatternEntry[] Items;

    public ItemList2()
    {
        Items = new PatternEntry[0];
    }
}
