/*
 * Event arguments that carry an array of chunk descriptors.
 */
using System;

[StringValue]
internal sealed class ItemsEventArgs : EventArgs
{
    public ItemsEventArgs(ChunkDescriptor[] items)
    {
        this.SetItems(items);
    }

    private void SetItems(ChunkDescriptor[] items)
    {
        // The array reference is kept as given, not copied.
        this.items = items;
    }

    public ChunkDescriptor[] GetItems()
    {
        return this.items;
    }

    private ChunkDescriptor[] items;
}
