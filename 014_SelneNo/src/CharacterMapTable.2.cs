/*
 * Parses a character-map table from a big-endian reader: a zero reserved field, a record count,
 * then for each record two ids and an offset to its subtable measured from the table's start. Each
 * recognized subtable is read, wrapped in a SubtableEntry and grouped in a hashtable under a
 * "first, second" id string key. Lookups pick a preferred subtable and fall back to any stored
 * one. Serialization writes only the preferred subtable. SetMapping refills the preferred format-4
 * subtable or adds a new one under ids 3 and 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class CharacterMapTable : BinarySerializable
{
    private string keyFormat = "{0}, {1}";

    private Hashtable subtables = new System.Collections.Hashtable();

    public CharacterMapTable(BigEndianReader3 recordReader)
    {
        // Subtable offsets are relative to this position, the table's start in the base stream.
        var offset = (int)recordReader.GetBaseStream().Position;

        if (recordReader.ReadBigUInt16() != 0)
        {
            throw new InvalidOperationException("reserved bytes must be 0 for EmfPlusColorRemappingTable");
        }

        int numOfMaps = recordReader.ReadBigUInt16();

        for (int i = 0;i < numOfMaps; i++)
        {
            var oldColOffsetType = recordReader.ReadBigUInt16();
            var newColOffsetType = recordReader.ReadBigUInt16();
            var mapOffset = recordReader.ReadBigInt32();

            // Saved because reading the subtable moves the stream; it is restored at the end of
            // each iteration so the next record is read in place.
            int currentPosition = (int)recordReader.GetBaseStream().Position;
            recordReader.GetBaseStream().Position = offset + mapOffset;

            var mapTyp = recordReader.ReadBigUInt16();
            // Formats above 6 carry an extra 16-bit field after the format, which is read and
            // dropped; e.g. format 10 reads it and format 4 does not.
            if (mapTyp > 6)
            {
                recordReader.ReadBigUInt16();
            }

            NameRecord2 map = null;
            // Formats 2, 4, 6 and 10 are recognized; any other format leaves map null and the
            // record is skipped. Format 4 is kept only when the first id is 0, or when it is 3 and
            // the second id is 0 or 1.
            switch (mapTyp)
            {
                case 0x0002:
                    map = new RangeGlyphMap(oldColOffsetType, newColOffsetType, this);
                    break;
                case 0x0004:
                    if (oldColOffsetType == 0 || (oldColOffsetType == 3 &&
                        (newColOffsetType == 1 || newColOffsetType == 0)))
                    {
                        map = new CmapFormat4Subtable(oldColOffsetType, newColOffsetType, this);
                    }

                    break;
                case 0x0006:
                    map = new CmapSubtableFormat4(oldColOffsetType, newColOffsetType, this);
                    break;
                case 0x000A:
                    map = new RangeCodeMap(oldColOffsetType, newColOffsetType, this);
                    break;
                default:
                    break;
            }

            if (map != null)
            {
                // Reads the subtable body from the current position, which is the subtable's
                // offset.
                map.Accept(recordReader);

                // The entry constructor creates a placeholder format-4 subtable, which is replaced
                // by the parsed map on the next line.
                var mapTableEntry = new SubtableEntry(
                    oldColOffsetType, 
                    newColOffsetType, 
                    mapTyp, 
                    this);
                
                mapTableEntry.Subtable = map;
                var key = this.BuildKey(oldColOffsetType, newColOffsetType);

                // Several subtables with the same id pair accumulate in one list in read order.
                if (!this.subtables.ContainsKey(key))
                {
                    this.subtables[key] = new List<CharacterMapTable.SubtableEntry>();
                }

                ((List<CharacterMapTable.SubtableEntry>)this.subtables[key]).Add(mapTableEntry);
            }

            recordReader.GetBaseStream().Position = currentPosition;
        }

        // A table in which no subtable was recognized is rejected.
        if (this.subtables.Count == 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1523532956));
        }
    }

    /// <summary>
    /// Returns the subtables stored under the id pair in insertion order, or an empty array when
    /// the pair is absent.
    /// </summary>
    public NameRecord2[] GetSubtables(ushort oldColOffsetType, ushort newColOffsetType)
    {
        var key = this.BuildKey(oldColOffsetType, newColOffsetType);

        if (!this.subtables.ContainsKey(key))
        {
            return new NameRecord2[0];
        }

        var table = ((List<CharacterMapTable.SubtableEntry>)this.subtables[key]).ToArray();
        var matrices = new List<NameRecord2>();

        foreach (var map in table)
        {
            matrices.Add(map.Subtable);
        }

        return matrices.ToArray();
    }
    
    /// <summary>
    /// Resolution order: the preferred subtable, then the first subtable of the first non-empty
    /// list, then an empty map flagged with whether a 3, 0 subtable exists.
    /// </summary>
    internal CharacterMap2 ResolveGlyph(ColumnTable columns)
    {
        var map = this.GetPreferredSubtable();
        
        if (map != null)
        {
            return map.CreateHandle(columns);
        }

        map = this.GetAnySubtable();

        if (map != null)
        {
            return map.CreateHandle(columns);
        }

        return new CharacterMap2(this.HasSymbolSubtable());
    }
    
    internal void SetMapping(IntKeyedSortedList codes)
    {
        var map = this.GetPreferredSubtable();
        
        // An existing preferred format-4 subtable is refilled in place; otherwise a new 3, 1
        // format-4 subtable built from the codes is added under that key.
        if (map is CmapFormat4Subtable)
        {
            ((CmapFormat4Subtable)map).InitializeFromCodes(codes);
        }
        else
        {
            var subtable = new CmapFormat4Subtable(3, 1, this);
            subtable.InitializeFromCodes(codes);

            var mapTableEntry = new SubtableEntry(3, 1, 0x0004, this);
            mapTableEntry.Subtable = subtable;
            var key = this.BuildKey(3, 1);
            
            if (!this.subtables.ContainsKey(key))
            {
                this.subtables[key] = new List<CharacterMapTable.SubtableEntry>();
            }

            ((List<CharacterMapTable.SubtableEntry>)this.subtables[key]).Add(mapTableEntry);
        }
    }
    
    /// <summary>
    /// Platforms 0 and 2, and platform 3 with encoding 10 or 4, are appended as candidates.
    /// Platform 3 with encoding 0 or 1 is put at the front and ends the search at once. Key order
    /// in the hashtable is not defined, so the result can depend on enumeration order. Example:
    /// entries 0, 3 and 3, 1 return the 3, 1 subtable in either order. Returns null when no entry
    /// qualifies.
    /// </summary>
    public NameRecord2 GetPreferredSubtable()
    {
        var result = new List<NameRecord2>();
        var closed = false;

        foreach (var key in this.subtables.Keys)
        {
            foreach (CharacterMapTable.SubtableEntry tableEntry in this.subtables[key] as List<CharacterMapTable.SubtableEntry>)
            {
                var map = tableEntry.Subtable;
                switch (map.GetPlatformId())
                {
                    case 0x0000:
                        result.Add(map);
                        break;

                    case 0x0002:
                        result.Add(map);
                        break;

                    case 0x0003:
                        if (map.GetEncodingId() == 0)
                        {
                            result.Insert(0, map);
                            closed = true;
                        }
                        else if (map.GetEncodingId() == 1)
                        {
                            result.Insert(0, map);
                            closed = true;
                        }
                        else if (map.GetEncodingId() == 0x000A)
                        {
                            result.Add(map);
                        }
                        else if (map.GetEncodingId() == 0x0004)
                        {
                            result.Add(map);
                        }

                        break;
                }

                if (closed)
                {
                    break;
                }
            }

            if (closed)
            {
                break;
            }
        }

        if (result.Count > 0)
        {
            return result[0];
        }

        return null;
    }
    
    /// <summary>
    /// Returns the first subtable of the first non-empty list in hashtable enumeration order, or
    /// null.
    /// </summary>
    public NameRecord2 GetAnySubtable()
    {
        foreach (DictionaryEntry item in this.subtables)
        {
            var tableList = (List<CharacterMapTable.SubtableEntry>)item.Value;
            if (tableList.Count != 0)
            {
                return tableList[0].Subtable;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Writes a zero field, a table count of 1, the preferred entry's ids and its offset, then that
    /// subtable's bytes; nothing is written when no subtable is preferred.
    /// </summary>
    internal override void WriteContent(BinaryStreamWriter writer)
    {
        var map = this.GetPreferredSubtable();

        if (map == null)
        {
            return;
        }

        var tables = new SubtableEntry[] {this.FindEntry(map)};

        writer.WriteInt16((ushort)0x00);
        writer.WriteInt16((ushort)tables.Length);

        var tableEntryOffset = 0;

        for (var i = 0; i < tables.Length; i++)
        {
            // Fills Data and Length, which the offset sum below and the byte-writing loop both
            // rely on.
            tables[i].Serialize();
            writer.WriteInt16(tables[i].PlatformId);
            writer.WriteInt16(tables[i].EncodingId);
            // Offset covers the 4-byte header plus 8 bytes per record and the earlier tables'
            // data; with one table it is 4 + 8 + 0 = 12.
            var colorMapOffset = 4 + tables.Length * 8 + tableEntryOffset;
            writer.WriteInt32(colorMapOffset);
            tableEntryOffset += (int)tables[i].Length;
        }

        for (var i = 0; i < tables.Length; i++)
        {
            writer.WriteBytes(tables[i].Data, 0, tables[i].Data.Length);
        }
    }

    /// <summary>
    /// Returns the entry whose Subtable compares equal to the given one, or null when none does.
    /// </summary>
    private CharacterMapTable.SubtableEntry FindEntry(NameRecord2 subtable)
    {
        foreach (string item in this.subtables.Keys)
        {
            foreach (CharacterMapTable.SubtableEntry tableEntry in this.subtables[item] as List<CharacterMapTable.SubtableEntry>)
            {
                if (tableEntry.Subtable == subtable)
                {
                    return tableEntry;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// True when at least one subtable is stored under ids 3 and 0.
    /// </summary>
    internal bool HasSymbolSubtable()
    {
        var symbolSubtables = this.GetSubtables(3, 0);

        return symbolSubtables.Length != 0;
    }

    /// <summary>
    /// Ids 3 and 1 give the key "3, 1"; the same pair always produces the same key.
    /// </summary>
    private string BuildKey(ushort oldColOffsetType, ushort newColOffsetType)
    {
        return System.String.Format(this.keyFormat, oldColOffsetType, newColOffsetType);
    }

    /// <summary>
    /// Pairs a subtable with its ids and format; after Serialize it also holds the encoded bytes
    /// and their count.
    /// </summary>
    private sealed class SubtableEntry
    {
        public ushort PlatformId;

        public ushort EncodingId;

        public int Format;

        public byte[] Data;

        public uint Length;

        public NameRecord2 Subtable;

        public SubtableEntry(ushort platformId, ushort encodingId, int format, BinarySerializable owner)
        {
            this.PlatformId = platformId;
            this.EncodingId = encodingId;
            this.Format = format;
            this.Subtable = new CmapFormat4Subtable(platformId, encodingId, owner);
        }
        
        /// <summary>
        /// Writes the subtable into a memory stream and keeps a copy of the resulting bytes.
        /// </summary>
        public void Serialize()
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                var writer = new BinaryStreamWriter(ms);
                this.Subtable.Process(writer);
                ms.Flush();
                ms.Position = 0;
                this.Data = ms.ToArray();
                this.Length = (uint)this.Data.Length;
            }
        }
    }
}
