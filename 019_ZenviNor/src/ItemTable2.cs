/// <summary>
/// Holds three arrays that are set independently: BoundsRecord5 items, DimensionsHolder entries and
/// raw bytes. Each getter returns the same array reference its setter stored, so every holder of
/// that reference sees changes made to its elements.
/// </summary>
internal sealed class ItemTable2
{
    private BoundsRecord5[] items;
    private DimensionsHolder[] entries;
    private byte[] data;

    public BoundsRecord5[] GetItems()
    {
        return this.items;
    }

    public void SetItems(BoundsRecord5[] value)
    {
        this.items = value;
    }

    public DimensionsHolder[] GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(DimensionsHolder[] value)
    {
        this.entries = value;
    }

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }
}
