/*
 * Parses a character-to-glyph mapping table into a flat dictionary, and rebuilds one from the
 * model's glyphs. Reading walks the list of 8-byte encoding records and lets ReadSubtable decode
 * each referenced subtable by its format. BuildCharMap then merges the chosen subtables into a map
 * from a decimal code string to a glyph id. Writing takes two calls that share state through
 * model.GetTableData(). GetByteCount builds the segments, byte map and format 12 flag, stores them
 * with their sizes and returns the total. Write reads those entries back, so GetByteCount must run
 * first on the same model.
 */
using System.Collections.Generic;

/// <summary>
/// Reads, sizes and writes a character-to-glyph mapping table.
/// </summary>
internal sealed class CmapSubtable : Field2
{
    /// <summary>
    /// Reading variant: the offsets and size go to Field2, and ToDictionary later seeks to the
    /// value held in Size.
    /// </summary>
    public CmapSubtable(uint baseOffset, uint offset, uint size) : base(ResourceStrings.GetString(-1405738216), baseOffset, offset, size)
    {
    }

    /// <summary>
    /// Writing variant: the given dictionary becomes Values, which GetByteCount later adds an entry
    /// to.
    /// </summary>
    public CmapSubtable(Dictionary<string, object> values) : base(ResourceStrings.GetString(-1405738216))
    {
        this.Values = values;
    }

    public override Dictionary<string, object> ToDictionary(ByteStreamReader2 reader, FileModel model)
    {
        // Subtable offsets in the encoding records are relative to this start, so ReadSubtable
        // adds it to each one.
        uint startOffset = Size;
        reader.Position = Size;
        List<SubtableRecord> records = new List<SubtableRecord>();
        // version
        reader.ReadUInt16(null);
        // Number of 8-byte encoding records that follow the 4-byte header.
        ushort tableCount = reader.ReadUInt16(null);
        // Kept apart from reader.Position because ReadSubtable moves the reader to each subtable,
        // so every record field is read at an explicit position: platform at +0, encoding at +2
        // and offset at +4.
        uint recordPosition = reader.Position;
        for (int i = 0; i < tableCount; i++)
        {
            ushort platformId = reader.ReadUInt16(recordPosition);
            ushort encodingId = reader.ReadUInt16(recordPosition + 2u);
            uint offset = reader.ReadUInt32(recordPosition + 4u);
            SubtableRecord record = new SubtableRecord(platformId, encodingId, offset);
            this.ReadSubtable(reader, model, record, startOffset);
            records.Add(record);
            // Records are 8 bytes apart, e.g. the third record starts 16 bytes after the first.
            recordPosition += 8u;
        }
        return this.BuildCharMap(records, model);
    }

    public override void Write(ByteBufferWriter writer, FileModel model)
    {
        // Set by GetByteCount; these lookups fail if that method has not run on this model.
        bool hasFormat12 = (bool)model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745560)];
        // version
        writer.WriteUInt16((ushort)0, null);
        // number of encoding records
        writer.WriteUInt16(hasFormat12 ? (ushort)4 : (ushort)3, null);
        // A 4-byte header plus 8 bytes per record: 28 with three records, 36 with four.
        uint subtableStart = (uint)(4 + (hasFormat12 ? 32 : 24));
        uint format4Size = (uint)model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745266)];
        uint format0Size = (uint)model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745252)];
        // Records (0,3) and (3,1) share the format 4 subtable, which is written first. (1,0)
        // points to the format 0 subtable right after it, and (3,10) to the format 12 subtable
        // after both. Example: 28 plus a 104-byte format 4 puts format 0 at 132.
        this.WriteEncodingRecord(writer, (ushort)0, (ushort)3, subtableStart);
        this.WriteEncodingRecord(writer, (ushort)1, (ushort)0, subtableStart + format4Size);
        this.WriteEncodingRecord(writer, (ushort)3, (ushort)1, subtableStart);
        if (hasFormat12)
        {
            this.WriteEncodingRecord(writer, (ushort)3, (ushort)10, subtableStart + format4Size + format0Size);
        }
        // Subtables are written in the order the offsets above assume: format 4, then format 0,
        // then format 12.
        this.WriteFormat4(writer, (QuadWord[])model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745238)]);
        this.WriteFormat0(writer, (SortKey[])model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745212)]);
        if (hasFormat12)
        {
            this.WriteFormat12(writer, (QuadWord[])model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745186)]);
        }
    }

    /// <inheritdoc />
    public override uint GetByteCount(FileModel model)
    {
        // One entry per glyph and code pair, with primary holding the glyph index and secondary
        // the code. A glyph with several codes adds several entries, and a glyph with none adds
        // nothing.
        List<SortKey> charMap = new List<SortKey>();
        for (int glyphIndex = 0; glyphIndex < model.GetGlyphs().Length; glyphIndex++)
        {
            List<int> charCodes = model.GetGlyphs()[glyphIndex].GetCharCodes();
            if (charCodes.Count > 0)
            {
                foreach (int charCode in charCodes)
                {
                    SortKey key = new SortKey();
                    // Code 65535 always maps to glyph 0, whichever glyph lists it.
                    key.SetPrimaryValue((uint)(charCode != 65535 ? glyphIndex : 0));
                    key.SetSecondaryValue((uint)charCode);
                    charMap.Add(key);
                }
            }
        }
        // BuildSegments only joins entries that sit next to each other in this list, so this order
        // decides how many segments come out.
        charMap.Sort();
        // Values.Add throws on an existing key, so this method can run only once per instance.
        this.Values.Add(ResourceStrings.GetString(-1405745175), charMap.ToArray());
        // Format 4 covers codes up to 65535 only; higher codes are left to format 12.
        QuadWord[] format4Segments = this.BuildSegments(charMap, 65535);
        // Matches what WriteFormat4 emits: a 16-byte fixed part (14-byte header and reserved pad)
        // plus four arrays of segments + 1 words, the extra word being the closing segment.
        // Example: 10 segments give 24 + 80 = 104.
        uint format4Size = (uint)(24 + format4Segments.Length * 8);
        model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745238)] = format4Segments;
        model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745266)] = format4Size;
        // Only codes below 256 go into format 0.
        SortKey[] byteMap = this.BuildByteMap(charMap);
        // Fixed at a 6-byte header plus 256 one-byte glyph ids, whatever the number of mapped
        // codes.
        uint format0Size = 262u;
        model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745212)] = byteMap;
        model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745252)] = format0Size;
        bool hasFormat12 = false;
        // Any code above 65535 turns on the format 12 subtable and its fourth encoding record.
        foreach (SortKey key in charMap)
        {
            if (key.SecondaryValue() > 65535u)
            {
                hasFormat12 = true;
                break;
            }
        }
        uint format12Size = 0u;
        // Stored even when false, because Write reads this flag unconditionally.
        model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745560)] = hasFormat12;
        if (hasFormat12)
        {
            // A maxCode of 0 lifts the limit, so the format 12 groups cover every code, including
            // those already in format 4.
            QuadWord[] groups = this.BuildSegments(charMap, 0);
            // A 16-byte header plus 12 bytes per group, e.g. 5 groups give 76.
            format12Size = (uint)(16 + groups.Length * 12);
            model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745186)] = groups;
            model.GetTableData()[ResourceStrings.GetString(-1405738216)][ResourceStrings.GetString(-1405745160)] = format12Size;
        }
        // header plus three or four encoding records, followed by the subtables
        return (uint)(4 + (hasFormat12 ? 32 : 24) + (long)format0Size + (long)format4Size + (long)format12Size);
    }

    /// <summary>
    /// Fills record's fields from the subtable it points to. The format is read at the absolute
    /// position, and every later read passes null and continues from there. Formats other than 0,
    /// 2, 4, 6, 12 and 14 leave only the format set.
    /// </summary>
    private void ReadSubtable(ByteStreamReader2 reader, FileModel model, SubtableRecord record, uint startOffset)
    {
        uint globalOffset = startOffset + record.GetOffset();
        record.SetFormat(reader.ReadUInt16(globalOffset));
        switch (record.GetFormat())
        {
            case 0:
            {
                record.SetLength((uint)reader.ReadUInt16(null));
                record.SetLanguage((uint)reader.ReadUInt16(null));
                List<uint> glyphIds = new List<uint>();
                // Length includes the 6 header bytes, so 262 leaves 256 one-byte glyph ids. A
                // length below 6 gives a negative count and reads none.
                int glyphCount = (int)record.GetLength() - 6;
                for (int i = 0; i < glyphCount; i++)
                {
                    glyphIds.Add((uint)reader.ReadByte(null));
                }
                record.SetGlyphIds(glyphIds.ToArray());
                break;
            }
            case 2:
            {
                record.SetLength((uint)reader.ReadUInt16(null));
                record.SetLanguage((uint)reader.ReadUInt16(null));
                ushort[] subHeaderKeys = new ushort[256];
                ushort maxKey = 0;
                short maxKeyIndex = -1;
                for (short t = 0; t < 256; t++)
                {
                    // The stored values are byte offsets into the 8-byte subheader array, and
                    // dividing by 8 turns them into subheader indices.
                    subHeaderKeys[t] = (ushort)(reader.ReadUInt16(null) / 8);
                    // The strict comparison keeps the first high byte holding the largest index;
                    // maxKeyIndex stays -1 when all keys are 0.
                    if (subHeaderKeys[t] > maxKey)
                    {
                        maxKey = subHeaderKeys[t];
                        maxKeyIndex = t;
                    }
                }
                // The highest index plus one subheaders are read, e.g. maxKey 2 means three.
                HighByteGroup[] subHeaders = new HighByteGroup[maxKey + 1];
                for (int i = 0; i <= maxKey; i++)
                {
                    ushort firstCode = reader.ReadUInt16(null);
                    ushort entryCount = reader.ReadUInt16(null);
                    ushort idDelta = reader.ReadUInt16(null);
                    // The raw idRangeOffset counts bytes from its own field, which sits (maxKey -
                    // i) * 8 + 2 bytes before the glyph index array. Subtracting that distance and
                    // halving gives a word index into the array. Example: maxKey 2, i 0 and raw 18
                    // give (18 - 16 - 2) / 2 = 0.
                    int glyphIndexOffset = (reader.ReadUInt16(null) - (maxKey - i) * 8 - 2) / 2;
                    subHeaders[i] = new HighByteGroup(firstCode, entryCount, idDelta, glyphIndexOffset);
                }
                uint tableEnd = globalOffset + record.GetLength();
                // Whatever remains up to the subtable's length is read as 16-bit glyph indices;
                // none are read if the reader is already at or past the end.
                uint glyphCount = tableEnd > reader.Position ? (tableEnd - reader.Position) / 2u : 0u;
                ushort[] glyphIndexArray = new ushort[(int)glyphCount];
                for (int i = 0; i < (long)glyphCount; i++)
                {
                    glyphIndexArray[i] = reader.ReadUInt16(null);
                }
                record.SetSubHeaderKeys(subHeaderKeys);
                record.SetMaxSubHeaderKeyIndex(maxKeyIndex);
                record.SetSubHeaders(subHeaders);
                record.SetGlyphIndexArray(glyphIndexArray);
                break;
            }
            case 4:
            {
                record.SetLength((uint)reader.ReadUInt16(null));
                record.SetLanguage((uint)reader.ReadUInt16(null));
                record.SetSegCountX2(reader.ReadUInt16(null));
                record.SetSearchRange(reader.ReadUInt16(null));
                record.SetEntrySelector(reader.ReadUInt16(null));
                record.SetRangeShift(reader.ReadUInt16(null));
                // The header stores twice the segment count.
                int segCount = record.GetSegCountX2() / 2;
                ushort[] endCodes = new ushort[segCount];
                for (int s = 0; s < segCount; s++)
                {
                    endCodes[s] = reader.ReadUInt16(null);
                }
                record.SetEndCodes(endCodes);
                // A reserved word separates the end codes from the start codes.
                record.SetReservedPad(reader.ReadUInt16(null));
                ushort[] startCodes = new ushort[segCount];
                for (int s = 0; s < segCount; s++)
                {
                    startCodes[s] = reader.ReadUInt16(null);
                }
                record.SetStartCodes(startCodes);
                ushort[] idDeltas = new ushort[segCount];
                for (int s = 0; s < segCount; s++)
                {
                    idDeltas[s] = reader.ReadUInt16(null);
                }
                record.SetIdDeltas(idDeltas);
                // This position and the glyph id array's position let BuildCharMap turn the
                // self-relative idRangeOffsets into array indices.
                record.SetIdRangeOffsetPosition(reader.Position);
                ushort[] idRangeOffsets = new ushort[segCount];
                for (int s = 0; s < segCount; s++)
                {
                    idRangeOffsets[s] = reader.ReadUInt16(null);
                }
                record.SetIdRangeOffsets(idRangeOffsets);
                // Bytes read since the subtable start; the rest of length is the glyph id array,
                // at two bytes per entry.
                uint consumed = reader.Position - globalOffset;
                uint glyphCount = record.GetLength() > consumed ? (record.GetLength() - consumed) / 2u : 0u;
                record.SetGlyphIdArrayPosition(reader.Position);
                uint[] glyphIds = new uint[(int)glyphCount];
                for (int i = 0; i < (long)glyphCount; i++)
                {
                    glyphIds[i] = reader.ReadUInt16(null);
                }
                record.SetGlyphIds(glyphIds);
                break;
            }
            // Format 6 is parsed here, but BuildCharMap never selects such a record.
            case 6:
            {
                record.SetLength((uint)reader.ReadUInt16(null));
                record.SetLanguage((uint)reader.ReadUInt16(null));
                record.SetFirstCode(reader.ReadUInt16(null));
                record.SetEntryCount(reader.ReadUInt16(null));
                record.SetGlyphIdArrayPosition(reader.Position);
                ushort entryCount = record.GetEntryCount();
                uint[] glyphIds = new uint[(int)entryCount];
                for (int i = 0; i < entryCount; i++)
                {
                    glyphIds[i] = reader.ReadUInt16(null);
                }
                record.SetGlyphIds(glyphIds);
                break;
            }
            case 12:
            {
                // Format 12 has a reserved word after the format, followed by a 32-bit length,
                // language and group count.
                record.SetReserved(reader.ReadUInt16(null));
                record.SetLength(reader.ReadUInt32(null));
                record.SetLanguage(reader.ReadUInt32(null));
                record.SetGroupCount(reader.ReadUInt32(null));
                uint groupCount = record.GetGroupCount();
                List<QuadWord> groups = new List<QuadWord>();
                for (long g = 0; g < (long)groupCount; g++)
                {
                    uint startCharCode = reader.ReadUInt32(null);
                    uint endCharCode = reader.ReadUInt32(null);
                    uint startGlyphId = reader.ReadUInt32(null);
                    // First and second hold the start and end codes, and third holds the starting
                    // glyph id.
                    QuadWord group = new QuadWord(startCharCode, endCharCode);
                    group.SetThird(startGlyphId);
                    groups.Add(group);
                }
                record.SetGroups(groups.ToArray());
                break;
            }
            case 14:
            {
                // Format 14 has no reserved or language field, so the 32-bit length comes straight
                // after the format.
                record.SetLength(reader.ReadUInt32(null));
                uint selectorCount = reader.ReadUInt32(null);
                List<QuadWord> mappings = new List<QuadWord>();
                for (int i = 0; i < (long)selectorCount; i++)
                {
                    // Each selector record is 11 bytes: a 24-bit selector and two 32-bit offsets
                    // from the subtable start, where zero means absent.
                    uint varSelector = reader.ReadUInt24(null);
                    uint defaultOffset = reader.ReadUInt32(null);
                    uint nonDefaultOffset = reader.ReadUInt32(null);
                    // The offsets jump elsewhere, so the position after this record is saved and
                    // restored to reach the next record.
                    uint recordEnd = reader.Position;
                    if (defaultOffset != 0u)
                    {
                        uint rangeCount = reader.ReadUInt32(globalOffset + defaultOffset);
                        for (int j = 0; j < (long)rangeCount; j++)
                        {
                            uint startValue = reader.ReadUInt24(null);
                            byte additionalCount = reader.ReadByte(null);
                            // A default range becomes (start, start + additionalCount), e.g. start
                            // 100 with 3 gives end 103.
                            QuadWord range = new QuadWord(startValue, startValue + additionalCount);
                            range.SetFourth(varSelector);
                            mappings.Add(range);
                        }
                    }
                    if (nonDefaultOffset != 0u)
                    {
                        uint mappingCount = reader.ReadUInt32(globalOffset + nonDefaultOffset);
                        for (int j = 0; j < (long)mappingCount; j++)
                        {
                            uint unicodeValue = reader.ReadUInt24(null);
                            ushort glyphId = reader.ReadUInt16(null);
                            // A non-default mapping becomes (code, glyph id). Both kinds carry the
                            // selector in the fourth slot.
                            QuadWord mapping = new QuadWord(unicodeValue, (uint)glyphId);
                            mapping.SetFourth(varSelector);
                            mappings.Add(mapping);
                        }
                    }
                    reader.Position = recordEnd;
                }
                record.SetGroups(mappings.ToArray());
                break;
            }
        }
    }

    /// <summary>
    /// Flattens the parsed subtables into a map from the decimal string of a code to a glyph id.
    /// Format 0 is taken from any platform, the others only from the listed platform and encoding
    /// pairs, and when several match the last one wins. Format 0 and format 14 entries go in first.
    /// Then one of format 12, format 4 or format 2 follows, in that order of preference, and
    /// overwrites earlier values for the same code.
    /// </summary>
    private Dictionary<string, object> BuildCharMap(List<SubtableRecord> records, FileModel model)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        SubtableRecord format0 = null;
        SubtableRecord format2 = null;
        SubtableRecord format4 = null;
        SubtableRecord format12 = null;
        SubtableRecord format14 = null;
        foreach (SubtableRecord record in records)
        {
            if (record.GetFormat() == 0)
            {
                format0 = record;
            }
            else if (record.GetFormat() == 2 && record.GetPlatformId() == 3 && record.GetEncodingId() == 3)
            {
                format2 = record;
            }
            else if (record.GetFormat() == 4 && record.GetPlatformId() == 3 && record.GetEncodingId() == 1)
            {
                format4 = record;
            }
            else if (record.GetFormat() == 12 && record.GetPlatformId() == 3 && record.GetEncodingId() == 10)
            {
                format12 = record;
            }
            else if (record.GetFormat() == 14 && record.GetPlatformId() == 0 && record.GetEncodingId() == 5)
            {
                format14 = record;
            }
        }
        if (format0 != null)
        {
            for (int k = 0, count = format0.GetGlyphIds().Length; k < count; k++)
            {
                // Code k maps to the k-th byte of the glyph array.
                result[k.ToString()] = format0.GetGlyphIds()[k];
            }
        }
        if (format14 != null)
        {
            for (int c = 0, count = format14.GetGroups().Length; c < count; c++)
            {
                QuadWord entry = format14.GetGroups()[c];
                uint code = entry.GetFirst();
                // Each entry's second value is stored under its first value's code.
                result[code.ToString()] = entry.GetSecond();
            }
        }
        if (format12 != null)
        {
            for (uint i = 0u, count = format12.GetGroupCount(); i < count; i++)
            {
                QuadWord group = format12.GetGroups()[(int)i];
                uint glyphId = group.GetThird();
                uint code = group.GetFirst();
                uint endCode = group.GetSecond();
                // Codes in a group map to consecutive glyphs: group 65..67 starting at glyph 10
                // gives 65→10, 66→11 and 67→12.
                while (code <= endCode)
                {
                    uint current = code++;
                    result[current.ToString()] = glyphId++;
                }
            }
        }
        else if (format4 != null)
        {
            int segCount = format4.GetSegCountX2() / 2;
            // Distance in words from the idRangeOffsets array to the glyph id array, which equals
            // segCount when the two arrays are adjacent.
            uint glyphArrayShift = (format4.GetGlyphIdArrayPosition() - format4.GetIdRangeOffsetPosition()) / 2u;
            for (int k = 0; k < segCount; k++)
            {
                for (uint e = format4.GetStartCodes()[k], eL = format4.GetEndCodes()[k]; e <= eL; e++)
                {
                    if (format4.GetIdRangeOffsets()[k] == 0)
                    {
                        // Without a range offset, the glyph is code plus delta modulo 65536, e.g.
                        // code 65 with delta 65500 gives 29.
                        result[e.ToString()] = (e + format4.GetIdDeltas()[k]) & 65535u;
                    }
                    else
                    {
                        // The offset counts bytes from slot k of idRangeOffsets, and adding k and
                        // subtracting the shift rebases it onto the glyph id array. Example:
                        // segCount 4, k 1 and offset 8 at the segment's first code give 1 + 4 + 0
                        // - 4 = 1.
                        long glyphIndex = k + format4.GetIdRangeOffsets()[k] / 2 + (e - format4.GetStartCodes()[k]) - glyphArrayShift;
                        // An index outside the array gives glyph 0 instead of throwing.
                        uint glyphId = glyphIndex >= 0 && glyphIndex < format4.GetGlyphIds().Length ? format4.GetGlyphIds()[glyphIndex] : 0u;
                        // A zero entry stays 0; the delta is applied only to non-zero glyphs.
                        if (glyphId != 0u)
                        {
                            result[e.ToString()] = (glyphId + format4.GetIdDeltas()[k]) & 65535u;
                        }
                        else
                        {
                            result[e.ToString()] = 0;
                        }
                    }
                }
            }
            // One fixed key is dropped from the format 4 result if it is present.
            if (result.ContainsKey(ResourceStrings.GetString(-1405745385)))
            {
                result.Remove(ResourceStrings.GetString(-1405745385));
            }
        }
        else if (format2 != null)
        {
            ushort[] subHeaderKeys = format2.GetSubHeaderKeys();
            HighByteGroup[] subHeaders = format2.GetSubHeaders();
            ushort[] glyphIndexArray = format2.GetGlyphIndexArray();
            // Upper bound on glyph ids, read from another table's entry in the model; ids at or
            // above it are left out.
            uint glyphLimit = (uint)model[ResourceStrings.GetString(-1405738193)][ResourceStrings.GetString(-1405745381)];
            int glyphId = 0;
            for (int c = 0; c < 256; c++)
            {
                // A high byte c with subheader key 0 is a single-byte code, resolved through
                // subheader 0.
                if (subHeaderKeys[c] == 0)
                {
                    // Compares c with the first high byte holding the largest key; from that byte
                    // on, single-byte codes get glyph 0.
                    if (c >= format2.GetMaxSubHeaderKeyIndex())
                    {
                        glyphId = 0;
                    }
                    else if (c < subHeaders[0].GetFirstCode() ||
                             c >= subHeaders[0].GetFirstCode() + subHeaders[0].GetEntryCount() ||
                             subHeaders[0].GetGlyphIndexOffset() + (c - subHeaders[0].GetFirstCode()) >= glyphIndexArray.Length)
                    {
                        // The code lies outside subheader 0's range, or the index runs past the
                        // end of the array.
                        glyphId = 0;
                    }
                    else
                    {
                        ushort rawGlyphId = glyphIndexArray[subHeaders[0].GetGlyphIndexOffset() + (c - subHeaders[0].GetFirstCode())];
                        glyphId = rawGlyphId;
                        if (rawGlyphId != 0)
                        {
                            // The delta is added modulo 65536, and only to non-zero ids.
                            glyphId = (int)((glyphId + subHeaders[0].GetIdDelta()) % 65536);
                        }
                    }
                    if (glyphId != 0 && glyphId < glyphLimit)
                    {
                        result[c.ToString()] = glyphId;
                    }
                }
                else
                {
                    // Otherwise c is a lead byte, and every entry of its subheader gives a
                    // two-byte code.
                    ushort key = subHeaderKeys[c];
                    for (int j = 0, jL = subHeaders[key].GetEntryCount(); j < jL; j++)
                    {
                        if (subHeaders[key].GetGlyphIndexOffset() + j >= glyphIndexArray.Length)
                        {
                            glyphId = 0;
                        }
                        else
                        {
                            ushort rawGlyphId = glyphIndexArray[subHeaders[key].GetGlyphIndexOffset() + j];
                            glyphId = rawGlyphId;
                            if (rawGlyphId != 0)
                            {
                                glyphId = (int)((glyphId + subHeaders[key].GetIdDelta()) % 65536);
                            }
                        }
                        if (glyphId != 0 && glyphId < glyphLimit)
                        {
                            // The code is c shifted left 8 bits, ORed with firstCode + j, then
                            // taken modulo 65535. Example: c 129, firstCode 64 and j 0 give 33088.
                            int code = ((c << 8) | (j + subHeaders[key].GetFirstCode())) % 65535;
                            result[code.ToString()] = glyphId;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Groups glyph and code keys into runs where the code and the glyph both rise by one each
    /// step. Each QuadWord gets first = start code, second = end code, third = start glyph, and
    /// count = glyph minus code normalised to 16 bits. Codes above maxCode are skipped unless
    /// maxCode is 0. Example: (5,65), (6,66), (9,67) give 65..66 from glyph 5 with delta -60, and
    /// 67..67 from glyph 9 with delta -58. An empty list gives an empty array.
    /// </summary>
    private QuadWord[] BuildSegments(List<SortKey> keys, int maxCode)
    {
        SortKey previous = null;
        QuadWord segment;
        List<QuadWord> segments = new List<QuadWord>();
        segment = new QuadWord();
        foreach (SortKey key in keys)
        {
            if (maxCode == 0 || key.SecondaryValue() <= maxCode)
            {
                // A break in the code or the glyph closes the current segment; the first kept key
                // opens one.
                if (previous == null || key.SecondaryValue() != previous.SecondaryValue() + 1u || key.PrimaryValue() != previous.PrimaryValue() + 1u)
                {
                    if (previous != null)
                    {
                        segment.SetSecond(previous.SecondaryValue());
                        segments.Add(segment);
                        QuadWord next = new QuadWord();
                        next.SetFirst(key.SecondaryValue());
                        next.SetThird(key.PrimaryValue());
                        next.SetCount(this.NormalizeDelta((int)(key.PrimaryValue() - key.SecondaryValue())));
                        segment = next;
                    }
                    else
                    {
                        segment.SetFirst(key.SecondaryValue());
                        segment.SetThird(key.PrimaryValue());
                        segment.SetCount(this.NormalizeDelta((int)(key.PrimaryValue() - key.SecondaryValue())));
                    }
                }
                previous = key;
            }
        }
        // The last open segment is closed after the loop.
        if (previous != null)
        {
            segment.SetSecond(previous.SecondaryValue());
            segments.Add(segment);
        }
        return segments.ToArray();
    }

    /// <summary>
    /// Copies every key with a code below 256 into new SortKey objects and sorts them for
    /// WriteFormat0.
    /// </summary>
    private SortKey[] BuildByteMap(List<SortKey> keys)
    {
        List<SortKey> mapping = new List<SortKey>();
        foreach (SortKey key in keys)
        {
            if (key.SecondaryValue() < 256u)
            {
                SortKey entry = new SortKey();
                entry.SetSecondaryValue(key.SecondaryValue());
                entry.SetPrimaryValue(key.PrimaryValue());
                mapping.Add(entry);
            }
        }
        mapping.Sort();
        return mapping.ToArray();
    }

    /// <summary>
    /// Moves a delta into -32767..32767 by adding or subtracting 65536. The result stays equal
    /// modulo 65536, so the 16-bit delta still gives the same glyph when added with wraparound.
    /// Example: 40000 becomes -25536, and -40000 becomes 25536.
    /// </summary>
    private int NormalizeDelta(int delta)
    {
        if (delta <= 32767)
        {
            if (delta >= -32767)
            {
                return delta;
            }
            return delta + 65536;
        }
        return delta - 65536;
    }

    /// <summary>
    /// Writes one 8-byte record: the platform, the encoding, and the subtable offset from the table
    /// start.
    /// </summary>
    private void WriteEncodingRecord(ByteBufferWriter writer, ushort platformId, ushort encodingId, uint offset)
    {
        writer.WriteUInt16(platformId, null);
        writer.WriteUInt16(encodingId, null);
        writer.WriteUInt32(offset, null);
    }

    /// <summary>
    /// Writes format 0, length 262 and language 0, then 256 glyph bytes, with 0 for codes that have
    /// no entry. The count of 256 holds only when the codes in byteMap rise strictly, and glyph ids
    /// above 255 keep only their low byte. Example: entries 65→3 and 67→4 write 65 zeros, 3, one
    /// zero, 4, then 188 zeros.
    /// </summary>
    private void WriteFormat0(ByteBufferWriter writer, SortKey[] byteMap)
    {
        writer.WriteUInt16((ushort)0, null);
        writer.WriteUInt16((ushort)262, null);
        writer.WriteUInt16((ushort)0, null);
        int previousCode = -1;
        if (byteMap.Length != 0)
        {
            Deque<SortKey> queue = new Deque<SortKey>(byteMap);
            SortKey current = queue.RemoveFirst();
            while (current != null)
            {
                // The pre-increment steps past the last written code before the gap is checked.
                while ((previousCode = previousCode + 1) < current.SecondaryValue())
                {
                    // unmapped codes
                    writer.WriteByte((byte)0, null);
                }
                writer.WriteByte((byte)current.PrimaryValue(), null);
                previousCode = (int)current.SecondaryValue();
                // The loop stops once RemoveFirst returns null.
                current = queue.RemoveFirst();
            }
        }
        while ((previousCode = previousCode + 1) < 256)
        {
            // fill the rest of the table
            writer.WriteByte((byte)0, null);
        }
    }

    /// <summary>
    /// Writes a format 4 subtable from the segments plus a closing 65535 segment. Every
    /// idRangeOffset is 0, so each glyph comes from code plus delta alone. That is why
    /// BuildSegments splits wherever glyphs stop being consecutive.
    /// </summary>
    private void WriteFormat4(ByteBufferWriter writer, QuadWord[] segments)
    {
        writer.WriteUInt16((ushort)4, null);
        writer.WriteUInt16((ushort)(24 + segments.Length * 8), null);
        writer.WriteUInt16((ushort)0, null);
        // One more than the built segments, to hold the closing segment.
        int segCount = segments.Length + 1;
        // Binary-search fields: entrySelector = floor(log2 segCount), searchRange = 2 *
        // 2^entrySelector, and rangeShift = 2 * segCount - searchRange. Example: segCount 11 gives
        // 3, 16 and 6.
        double entrySelector = System.Math.Floor(System.Math.Log(segCount) / System.Math.Log(2));
        double searchRange = 2 * System.Math.Pow(2, entrySelector);
        writer.WriteUInt16((ushort)(segCount * 2), null);
        writer.WriteUInt16((ushort)searchRange, null);
        writer.WriteUInt16((ushort)entrySelector, null);
        writer.WriteUInt16((ushort)(2 * segCount - searchRange), null);
        foreach (QuadWord segment in segments) { writer.WriteUInt16((ushort)segment.GetSecond(), null); }
        // The closing segment has end and start 65535 and delta 1, so (65535 + 1) modulo 65536
        // maps it to glyph 0.
        writer.WriteUInt16((ushort)65535, null);
        // Reserved pad between the end codes and the start codes.
        writer.WriteUInt16((ushort)0, null);
        foreach (QuadWord segment in segments) { writer.WriteUInt16((ushort)segment.GetFirst(), null); }
        writer.WriteUInt16((ushort)65535, null);
        foreach (QuadWord segment in segments) { writer.WriteUInt16((ushort)segment.GetCount(), null); }
        writer.WriteUInt16((ushort)1, null);
        // A range offset of 0 for every segment, and one more for the closing segment.
        for (int j = 0, jL = segments.Length; j < jL; j++) { writer.WriteUInt16((ushort)0, null); }
        writer.WriteUInt16((ushort)0, null);
    }

    /// <summary>
    /// Writes format 12 with reserved 0, length 16 plus 12 per group, language 0 and the group
    /// count, then each group's start code, end code and start glyph.
    /// </summary>
    private void WriteFormat12(ByteBufferWriter writer, QuadWord[] groups)
    {
        writer.WriteUInt16((ushort)12, null);
        writer.WriteUInt16((ushort)0, null);
        writer.WriteUInt32((uint)(16 + groups.Length * 12), null);
        writer.WriteUInt32(0u, null);
        writer.WriteUInt32((uint)groups.Length, null);
        foreach (QuadWord group in groups)
        {
            writer.WriteUInt32(group.GetFirst(), null);
            writer.WriteUInt32(group.GetSecond(), null);
            writer.WriteUInt32(group.GetThird(), null);
        }
    }
}
