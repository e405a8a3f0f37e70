/*
 * Reads, prunes and rewrites a font table set. In it, a selector maps each glyph to one of several
 * font dictionaries, and each dictionary has its own private dictionary and an optional local
 * subroutine table. The constructor parses these using offsets from the top dictionary. Remap
 * marks what the used glyphs reach and prunes the main, global and local tables, and Lookup runs
 * each glyph's program to collect a matrix. Write clears dictionary entries, recomputes every
 * offset, then writes the tables in the layout order it computed.
 */
using System;
using System.Collections.Generic;

internal sealed class SectionLinker : SectionLinkerBase
{
    /// <summary>
    /// Maps a glyph index to an index into the three parallel arrays below.
    /// </summary>
    readonly SectionIndex selector;
    readonly OperatorDictionary[] fontDicts;
    readonly OperatorDictionary[] privateDicts;
    /// <summary>
    /// Entry i is null when font dictionary i's private dictionary has no subroutine offset.
    /// </summary>
    readonly BinaryLookup[] localTables;
    public SectionLinker(BinaryReader2 reader, BinaryBlock header, BinaryLookup nameIndex, OperatorDictionary topDict, BinaryLookup stringIndex, BinaryLookup globalTable, BinaryLookup mainTable, RunLengthTable charset) : base(header, nameIndex, topDict, stringIndex, globalTable, mainTable, charset)
    {
        // Both the selector and the dictionary array are required; a zero offset for either one
        // throws.
        if (topDict.GetSelectOffset() == 0 || topDict.GetArrayOffset() == 0)
        {
            throw new System.InvalidOperationException(StringTable.Get(1247023133));
        }

        reader.Seek(topDict.GetSelectOffset());
        // The selector is read with the main table's entry count, one entry per glyph.
        selector = SectionIndex.Read(reader, mainTable.Count());

        reader.Seek(topDict.GetArrayOffset());
        BinaryLookup dictTable = reader.ReadIndex();
        fontDicts = new OperatorDictionary[dictTable.Count()];
        privateDicts = new OperatorDictionary[dictTable.Count()];
        localTables = new BinaryLookup[dictTable.Count()];

        for (int i = 0; i < dictTable.Count(); ++i)
        {
            OperatorDictionary fontDict = DictCodec.Parse(dictTable.ItemAt(i));
            fontDicts[i] = fontDict;
            // Every font dictionary needs a private dictionary; a zero private offset throws.
            if (fontDict.GetPrivateOffset() == 0) throw new System.InvalidOperationException(StringTable.Get(1247023133));

            reader.Seek(fontDict.GetPrivateOffset());
            OperatorDictionary privateDict = DictCodec.Parse(reader.ReadBytes(fontDict.GetPrivateSize()));
            privateDicts[i] = privateDict;
            if (privateDict.GetSubrsOffset() != 0)
            {
                // The subroutine offset counts from the start of the private dictionary, e.g. a
                // private dictionary at 1000 with offset 60 puts the table at 1060.
                reader.Seek(fontDict.GetPrivateOffset() + privateDict.GetSubrsOffset());
                localTables[i] = reader.ReadIndex();
            }
            else
            {
                localTables[i] = null;
            }
        }
    }
    public override void Remap(IndexedList<int> used)
    {
        ChangeCounter mainMap = new ChangeCounter(used.Count());
        ChangeCounter globalMap = new ChangeCounter(globalTable.Count());
        ChangeCounter[] localMaps = new ChangeCounter[fontDicts.Length];
        for (int i = 0; i < localMaps.Length; ++i)
        {
            // Dictionaries without a local table get an empty counter, so localMaps stays parallel
            // to fontDicts.
            localMaps[i] = new ChangeCounter(localTables[i] != null ? localTables[i].Count() : 0);
        }
        // All marking finishes before any pruning, because MarkUsed reads the main and global
        // tables that the pruning below replaces.
        for (int j = 0; j < used.Count(); ++j)
        {
            MarkUsed(used.ItemAt(j), mainMap, globalMap, localMaps);
        }
        this.SetMainTable(Prune(GetMainTable(), mainMap, SectionLinkerBase.MainMode, false));
        globalTable = Prune(globalTable, globalMap, SectionLinkerBase.SubroutineMode, false);
        for (int k = 0; k < localTables.Length; ++k)
        {
            // Only local tables are pruned with the last argument set to true.
            localTables[k] = Prune(localTables[k], localMaps[k], SectionLinkerBase.SubroutineMode, true);
        }
    }
    void MarkUsed(int glyph, ChangeCounter mainMap, ChangeCounter globalMap, ChangeCounter[] localMaps)
    {
        // Negative glyph values are skipped.
        if (glyph < 0) return;
        mainMap[glyph] = glyph;
        int dictIndex = selector.GetIndex(glyph);
        // The sink records the subroutines that the glyph's program reaches, both in the global
        // map and in the map for the glyph's own dictionary.
        NodeSinkAdapter sink = new NodeSinkAdapter(globalMap, localMaps[dictIndex]);
        ReachabilityCheck check = new ReachabilityCheck(GetMainTable().ItemAt(glyph), localTables[dictIndex], globalTable, sink);
        check.Run();
        if (check.Failed()) return;
        sink.HasNode();
    }
    public override NodeList2<Brush4> Lookup(IndexList glyphs)
    {
        NodeList2<Brush4> result = new NodeList2<Brush4>(glyphs.Count());
        for (int i = 0; i < glyphs.Count(); ++i)
        {
            int glyph = glyphs[i];
            int dictIndex = selector.GetIndex(glyph);
            GraphicsStateHolder state = new GraphicsStateHolder();
            ReachabilityCheck check = new ReachabilityCheck(GetMainTable().ItemAt(glyph), localTables[dictIndex], globalTable, state);
            check.Run();
            // A matrix is stored only when the program runs without failure and leaves no active
            // pen.
            if (!check.Failed() && !state.HasActivePen()) result[glyph] = state.GetCurrentMatrix();
        }
        return result;
    }
    public override void Write(ByteWriter output)
    {
        // Offsets are measured from the dictionaries as PrepareDicts leaves them, and WriteTables
        // writes the offsets that ComputeOffsets stores, so the three calls must run in this
        // order.
        PrepareDicts();
        ComputeOffsets();
        WriteTables(output);
    }
    public override bool AllowsDuplicates
    {
        get
        {
            return true;
        }
    }
    void PrepareDicts()
    {
        topDict.ClearPrivateEntry();
        topDict.ClearArrayEntry();
        // The charset entry stays only when a charset will be written.
        if (GetCharset() == null) topDict.ClearCharsetEntry();
        for (int i = 0; i < fontDicts.Length; ++i)
        {
            fontDicts[i].ClearCharsetEntry();
            fontDicts[i].ClearPrivateEntry();
            // A private dictionary keeps its subroutine entry only when its local table exists.
            if (localTables[i] == null) privateDicts[i].ClearSubrsEntry();
        }
    }
    void ComputeOffsets()
    {
        int i, dictsLength, offset, privateLength, fixedLength, charsetLength, localLength;
        int topLength = topDict.GetEncodedLength();
        // The top dictionary goes into an index that holds one entry.
        int topIndexLength = BinaryLookup.ComputeSize(1, topLength);
        // The fixed part covers the header, name index, top index, string index and global table,
        // e.g. 4 + 10 + 30 + 20 + 2 = 66.
        fixedLength = header.GetLength() + nameIndex.GetSize() + topIndexLength + stringIndex.GetSize() + globalTable.GetSize();
        charsetLength = 0;
        if (GetCharset() != null)
        {
            topDict.SetCharsetOffset(fixedLength);
            charsetLength = GetCharset().GetLength();
        }
        // The selector follows the charset, e.g. a charset at 66 with length 12 puts the selector
        // at 78; without a charset the selector starts at 66.
        topDict.SetSelectOffset(fixedLength + charsetLength);
        topDict.SetMainOffset(topDict.GetSelectOffset() + selector.GetSize());
        topDict.SetArrayOffset(topDict.GetMainOffset() + GetMainTable().GetSize());
        dictsLength = 0;
        foreach (OperatorDictionary fontDict in fontDicts)
        {
            dictsLength += fontDict.GetEncodedLength();
        }
        // Private dictionaries start right after the encoded font dictionary index.
        int arrayLength = BinaryLookup.ComputeSize(fontDicts.Length, dictsLength);
        offset = topDict.GetArrayOffset() + arrayLength;
        for (i = 0; i < fontDicts.Length; ++i)
        {
            fontDicts[i].SetPrivateOffset(offset);
            privateLength = privateDicts[i].GetEncodedLength();
            fontDicts[i].SetPrivateSize(privateLength);
            localLength = 0;
            if (localTables[i] != null)
            {
                // Each local table sits right after its private dictionary, so its offset equals
                // that dictionary's length, which matches how the constructor reads it.
                privateDicts[i].SetSubrsOffset(privateLength);
                localLength = localTables[i].GetSize();
            }
            // E.g. a 40-byte private dictionary at 500 with a 100-byte local table puts the next
            // private dictionary at 640.
            offset += privateLength + localLength;
        }
    }
    void WriteTables(ByteWriter output)
    {
        BinaryWriter3 writer = new BinaryWriter3(output);
        // Tables are written in the same order that ComputeOffsets laid them out, so the stored
        // offsets point at them.
        header.Write(writer);
        nameIndex.Write(writer);
        WriteTopIndex(writer);
        stringIndex.Write(writer);
        globalTable.Write(writer);
        if (GetCharset() != null) GetCharset().WriteTo(writer);
        selector.Write(writer);
        GetMainTable().Write(writer);
        WriteFontDictIndex(writer);
        for (int i = 0; i < privateDicts.Length; ++i)
        {
            privateDicts[i].WriteTo(output);
            if (localTables[i] != null) localTables[i].Write(writer);
        }
    }
    void WriteFontDictIndex(BinaryWriter3 writer)
    {
        System.Collections.Generic.List<byte[]> encoded = new System.Collections.Generic.List<byte[]>();
        foreach (OperatorDictionary fontDict in fontDicts)
        {
            // Font dictionaries are encoded here, after ComputeOffsets has set their private
            // offsets and sizes.
            encoded.Add(fontDict.ToBytes());
        }
        BinaryLookup dictTable = new BinaryLookup(encoded);
        dictTable.Write(writer);
    }
}
