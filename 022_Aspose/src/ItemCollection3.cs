/// <summary>
/// Holds an array of point sources read through GetItems. GetEndItem asks GetItem for the entry at
/// the array's length, or at zero when the array is null.
/// </summary>
internal sealed class ItemCollection3 : ItemCollectionBase
{
    private IPointSource[] _table;

    public ItemCollection3()
        : base()
    {
    }

    public IPointSource[] GetItems()
    {
        return _table;
    }

    private void SetItems(IPointSource[] value)
    {
        _table = value;
    }

    public IPointSource GetItem(int index)
    {
        return null;
    }

    public IPointSource GetEndItem()
    {
        IPointSource[] items = GetItems();
        return GetItem(items == null ? 0 : items.Length);
    }

    public void Reserve(int value)
    {
    }
}
