/*
 * Builds a positional list of item definitions from a tagged range's collection tag. A tag counts
 * as wrapped when it has a kind entry with one specific text, or has both an integer entry and a
 * node group. For a wrapped tag the constructor keeps that integer as the root index, defaulting
 * to -1, and loads entries from a copy without the three wrapper keys. Any other tag is loaded as
 * it is, and the indexer then reads entries by position.
 */
using System;
using System.Collections.Generic;

internal sealed partial class EntryCollection
{
    private readonly List<ItemDefinition> entries;
    private readonly Dictionary<ContentPart, int> entryIndices;
    private readonly DocumentContext5 context;
    private int nextIndex;
    /// <summary>
    /// Stays 0 for an unwrapped tag; for a wrapped one it takes the wrapper's integer entry, or -1
    /// when that entry is absent.
    /// </summary>
    private int rootIndex;

    internal EntryCollection(TaggedRange range, DocumentContext5 context)
    {
        this.context = context;
        entries = new List<ItemDefinition>();
        entryIndices = new Dictionary<ContentPart, int>();
        nextIndex = 0;
        Collection2 tag = (Collection2)range.GetTag();
        if (IsWrapped(tag))
        {
            rootIndex = tag.GetInt(StringTable.Get(1247195476), -1);
            Collection2 inner = StripWrapperKeys(tag);
            LoadEntries(range, inner);
            return;
        }
        LoadEntries(range, tag);
    }

    internal int GetEntryCount()
    {
        return entries.Count;
    }

    internal ItemDefinition this[int index]
    {
        get
        {
            // Only the upper bound is checked here; a negative index still fails inside the list's
            // own indexer.
            if (index >= GetEntryCount())
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(1246904610));
            }
            return entries[index];
        }
    }

    private static bool IsWrapped(Collection2 collection)
    {
        ErrorMessage kind;
        if (collection.TryGet<ErrorMessage>(StringTable.Get(1247108765), out kind) && kind.GetText() == StringTable.Get(1247278993))
        {
            return true;
        }
        IntegerObject index;
        NodeGroup group;
        if (collection.TryGet<IntegerObject>(StringTable.Get(1247195476), out index) && collection.TryGet<NodeGroup>(StringTable.Get(1246907409), out group))
        {
            return true;
        }
        return false;
    }

    private Collection2 StripWrapperKeys(Collection2 collection)
    {
        Dictionary<string, ByteItem> items = new Dictionary<string, ByteItem>();
        foreach (KeyValuePair<string, ByteItem> pair in collection.GetEntries())
        {
            // Drops exactly the keys IsWrapped inspects, so the loaded entries carry none of the
            // wrapper metadata.
            if (!pair.Key.Equals(StringTable.Get(1247108765)) && !pair.Key.Equals(StringTable.Get(1246907409)) && !pair.Key.Equals(StringTable.Get(1247195476)))
            {
                items.Add(pair.Key, pair.Value);
            }
        }
        return new Collection2(context, items);
    }
}
