/*
 * Maps character codes to glyph indices and glyph objects of a TrueTypeFont, in one of two modes.
 * Without ids, it goes straight through the preferred encoding subtable. With ids, it builds a
 * compacted subset. In that case the constructor keeps only the ids present in the subtable and
 * gathers their glyphs plus every component reachable through composite glyphs. It numbers them 1,
 * 2, 3 after a fixed glyph 0 and rewrites composite references to the new numbers. The four
 * delegates fixed in the constructor let the public query methods work the same way in both modes.
 */
using System;
using System.Collections.Generic;

internal class ObjectIndexMapper
{
    /// <summary>
    /// These delegates are chosen once in the constructor, and the public query methods only invoke
    /// them.
    /// </summary>
    private delegate int CountProvider();
    private delegate List<uint> KeyListProvider();
    private delegate Drawable ObjectLookup(ValueObjectBase value);
    private delegate uint IndexMapping(uint value);

    private TrueTypeFont font;
    private DocumentBase document;

    /// <summary>
    /// Used only in subset mode: indexMap maps an input id to a new glyph index, and objectMap maps
    /// a new index to a glyph. Both stay null in pass-through mode.
    /// </summary>
    private SortedList<uint, uint> indexMap;
    private SortedList<uint, Drawable> objectMap;

    private bool compactFlag;
    private ushort widthCode;
    private ushort heightCode;

    private PlatformEncodingRecord encodingRecord;
    private CountProvider countProvider;
    private KeyListProvider keyListProvider;
    private IndexMapping indexMapping;
    private ObjectLookup objectLookup;

    internal ObjectIndexMapper(TrueTypeFont root)
        : this(root, null)
    {
    }

    internal ObjectIndexMapper(TrueTypeFont root, ICollection<uint> ids)
    {
        font = root;
        // Layout mode 0 finds glyphs in the font itself; any other mode uses the fallback font.
        if (font.GetLayoutMode() == 0)
        {
            document = font;
        }
        else
        {
            document = font.GetFallbackFont();
        }

        var type = font.GetTableDirectory().GetBlockDirectory();

        // This call also fills the compact flag and the width and height codes that the getters
        // below return.
        encodingRecord = FontUtilities.FindPreferredSubtable(type, out compactFlag, out widthCode, out heightCode);
        if (ids == null || ids.Count == 0)
        {
            keyListProvider = encodingRecord.GetIndices;
            objectLookup = document.Find;
            indexMapping = encodingRecord.GetIndex;

            // In pass-through mode the count comes from GetPageCount; in subset mode it is the
            // number of objectMap entries.
            countProvider = () => font.GetPageCount();
        }
        else
        {
            keyListProvider = GetMappedKeys;
            objectLookup = LookupObject;
            indexMapping = MapIndex;

            countProvider = CountObjects;

            indexMap = new SortedList<uint, uint>();
            objectMap = new SortedList<uint, Drawable>();

            var enumIds = encodingRecord.GetIndices();
            // Drops ids that the subtable does not contain, so GetIndex later sees only known ids.
            var sortedIds = FilterIds(enumIds, ids);

            BuildMappings(sortedIds);
        }
    }

    public int GetCount()
    {
        return countProvider();
    }

    public bool HasCompactFlag()
    {
        return compactFlag;
    }

    public ushort GetWidthCode()
    {
        return widthCode;
    }

    public ushort GetHeightCode()
    {
        return heightCode;
    }

    public List<uint> GetKeys()
    {
        return keyListProvider();
    }

    public Drawable ResolveObject(ValueObjectBase value)
    {
        return objectLookup(value);
    }

    public uint ResolveIndex(uint value)
    {
        return indexMapping(value);
    }

    private void BuildMappings(List<uint> ids)
    {
        uint i;

        var offsets = new SortedList<uint, uint>();
        var rootChunks = new SortedList<uint, Drawable>();
        // For each kept id, collects its glyph and, recursively, every component glyph, keyed by
        // original index. The SortedList keeps them in ascending order.
        foreach (var id in ids)
        {
            var offset = encodingRecord.GetIndex(id);
            CollectChunks(offset, rootChunks);
        }

        // New index 0 always holds the font's glyph 0, and original index 0 maps to 0. For that
        // reason a collected original 0 is skipped below rather than numbered twice.
        objectMap[0] = font.GetGlyphByIndex(0u);
        offsets[0] = 0;
        i = 1;
        foreach (var key in rootChunks.Keys)
        {
            if (key == 0) continue;
            // Example: the collected originals {0, 5, 9} give the mapping 5→1 and 9→2, in
            // ascending original order.
            objectMap[i] = rootChunks[key];

            // A glyph with a non-default style gets its new index stored as the pen value, which
            // is the same field that composite components are read through.
            if (objectMap[i].GetStyle() != Drawable.PathStyle.Default)
            {
                objectMap[i].GetStyle().SetPen(new UIntValue(i));
            }

            offsets[key] = i;
            ++i;
        }

        // Rewrites the component references inside each composite glyph from original to new
        // numbers, using the offsets just built.
        foreach (var chunk in objectMap.Values)
        {
            if (chunk is CompositeGlyph)
            {
                var group = chunk as CompositeGlyph;
                RemapGroup(group, offsets);
            }
        }

        foreach (var id in ids)
        {
            var offset = encodingRecord.GetIndex(id);
            // Each kept id resolves to the new index of its glyph. In the example above, an id
            // whose subtable index is 9 maps to 2.
            indexMap[id] = offsets[offset];
        }
    }

    private List<uint> FilterIds(List<uint> ids, ICollection<uint> inputSortedIds)
    {
        var result = new List<uint>();

        // Above 500 requested ids, the subtable ids go into a sorted lookup, so each test is a
        // binary search instead of a linear List.Contains scan. In both branches the output keeps
        // the order of inputSortedIds.
        const int thresholdOfCheckId = 500;
        if (inputSortedIds.Count > thresholdOfCheckId)
        {
            var idsSet = new SortedList<uint, uint>();
            foreach (var id in ids)
            {
                idsSet[id] = id;
            }

            foreach (var id in inputSortedIds)
            {
                if (idsSet.ContainsKey(id))
                {
                    result.Add(id);
                }
            }
            return result;
        }

        foreach (var id in inputSortedIds)
        {
            if (ids.Contains(id))
            {
                result.Add(id);
            }
        }

        return result;
    }

    private void CollectChunks(uint id, SortedList<uint, Drawable> chunkById)
    {
        // The entry is stored before its components are visited. This stops a glyph shared by
        // several composites from being collected twice and ends recursion on a reference back to
        // itself.
        if (!chunkById.ContainsKey(id))
        {
            var scl = new UIntValue(id);

            var chunk = document.Find(scl);
            chunkById[id] = chunk;

            if (chunk is CompositeGlyph)
            {
                var group = chunk as CompositeGlyph;
                foreach (var obj in group.GetComponents())
                {
                    // A component's original glyph index is read from the style pen of its glyph,
                    // which must be a UIntValue or the cast throws.
                    var localId =
                        ((UIntValue)
                            obj.GetGlyph()
                                .GetStyle()
                                .GetPen()).GetValue();
                    CollectChunks(localId, chunkById);
                }
            }
        }
    }

    private void RemapGroup(CompositeGlyph group, SortedList<uint, uint> offsets)
    {
        foreach (var obj in group.GetComponents())
        {
            var chunk = obj.GetGlyph();
            var id =
                ((UIntValue)
                    chunk.GetStyle()
                        .GetPen()).GetValue();

            // Every component index must already be in offsets, because the SortedList indexer
            // throws KeyNotFoundException for a missing key.
            var newId = offsets[id];
            chunk.GetStyle().SetPen(new UIntValue(newId));

            if (chunk is CompositeGlyph)
            {
                RemapGroup((CompositeGlyph)chunk, offsets);
            }
        }
    }

    private uint MapIndex(uint id)
    {
        // Ids outside the subset resolve to glyph index 0.
        if (indexMap.ContainsKey(id))
        {
            return indexMap[id];
        }

        return 0;
    }

    private Drawable LookupObject(ValueObjectBase scl)
    {
        var id = ((UIntValue)(scl)).GetValue();
        // An index that is not in the subset gives null rather than a glyph.
        if (objectMap.ContainsKey(id))
        {
            return objectMap[id];
        }

        return null;
    }

    private List<uint> GetMappedKeys()
    {
        var list = new List<uint>();
        foreach (var key in indexMap.Keys)
        {
            list.Add(key);
        }
        return list;
    }

    private int CountObjects()
    {
        // Returns 0 while objectMap has not been created.
        if (objectMap == null)
        {
            return 0;
        }
        return objectMap.Count;
    }
}
