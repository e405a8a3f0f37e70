/*
 * Event arguments that carry a single AccessFlag value in a public field.
 */
using System;

internal sealed class ItemEventArgs : EventArgs
{
    public AccessFlag Item;

    public ItemEventArgs(AccessFlag item)
    {
        this.Item = item;
    }
}
