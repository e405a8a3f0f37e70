/*
 * Answers code-to-index lookups for a FontFile, either over the whole character map or over a
 * renumbered subset. The constructor picks the mode once and binds four delegates, and the public
 * getters just call them. Without codes, lookups go straight to the character map and source. With
 * codes, BuildSubset collects the entries the requested codes reach, including those referenced by
 * composites. It renumbers them densely and rewrites the composite references to match.
 */
using System.Collections.Generic;

internal sealed class ReferenceRemapper
{
    private FontFile fontFile;
    private LayerBase source;
    private SortedList<uint, uint> indexMap;
    private SortedList<uint, Canvas> items;
    private bool isLarge;
    private ushort tileWidth;
    private ushort tileHeight;
    private CharacterMap characterMap;
    private CountGetter countGetter;
    private ListGetter listGetter;
    private IndexGetter indexGetter;
    private ItemGetter itemGetter;

    internal ReferenceRemapper(FontFile fontFile) : this(fontFile, null)
    {
    }

    internal ReferenceRemapper(FontFile fontFile, ICollection<uint> codes)
    {
        this.fontFile = fontFile;
        // Hinting mode 0 reads entries from the font file itself; any other mode reads them from
        // its source.
        if ((int)this.fontFile.GetHintingMode() == 0)
        {
            source = this.fontFile;
        }
        else
        {
            source = this.fontFile.GetSource();
        }

        // The table store always comes from GetSource(), whichever entry source was chosen above.
        ResourceBlockStore store = this.fontFile.GetSource().GetTableStore();
        characterMap = FontUtilities.FindCmapTable(store, out isLarge, out tileWidth, out tileHeight);

        // A null or empty code set selects the full mode, so indexMap and items stay null there.
        if (codes == null || codes.Count == 0)
        {
            listGetter = new ListGetter(characterMap.GetCodes);
            itemGetter = new ItemGetter(source.FindEntry);
            indexGetter = new IndexGetter(characterMap.GetGlyphIndex);
            countGetter = new CountGetter(GetFullCount);
            return;
        }

        listGetter = new ListGetter(GetSubsetIndexList);
        itemGetter = new ItemGetter(GetSubsetItem);
        indexGetter = new IndexGetter(MapSubsetIndex);
        countGetter = new CountGetter(GetSubsetCount);
        indexMap = new SortedList<uint, uint>();
        items = new SortedList<uint, Canvas>();

        List<uint> allCodes = characterMap.GetCodes();
        List<uint> selectedCodes = Intersect(allCodes, codes);
        BuildSubset(selectedCodes);
    }

    public int GetCount()
    {
        return countGetter();
    }

    public bool IsLarge()
    {
        return isLarge;
    }

    public ushort GetTileWidth()
    {
        return tileWidth;
    }

    public ushort GetTileHeight()
    {
        return tileHeight;
    }

    public List<uint> GetIndexList()
    {
        return listGetter();
    }

    public Canvas GetItem(EquatableKey key)
    {
        return itemGetter(key);
    }

    public uint MapIndex(uint code)
    {
        return indexGetter(code);
    }

    /// <summary>
    /// Entry 0 always keeps slot 0, and the other collected indices get 1, 2, … in ascending order.
    /// For example, collected {0, 5, 9} gives 5→1 and 9→2.
    /// </summary>
    private void BuildSubset(List<uint> codes)
    {
        SortedList<uint, uint> newIndices = new SortedList<uint, uint>();
        SortedList<uint, Canvas> collected = new SortedList<uint, Canvas>();

        foreach (uint code in codes)
        {
            uint index = characterMap.GetGlyphIndex(code);
            CollectItem(index, collected);
        }

        // Slot 0 comes from GetGlyph(0), not from the collected set, and collected index 0 is
        // skipped below so it is not placed twice.
        items[0u] = fontFile.GetGlyph(0u);
        newIndices[0u] = 0u;
        uint nextIndex = 1u;
        foreach (uint oldIndex in collected.Keys)
        {
            if (oldIndex != 0u)
            {
                items[nextIndex] = collected[oldIndex];
                if (!ReferenceEquals(items[nextIndex].GetReference(), Canvas.ReferenceSlot.None))
                {
                    // An entry with a reference slot has its key rewritten to its new index.
                    items[nextIndex].GetReference().SetKey(new OffsetValue(nextIndex));
                }
                newIndices[oldIndex] = nextIndex;
                nextIndex++;
            }
        }

        foreach (Canvas item in items.Values)
        {
            MergedLayerSet composite = item as MergedLayerSet;
            if (composite != null)
            {
                RemapReferences(composite, newIndices);
            }
        }

        // Codes are mapped only after renumbering is complete; a repeated code just overwrites its
        // own entry.
        foreach (uint code in codes)
        {
            uint index = characterMap.GetGlyphIndex(code);
            // Every collected index has an entry; a code mapped to glyph 0 gets slot 0.
            indexMap[code] = newIndices[index];
        }
    }

    /// <summary>
    /// Keeps the requested order and any repeats. Above 500 requested codes, it builds a sorted
    /// lookup so each test is a binary search rather than a linear scan.
    /// </summary>
    private List<uint> Intersect(List<uint> available, ICollection<uint> requested)
    {
        List<uint> result = new List<uint>();
        if (requested.Count > 500)
        {
            SortedList<uint, uint> lookup = new SortedList<uint, uint>();
            foreach (uint value in available)
            {
                lookup[value] = value;
            }
            foreach (uint value in requested)
            {
                if (lookup.ContainsKey(value))
                {
                    result.Add(value);
                }
            }
            return result;
        }

        foreach (uint value in requested)
        {
            if (available.Contains(value))
            {
                result.Add(value);
            }
        }
        return result;
    }

    private void CollectItem(uint index, SortedList<uint, Canvas> collected)
    {
        // The ContainsKey guard fetches each index only once and stops recursion on repeated or
        // shared components.
        if (!collected.ContainsKey(index))
        {
            EquatableKey key = new OffsetValue(index);
            Canvas item = source.FindEntry(key);
            collected[index] = item;
            MergedLayerSet composite = item as MergedLayerSet;
            if (composite != null)
            {
                foreach (ChannelDescriptor part in composite.GetLayers())
                {
                    // The component's index is read from its target's reference key, which must be
                    // an OffsetValue.
                    uint childIndex = ((OffsetValue)part.GetTarget().GetReference().GetKey()).GetRawValue();
                    CollectItem(childIndex, collected);
                }
            }
        }
    }

    private void RemapReferences(MergedLayerSet composite, SortedList<uint, uint> newIndices)
    {
        foreach (ChannelDescriptor part in composite.GetLayers())
        {
            Canvas target = part.GetTarget();
            uint oldIndex = ((OffsetValue)target.GetReference().GetKey()).GetRawValue();
            // Every component was collected by CollectItem, so its old index has a new one.
            uint newIndex = newIndices[oldIndex];
            target.GetReference().SetKey(new OffsetValue(newIndex));
            MergedLayerSet nested = target as MergedLayerSet;
            if (nested != null)
            {
                RemapReferences(nested, newIndices);
            }
        }
    }

    private uint MapSubsetIndex(uint code)
    {
        if (indexMap.ContainsKey(code))
        {
            return indexMap[code];
        }
        // Codes outside the subset map to slot 0.
        return 0u;
    }

    private Canvas GetSubsetItem(EquatableKey key)
    {
        uint index = ((OffsetValue)key).GetRawValue();
        if (items.ContainsKey(index))
        {
            return items[index];
        }
        return null;
    }

    /// <summary>
    /// Returns the requested codes present in the character map, in ascending order, not the new
    /// indices.
    /// </summary>
    private List<uint> GetSubsetIndexList()
    {
        List<uint> result = new List<uint>();
        foreach (uint code in indexMap.Keys)
        {
            result.Add(code);
        }
        return result;
    }

    private int GetFullCount()
    {
        return ((LayerBase)fontFile).FontFormat();
    }

    /// <summary>
    /// The count includes slot 0.
    /// </summary>
    private int GetSubsetCount()
    {
        if (items == null)
        {
            return 0;
        }
        return items.Count;
    }

    private delegate List<uint> ListGetter();

    private delegate uint IndexGetter(uint code);

    private delegate int CountGetter();

    private delegate Canvas ItemGetter(EquatableKey key);
}
