/// <summary>
/// Stores objects by SlotKey used as an int index. GetRootItem reads slot 0 as RecordBase and
/// GetTitle reads slot 1 as string, each null when HasItem finds nothing; a stored value of the
/// wrong type throws InvalidCastException.
/// </summary>
internal sealed class SlotTable
{
    private readonly NodeList2<object> slots = new NodeList2<object>();

    public SlotTable()
    {
    }

    internal void SetSlot(SlotKey key, object value)
    {
        this.slots[(int)key] = value;
    }

    internal object GetSlot(SlotKey key)
    {
        return this.slots[(int)key];
    }

    internal RecordBase GetRootItem()
    {
        if (!this.slots.HasItem(0))
            return null;
        return (RecordBase)this.slots[0];
    }

    internal string GetTitle()
    {
        if (!this.slots.HasItem(1))
            return null;
        return (string)this.slots[1];
    }
}
