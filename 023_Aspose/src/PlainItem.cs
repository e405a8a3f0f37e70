/// <summary>
/// A RecordBase4 record; new ones get default ItemFlags and ltb(), copies defer to base.
/// </summary>
internal sealed class PlainItem : RecordBase4
{
    public PlainItem()
    {
        d(default(ItemFlags));
        ltb();
    }

    public PlainItem(RecordBase4 source)
        : base(source)
    {
    }
}
