/*
 * Holds IObjectSink2 items in the list that CollectionBase supplies, adding and removing them
 * through that list.
 */
using System.Collections;

/// <summary>
/// ZyCollection class
/// </summary>
internal sealed class ZyCollection : CollectionBase
{
    public ZyCollection()
    {
    }

    public void AddItem(IObjectSink2 item)
    {
        List.Add(item);
    }

    public void RemoveItem(IObjectSink2 item)
    {
        List.Remove(item);
    }
}
