/*
 * Holds a scope's items, owner, borders and entries; GetEntries returns the entry list itself, not
 * a copy.
 */
using System.Collections.Generic;

internal sealed class SymbolScope
{
    private readonly ItemCollection items;
    private readonly ScopeOwner owner;
    private readonly HashSet<Border2> borders;
    private readonly List<ScopeEntry> entries;

    internal List<ScopeEntry> GetEntries()
    {
        return entries;
    }
}
