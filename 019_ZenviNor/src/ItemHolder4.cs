/// <summary>
/// Holds a single DimensionPair4 reference that callers can read or replace.
/// </summary>
internal sealed class ItemHolder4 : CounterBase
{
	private DimensionPair4 item;

    public DimensionPair4 GetItem()
    {
        return item;
    }

    public void SetItem(DimensionPair4 value)
    {
        item =value;
    }
}
