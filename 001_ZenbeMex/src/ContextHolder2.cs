/*
 * Pairs a fixed PendingItemsHolder owner, checked against null through LookupTables2.ThrowIfSame
 * in the constructor, with a RenderParams list that stays null until SetItems replaces it.
 */
using System.Collections.Generic;

internal sealed class ContextHolder2
{
    public ContextHolder2(PendingItemsHolder owner)
    {
        LookupTables2.ThrowIfSame(StringTable2.Lookup(-2076903884), owner, null);
        this.owner = owner;
    }

    public PendingItemsHolder GetOwner()
    {
        return this.owner;
    }

    internal List<RenderParams> GetItems()
    {
        return this.items;
    }

    internal void SetItems(List<RenderParams> value)
    {
        this.items = value;
    }

    private readonly PendingItemsHolder owner;
    private List<RenderParams> items;
}
