/*
 * Holds one ArrayList reference behind a getter and setter; it stays null until SetItems is
 * called.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class EntryList6
{
    private System.Collections.ArrayList items;

    internal System.Collections.ArrayList GetItems()
    {
        return this.items;
    }

    internal void SetItems(System.Collections.ArrayList value)
    {
        this.items = value;
    }
}
