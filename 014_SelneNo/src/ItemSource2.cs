/// <summary>
/// Exposes a decoded display name and hands out the element's item list without copying it.
/// </summary>
internal sealed class ItemSource2 : BaseShapeElement
{
    private RecordCollection2<BuildContext2> ItemList;

    public static string GetDisplayName()
    {
        return StringDecoder.DecodeString(312653100);
    }

    public RecordCollection2<BuildContext2> Items()
    {
        return this.ItemList;
    }
}
