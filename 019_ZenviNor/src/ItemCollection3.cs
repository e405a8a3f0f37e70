using System.Collections.Generic;

/// <summary>
/// Holds a list of snap points.
/// </summary>
internal sealed class ItemCollection3
{
    private List<SnapPoint> _items;

    /// <summary>
    /// Creates an empty collection.
    /// </summary>
    public ItemCollection3()
    {
        // Starts with an empty list, so GetItems never returns null unless the list is replaced
        // later.
        SetItems(new List<SnapPoint>());
    }
    /// <summary>
    /// Adds a snap point.
    /// </summary>
    /// <param name="item"></param>
    public void AddItem(SnapPoint item)
    {
        GetItems().Add(item);
    }
    /// <summary>
    /// Gets the number of snap points.
    /// </summary>
    /// <returns></returns>
    public int ItemCount()
    {
        return GetItems().Count;
    }

    /// <summary>
    /// Gets the snap points.
    /// </summary>
    public List<SnapPoint> GetItems()
    {
        return _items;
    }

    private void SetItems(List<SnapPoint> value)
    {
        _items = value;
    }
}
