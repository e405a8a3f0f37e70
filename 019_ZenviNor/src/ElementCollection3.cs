/// <summary>
/// Holds an Element2 array and a count that is stored separately; the setters never relate the two,
/// so the count need not match the array length.
/// </summary>
internal sealed class ElementCollection3 : LabeledItem
{
    #region Members

    private Element2[] _items;
    private int _itemCount;

    #endregion

    #region Internal members

    internal Element2[] GetItems()
    {
        return this._items;
    }

    internal void SetItems(Element2[] value)
    {
        this._items = value;
    }

    internal int GetItemCount()
    {
        return this._itemCount;
    }

    internal void SetItemCount(int value)
    {
        this._itemCount = value;
    }

    #endregion
}
