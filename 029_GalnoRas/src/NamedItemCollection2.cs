/*
 * Keeps PropertyCollection items in insertion order, keyed by each item's GetName(), and can turn
 * them all into EncodedTextDocument parts for a given LayoutState.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class NamedItemCollection2 : KeyedCollection<string, PropertyCollection>
{
    internal NamedItemCollection2()
    {
    }

    internal NamedItemCollection2(PropertyCollection item)
    {
        Add(item ?? throw new ArgumentNullException(StringTable.Lookup(678465707)));
    }

    /// <summary>
    /// KeyedCollection calls this on Add, so adding a second item with the same name throws an
    /// ArgumentException.
    /// </summary>
    protected override string GetKeyForItem(PropertyCollection item) => item.GetName();

    internal List<EncodedTextDocument> ToFormattedList(LayoutState state)
    {
        var result = new List<EncodedTextDocument>(Count);
        foreach (PropertyCollection item in this)
        {
            result.Add(item.ToPart(state));
        }

        return result;
    }
}
