/// <summary>
/// Holds a public Items array, which starts empty rather than null.
/// </summary>
internal sealed class ItemBag
{
    public BinaryPayloadHolder[] Items;

    public ItemBag()
    {
        Items = new BinaryPayloadHolder[0];
    }
}
