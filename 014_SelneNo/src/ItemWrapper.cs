/*
 * Holds the caller's SourcePair list itself rather than a copy, and GetItems returns a fresh array
 * snapshot on each call.
 */
using System.Collections.Generic;

internal sealed class ItemWrapper
{
    private List<SourcePair> items = new List<SourcePair>();
    internal ItemWrapper(List<SourcePair> value)
    {
        items = value;
    }

    public SourcePair[] GetItems()
    {
        return items.ToArray();
    }
}
