using System;

/// <summary>
/// (Internal use only) Exposes the image frames of a signature host as a load result.
/// </summary>
internal sealed class NodeListAdapter : LoadResult
{
    private ISignatureHost _items;

    /// <summary>
    /// Creates a new instance of the <see cref="NodeListAdapter"/> class. (Internal use only)
    /// </summary>
    /// <param name="items">The wrapped signature host.</param>
    internal NodeListAdapter(ISignatureHost items)
    {
        SetItems(items);
    }

    internal ISignatureHost GetItems()
    {
        return _items;
    }

    internal void SetItems(ISignatureHost value)
    {
        _items = value;
    }

    public Object GetContent()
    {
        return GetItems();
    }

    public Object Signature => GetItems().Signature;

    public int GetItemCount()
    {
        // A null host counts as zero items rather than throwing.
        return GetItems()?.Frames.Count ?? 0;
    }

    public Object GetItem(int index)
    {
        ISignatureHost items = GetItems();
        if (items == null)
        {
            return null;
        }
        // The index is one-based: GetItem(1) returns Frames[0], so valid indexes run from 1 to
        // GetItemCount().
        return items.Frames[index - 1];
    }
}
