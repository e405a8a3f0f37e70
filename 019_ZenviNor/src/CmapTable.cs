/*
 * Reads and writes a font's character-to-glyph table in the TrueType/OpenType cmap layout.
 * BuildValues walks the encoding records starting at the offset held in Tag, parses each subtable
 * by its format number through ReadSubtable, and BuildMap merges the parsed subtables into one
 * dictionary keyed by the decimal code point string. Encoding is a two-step sequence:
 * GetDataLength must run first, because it derives the format 4, format 0 and optional format 12
 * data and sizes and stores them under the model's "DgnFontTypeTrueType" table. WriteValues then
 * reads those entries back and emits the header, encoding records and subtables, writing exactly
 * the byte count GetDataLength returned.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Translator for DgnFontTypeTrueType
/// </summary>
internal sealed class CmapTable : TiffTagEntry
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="storedData">Data already stored</param>
    public CmapTable(Dictionary<string, object> storedData) : base("DgnFontTypeTrueType")
    {
        // The caller's dictionary is kept as Values, so GetDataLength adds its code map into that
        // same dictionary.
        this.Values = storedData;
    }

    /// <summary>
    /// Decodes this Dgn font type
    /// </summary>
    /// <param name="reader">Reader for the associated font file</param>
    /// <param name="fontData">Data for the associated font</param>
    /// <returns>Data extracted out of the stream</returns>
    public override Dictionary<string, object> BuildValues(ByteBufferReader2 reader, FontModel fontData)
    {
        // Tag is used as the absolute start of the table, and every subtable offset is added to
        // it.
        var fontDataStart = this.Tag;
        reader.SetPosition(this.Tag);
        var transTables = new List<FileHeader13>();
        // The table version is read only to step past it.
        reader.ReadUInt16(null);
        var noOfTables = reader.ReadUInt16(null);
        // Encoding records follow directly, eight bytes each: a 16-bit id, a 16-bit type and a
        // 32-bit subtable offset.
        var compOffset = reader.GetPosition();
        for (var i = 0; i < noOfTables; ++i)
        {
            var id = reader.ReadUInt16(compOffset);
            var type = reader.ReadUInt16(compOffset + 2);
            var length = reader.ReadUInt32(compOffset + 4);
            var transTable = new FileHeader13(id, type, length);
            // Each subtable is parsed as soon as its record is read, so the parsed fields travel
            // with the record into BuildMap.
            this.ReadSubtable(reader, fontData, transTable, fontDataStart);
            transTables.Add(transTable);
            compOffset += 8;
        }

        // The returned dictionary holds only the merged code-to-glyph map, not the individual
        // subtables.
        return this.BuildMap(transTables, fontData);
    }

    /// <summary>
    /// Encodes the data provided as a sequence of bytes
    /// </summary>
    /// <param name="writer">Writer that ultimately outputs the bytes</param>
    /// <param name="dataToEncode">Data containing the required information</param>
    public override void WriteValues(ByteBufferWriter writer, FontModel dataToEncode)
    {
        // Every value read from this table here must already have been stored by GetDataLength, or
        // the lookup or cast fails.
        var hasVariableGlyph = (bool)dataToEncode.GetTables()["DgnFontTypeTrueType"]["HasVariableGlyph"];
        writer.WriteUInt16(0, null);
        // The record count is 4 when a format 12 subtable is written and 3 otherwise, matching the
        // records written below.
        writer.WriteUInt16(hasVariableGlyph ? (ushort)4 : (ushort)3, null);

        // Four header bytes plus eight per record: 28 with three records, 36 with four, which is
        // where the first subtable begins.
        var headerSize = (uint)(4 + (hasVariableGlyph ? 32 : 24));
        var glypOutlineTableSize = (uint)dataToEncode.GetTables()["DgnFontTypeTrueType"]["GlyphOutlineTableSize"];
        var glyphKeyTableSize = (uint)dataToEncode.GetTables()["DgnFontTypeTrueType"]["GlyphKeyTableSize"];
        // Records (0,3) and (3,1) both point at the format 4 subtable written first, so it is
        // stored once and shared.
        this.WriteEncodingRecord(writer, 0, 3, headerSize);
        // Format 0 follows format 4; for example, with two segments format 4 is 24+2*8=40 bytes,
        // so a 28-byte header puts format 0 at 68.
        this.WriteEncodingRecord(writer, 1, 0, headerSize + glypOutlineTableSize);
        this.WriteEncodingRecord(writer, 3, 1, headerSize);
        if (hasVariableGlyph)
        {
            // Format 12 comes after the 262-byte format 0, for example 36+40+262=338 with a
            // 36-byte header and two segments.
            this.WriteEncodingRecord(writer, 3, 10, headerSize + glypOutlineTableSize + glyphKeyTableSize);
        }

        // The subtables are written in the same order as the offsets computed above; changing this
        // order breaks those offsets.
        this.WriteFormat4(writer, (ColorSample[])dataToEncode.GetTables()["DgnFontTypeTrueType"]["Data0Table"]);
        this.WriteFormat0(writer, (SortKey[])dataToEncode.GetTables()["DgnFontTypeTrueType"]["Data1Table"]);
        if (hasVariableGlyph)
        {
            this.WriteFormat12(writer, (ColorSample[])dataToEncode.GetTables()["DgnFontTypeTrueType"]["Data2Table"]);
        }
    }

    /// <summary>
    /// Obtains the predicted number of bytes for this portion of the encoding.
    /// </summary>
    /// <param name="dataToEncode">Data containing the required information</param>
    /// <returns>predicted number of bytes</returns>
    public override uint GetDataLength(FontModel dataToEncode)
    {
        // Each glyph contributes one pair per code it maps, with the glyph index as primary and
        // the code as secondary.
        var compList = new List<SortKey>();
        for (int i = 0; i < dataToEncode.GetGlyphs().Length; i++)
        {
            var unicodes = dataToEncode.GetGlyphs()[i].GetUnicodes();
            if (unicodes.Count > 0)
            {
                for (var j = 0; j < unicodes.Count; j++)
                {
                    var unicode = unicodes[j];
                    var item = new SortKey();
                    // Code 65535 is always paired with glyph 0 rather than its own glyph index.
                    item.SetPrimary((uint)(unicode != 65535 ? i : 0));
                    item.SetSecondary((uint)unicode);
                    compList.Add(item);
                }
            }
        }

        // Segment and byte-map building below expect consecutive entries in code order, which this
        // sort is relied on to give.
        compList.Sort();
        // Add throws if the key is already present, so this method is called once per instance.
        this.Values.Add("DgnFontTypeTrueType_CompMap", compList.ToArray());
        // The 65535 limit keeps only codes up to 0xFFFF for format 4.
        ColorSample[] comp0 = this.BuildSegments(compList, 65535);
        // 16 bytes of fixed fields plus 8 per segment, which also covers the 0xFFFF terminator
        // segment that WriteFormat4 appends.
        var glypOutlineTableSize = (uint)(24 + comp0.Length * 8);
        dataToEncode.GetTables()["DgnFontTypeTrueType"]["Data0Table"] = comp0;
        dataToEncode.GetTables()["DgnFontTypeTrueType"]["GlyphOutlineTableSize"] = glypOutlineTableSize;

        SortKey[] comp2 = this.BuildByteMap(compList);
        // Format 0 is always 6 header bytes plus a 256-byte glyph array.
        uint glyphKeyTableSize = 262;
        dataToEncode.GetTables()["DgnFontTypeTrueType"]["Data1Table"] = comp2;
        dataToEncode.GetTables()["DgnFontTypeTrueType"]["GlyphKeyTableSize"] = glyphKeyTableSize;

        var hasVariableGlyph = false;
        foreach (var item in compList)
        {
            // Any code above 0xFFFF cannot be expressed in format 4, so a format 12 subtable is
            // added.
            if (item.GetSecondary() > 65535)
            {
                hasVariableGlyph = true;
                break;
            }
        }

        uint glypMappingTableSize = 0;
        // WriteValues relies on this flag to decide the record count and whether format 12 is
        // written.
        dataToEncode.GetTables()["DgnFontTypeTrueType"]["HasVariableGlyph"] = hasVariableGlyph;
        if (hasVariableGlyph)
        {
            ColorSample[] comp4 = this.BuildSegments(compList, 0);
            glypMappingTableSize = (uint)(16 + comp4.Length * 12);
            dataToEncode.GetTables()["DgnFontTypeTrueType"]["Data2Table"] = comp4;
            dataToEncode.GetTables()["DgnFontTypeTrueType"]["GlyphMappingTableSize"] = glypMappingTableSize;
        }

        // The sum matches what WriteValues emits: header and records, then the format 0, format 4
        // and optional format 12 sizes.
        return (uint)(4 + (hasVariableGlyph ? 32 : 24) + glyphKeyTableSize + glypOutlineTableSize + glypMappingTableSize);
    }

    /// <summary>
    /// Fills the record's fields according to the subtable format found at the record's offset;
    /// unknown formats leave only the format set.
    /// </summary>
    private void ReadSubtable(ByteBufferReader2 reader, FontModel fontData, FileHeader13 table, uint fontDataStart)
    {
        // The record's stored offset is relative to the start of the whole table.
        var navigation = fontDataStart + table.GetSize();
        table.SetFlags(reader.ReadUInt16(navigation));
        switch (table.GetFlags())
        {
            case 0:
                // Format 0 stores length and language, then one glyph byte per code for the
                // remaining length minus 6 header bytes.
                table.SetOffset(reader.ReadUInt16(null));
                table.SetChecksum(reader.ReadUInt16(null));
                var gident = new List<uint>();
                for (var j = 0; j < ((int)table.GetOffset()) - 6; j++)
                {
                    gident.Add((uint)reader.ReadByte(null));
                }

                table.SetSectionOffsets(gident.ToArray());
                break;

            case 2:
                table.SetOffset(reader.ReadUInt16(null));
                table.SetChecksum(reader.ReadUInt16(null));
                var offsetMap = new ushort[256];
                ushort firstPairCount = 0;
                short firstIndexChar = -1;
                for (short i = 0; i < 256; ++i)
                {
                    // Each high-byte key is divided by 8 to turn a byte offset into a subheader
                    // index; the largest index gives the subheader count minus one.
                    offsetMap[i] = (ushort)(reader.ReadUInt16(null) / 8);
                    if (offsetMap[i] > firstPairCount)
                    {
                        firstPairCount = offsetMap[i];
                        firstIndexChar = i;
                    }
                }

                // With the largest key index k there are k+1 subheaders of 8 bytes each.
                var sequences = new RecordHeader12[firstPairCount + 1];
                for (var j = 0; j <= firstPairCount; j++)
                {
                    var high = reader.ReadUInt16(null);
                    var low = reader.ReadUInt16(null);
                    var offsetVal = reader.ReadUInt16(null);
                    // Converts the range offset, which counts from its own field, into an index
                    // into the glyph array: for k=2, j=0 and a value of 18, (18-16-2)/2 gives 0.
                    var offsetOffset = (reader.ReadUInt16(null) - ((firstPairCount - j) * 8) - 2) / 2;
                    sequences[j] = new RecordHeader12(high, low, offsetVal, offsetOffset);
                }

                // Everything from here to the subtable's end, given by its length, is read as the
                // shared glyph array.
                var currPos = navigation + table.GetOffset();
                var offsetLen = (int)((currPos - reader.GetPosition()) / 2);
                var offsetList = new ushort[offsetLen];
                for (var j = 0; j < offsetLen; j++)
                {
                    offsetList[j] = reader.ReadUInt16(null);
                }

                table.SetCodes(offsetMap);
                table.SetBias(firstIndexChar);
                table.SetSegments(sequences);
                table.SetCounts(offsetList);
                break;

            case 4:
                // Format 4 header: length, language, segment count times two, then three search
                // fields.
                table.SetOffset(reader.ReadUInt16(null));
                table.SetChecksum(reader.ReadUInt16(null));
                table.SetWidth(reader.ReadUInt16(null));
                table.SetHeight(reader.ReadUInt16(null));
                table.SetDepth(reader.ReadUInt16(null));
                table.SetStride(reader.ReadUInt16(null));
                // The stored value is segment count times two, so halving gives the number of
                // entries in each array.
                var len2 = table.GetWidth() / 2;
                var endCodeTable = new ushort[len2];
                for (var j = 0; j < len2; j++)
                {
                    endCodeTable[j] = reader.ReadUInt16(null);
                }

                table.SetTags(endCodeTable);
                // This is the padding word between the end and start code arrays.
                table.SetFormat(reader.ReadUInt16(null));
                var startCodeTable = new ushort[len2];
                for (var j = 0; j < len2; j++)
                {
                    startCodeTable[j] = reader.ReadUInt16(null);
                }

                table.SetIndices(startCodeTable);
                var idLengthTable = new ushort[len2];
                for (var j = 0; j < len2; j++)
                {
                    idLengthTable[j] = reader.ReadUInt16(null);
                }

                table.SetLengths(idLengthTable);
                // The position of the range offset array is saved so BuildMap can turn range
                // offsets into glyph array indices.
                table.SetReserved(reader.GetPosition());
                var idRangeOffset = new ushort[len2];
                for (var j = 0; j < len2; j++)
                {
                    idRangeOffset[j] = reader.ReadUInt16(null);
                }

                table.SetWeights(idRangeOffset);
                // The glyph array fills whatever remains of the subtable's length after the fixed
                // arrays.
                var idLength = (table.GetOffset() - (reader.GetPosition() - navigation)) / 2;
                table.SetExtent(reader.GetPosition());
                var gid4 = new List<uint>();
                for (var j = 0; j < idLength; j++)
                {
                    gid4.Add(reader.ReadUInt16(null));
                }

                table.SetSectionOffsets(gid4.ToArray());
                break;

            case 6:
                table.SetOffset(reader.ReadUInt16(null));
                table.SetChecksum(reader.ReadUInt16(null));
                // Format 6 stores a first code and an entry count, followed by one glyph per
                // entry.
                table.SetKind(reader.ReadUInt16(null));
                table.SetMode(reader.ReadUInt16(null));
                table.SetExtent(reader.GetPosition());
                var count = table.GetMode();
                var gid6 = new uint[count];
                for (var j = 0; j < count; j++)
                {
                    gid6[j] = reader.ReadUInt16(null);
                }

                table.SetSectionOffsets(gid6);
                break;

            case 12:
                // Format 12 header: a reserved word, a 32-bit length, a 32-bit language and a
                // group count.
                table.SetLevel(reader.ReadUInt16(null));
                table.SetOffset(reader.ReadUInt32(null));
                table.SetChecksum(reader.ReadUInt32(null));
                table.SetTimestamp(reader.ReadUInt32(null));
                var cmapn = table.GetTimestamp();
                var gid12 = new List<ColorSample>();
                for (var j = 0; j < cmapn; ++j)
                {
                    var cmin = reader.ReadUInt32(null);
                    var cmax = reader.ReadUInt32(null);
                    var starti = reader.ReadUInt32(null);

                    // Each group keeps its start and end code, with the starting glyph held as
                    // Blue.
                    var sgm = new ColorSample(cmin, cmax);
                    sgm.SetBlue(starti);
                    gid12.Add(sgm);
                }

                table.SetEntries(gid12.ToArray());
                break;

            case 14:
                // Format 14 starts with its length and the number of selector records.
                table.SetOffset(reader.ReadUInt32(null));
                var cmapCount = reader.ReadUInt32(null);
                var builder = new List<ColorSample>();
                for (uint i = 0; i < cmapCount; ++i)
                {
                    var varSelector = reader.ReadUInt24(null);
                    var defaultUVSOffset = reader.ReadUInt32(null);
                    var nonDefaultUVSOffset = reader.ReadUInt32(null);
                    var recordEnd = reader.GetPosition();

                    // Offsets in format 14 are relative to the subtable start, so zero means the
                    // list is absent.
                    if (defaultUVSOffset != 0)
                    {
                        // Default entries are ranges stored as a start code plus an extra count,
                        // kept as start and start plus count.
                        var backwardsOffset = reader.ReadUInt32(navigation + defaultUVSOffset);
                        for (uint j = 0; j < backwardsOffset; ++j)
                        {
                            var start = reader.ReadUInt24(null);
                            var add = reader.ReadByte(null);
                            var seg = new ColorSample(start, start + add);
                            seg.SetAlpha(varSelector);
                            builder.Add(seg);
                        }
                    }

                    // Non-default entries pair one code with one glyph id.
                    if (nonDefaultUVSOffset != 0)
                    {
                        var backwardsOffset = reader.ReadUInt32(navigation + nonDefaultUVSOffset);
                        for (uint j = 0; j < backwardsOffset; ++j)
                        {
                            var uni = reader.ReadUInt24(null);
                            var gname = (uint)reader.ReadUInt16(null);
                            var seg = new ColorSample(uni, gname);
                            seg.SetAlpha(varSelector);
                            builder.Add(seg);
                        }
                    }

                    // The lists lie elsewhere in the subtable, so the position is restored to read
                    // the next selector record.
                    reader.SetPosition(recordEnd);
                }

                table.SetEntries(builder.ToArray());
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Merges the parsed subtables into one dictionary mapping decimal code strings to glyph ids,
    /// applying them in a fixed order so later ones overwrite earlier keys.
    /// </summary>
    private Dictionary<string, object> BuildMap(List<FileHeader13> transTables, FontModel fontData)
    {
        var fontCMAP = new Dictionary<string, object>();
        FileHeader13 shortCMAP0 = null, shortCMAP2 = null, shortCMAP4 = null, shortCMAP12 = null, shortCMAP14 = null;
        // If several records match the same case, the last one in record order wins.
        foreach (var table in transTables)
        {
            if (table.GetFlags() == 0)
            {
                shortCMAP0 = table;
            }
            else if (table.GetFlags() == 2 && table.GetMajor() == 3 && table.GetMinor() == 3)
            {
                shortCMAP2 = table;
            }
            else if (table.GetFlags() == 4 && table.GetMajor() == 3 && table.GetMinor() == 1)
            {
                shortCMAP4 = table;
            }
            else if (table.GetFlags() == 12 && table.GetMajor() == 3 && table.GetMinor() == 10)
            {
                shortCMAP12 = table;
            }
            else if (table.GetFlags() == 14 && table.GetMajor() == 0 && table.GetMinor() == 5)
            {
                shortCMAP14 = table;
            }
        }

        // Format 0 is accepted for any record id and type, and its byte position becomes the code.
        if (shortCMAP0 != null)
        {
            var len = shortCMAP0.GetSectionOffsets().Length;
            for (int i = 0; i < len; ++i)
            {
                fontCMAP[i.ToString()] = shortCMAP0.GetSectionOffsets()[i];
            }
        }

        // Each format 14 entry writes its Green value under its Red code.
        if (shortCMAP14 != null)
        {
            var len = shortCMAP14.GetEntries().Length;
            for (int i = 0; i < len; ++i)
            {
                var seg = shortCMAP14.GetEntries()[i];
                var uni = seg.GetRed();
                fontCMAP[uni.ToString()] = seg.GetGreen();
            }
        }

        // Format 12 is preferred over 4, which is preferred over 2; only one of these three is
        // applied.
        if (shortCMAP12 != null)
        {
            uint n = shortCMAP12.GetTimestamp();
            for (uint i = 0; i < n; ++i)
            {
                var seg = shortCMAP12.GetEntries()[i];
                var uni = seg.GetRed();
                var last = seg.GetGreen();
                var gname = seg.GetBlue();
                // Expands each group; a group 0x41 to 0x43 starting at glyph 10 maps 65, 66 and 67
                // to 10, 11 and 12, stopping at 0x10FFFF.
                while (uni <= last && uni <= 0x10FFFF)
                {
                    fontCMAP[uni++ + string.Empty] = gname++;
                }
            }
        }
        else if (shortCMAP4 != null)
        {
            // Number of segments, since the stored field is twice the count.
            var len = shortCMAP4.GetWidth() / 2;
            // Number of 16-bit words between the range offset array and the glyph array, which is
            // the segment count.
            var subOffset = (shortCMAP4.GetExtent() - shortCMAP4.GetReserved()) / 2;
            for (int i = 0; i < len; ++i)
            {
                for (uint j = shortCMAP4.GetIndices()[i]; j <= shortCMAP4.GetTags()[i]; ++j)
                {
                    // A zero range offset means the glyph is the code plus the delta, modulo
                    // 65536: code 65 with stored delta 65474 gives glyph 3.
                    if (shortCMAP4.GetWeights()[i] == 0)
                    {
                        fontCMAP[j + string.Empty] = (j + shortCMAP4.GetLengths()[i]) & 65535;
                    }
                    else
                    {
                        // The range offset counts from entry i in the range offset array;
                        // subtracting subOffset turns that position into an index into the glyph
                        // array.
                        var ptr = i + (shortCMAP4.GetWeights()[i] / 2) + (j - shortCMAP4.GetIndices()[i]) - subOffset;
                        var sectionOffsets = shortCMAP4.GetSectionOffsets();
                        // Indices outside the glyph array map the code to glyph 0.
                        if (ptr < 0 || ptr >= sectionOffsets.Length)
                        {
                            fontCMAP[j + string.Empty] = 0;
                            continue;
                        }

                        var sgid = sectionOffsets[ptr];
                        if (sgid != 0)
                        {
                            fontCMAP[j + string.Empty] = (sgid + shortCMAP4.GetLengths()[i]) & 65535;
                        }
                        else
                        {
                            fontCMAP[j + string.Empty] = 0;
                        }
                    }
                }
            }

            // The 0xFFFF terminator segment produces a key for 65535, which is removed.
            if (fontCMAP.ContainsKey("65535"))
            {
                fontCMAP.Remove("65535");
            }
        }
        else if (shortCMAP2 != null)
        {
            // Format 2 arrays: per-byte subheader indices, the subheaders, and the shared glyph
            // array.
            var vals0 = shortCMAP2.GetCodes();
            var vals2 = shortCMAP2.GetSegments();
            var vals4 = shortCMAP2.GetCounts();
            var gidMax = (uint)fontData["FontType"]["GlyphCount"];
            int gname;
            for (int i = 0; i < 256; ++i)
            {
                if (vals0[i] == 0)
                {
                    // Bytes with subheader index 0 are single-byte codes resolved through
                    // subheader 0, and only bytes below the stored byte index are looked up.
                    if (i >= shortCMAP2.GetBias())
                    {
                        gname = 0;
                    }
                    else if (i < vals2[0].GetFirstField() || i >= vals2[0].GetFirstField() + vals2[0].GetSecondField())
                    {
                        gname = 0;
                    }
                    else if ((vals2[0].GetCount() + (i - vals2[0].GetFirstField())) >= vals4.Length)
                    {
                        gname = 0;
                    }
                    else
                    {
                        // A nonzero glyph from the array gets the subheader delta added, modulo
                        // 65536.
                        var gval = vals4[vals2[0].GetCount() + (i - vals2[0].GetFirstField())];
                        gname = gval;
                        if (gname != 0)
                        {
                            gname = (int)((gname + vals2[0].GetThirdField()) % 65536);
                        }
                    }

                    // Glyph 0 and ids not below the model's glyph count are left out of the map.
                    if (gname != 0 && gname < gidMax)
                    {
                        fontCMAP[i + string.Empty] = gname;
                    }
                }
                else
                {
                    // Other bytes are high bytes of two-byte codes, and each subheader entry gives
                    // one low byte.
                    var index = vals0[i];
                    for (var j = 0; j < vals2[index].GetSecondField(); ++j)
                    {
                        if ((vals2[index].GetCount() + j) >= vals4.Length)
                        {
                            gname = 0;
                        }
                        else
                        {
                            var gval = vals4[vals2[index].GetCount() + j];
                            gname = gval;
                            if (gname != 0)
                            {
                                var locGname = vals2[index].GetThirdField();
                                gname = (int)((gname + locGname) % 65536);
                            }
                        }

                        if (gname != 0 && gname < gidMax)
                        {
                            // The code is the high byte shifted left by 8 with the low byte: high
                            // 0x81 and low 0x40 give 33088.
                            var val = ((i << 8) | (j + vals2[index].GetFirstField())) % 65535;
                            fontCMAP[val + string.Empty] = gname;
                        }
                    }
                }
            }
        }

        return fontCMAP;
    }

    /// <summary>
    /// Groups pairs into runs where code and glyph both rise by one, producing start code, end
    /// code, start glyph and a 16-bit delta per run; a limit of 0 keeps all codes, any other value
    /// keeps codes up to it.
    /// </summary>
    private ColorSample[] BuildSegments(List<SortKey> list, int mappingMethod)
    {
        SortKey lastGP = null;
        ColorSample start;
        List<ColorSample> glypMapping = new List<ColorSample>();
        start = new ColorSample();
        foreach (SortKey gp in list)
        {
            if (mappingMethod == 0 || gp.GetSecondary() <= mappingMethod)
            {
                // Pairs (65,3),(66,4),(68,5) become runs 65 to 66 from glyph 3 and 68 to 68 from
                // glyph 5, since 68 does not follow 66.
                if (lastGP == null || gp.GetSecondary() != lastGP.GetSecondary() + 1 || gp.GetPrimary() != lastGP.GetPrimary() + 1)
                {
                    if (lastGP != null)
                    {
                        start.SetGreen(lastGP.GetSecondary());
                        glypMapping.Add(start);

                        var next = new ColorSample();
                        next.SetRed(gp.GetSecondary());
                        next.SetBlue(gp.GetPrimary());
                        // The delta is glyph minus code, folded into the signed 16-bit range so
                        // that code plus delta modulo 65536 gives the glyph: 3-65 gives -62.
                        next.SetIndex(this.WrapDelta((int)(gp.GetPrimary() - gp.GetSecondary())));
                        start = next;
                    }
                    else
                    {
                        start.SetRed(gp.GetSecondary());
                        start.SetBlue(gp.GetPrimary());
                        start.SetIndex(this.WrapDelta((int)(gp.GetPrimary() - gp.GetSecondary())));
                    }
                }

                lastGP = gp;
            }
        }

        // Empty input yields an empty array, since the last open run is added only when at least
        // one pair was kept.
        if (lastGP != null)
        {
            start.SetGreen(lastGP.GetSecondary());
            glypMapping.Add(start);
        }

        return glypMapping.ToArray();
    }

    /// <summary>
    /// Keeps the pairs with codes below 256, copies them and sorts them, giving the entries of the
    /// 256-byte format 0 array.
    /// </summary>
    private SortKey[] BuildByteMap(List<SortKey> comp)
    {
        List<SortKey> mapping = new List<SortKey>();
        foreach (SortKey map in comp)
        {
            if (map.GetSecondary() >= 256)
            {
                continue;
            }

            SortKey val = new SortKey();
            val.SetSecondary(map.GetSecondary());
            val.SetPrimary(map.GetPrimary());
            mapping.Add(val);
        }

        mapping.Sort();
        return mapping.ToArray();
    }

    /// <summary>
    /// Folds a difference into the signed 16-bit range: 40000 becomes -25536 and -40000 becomes
    /// 25536, while values in between are returned unchanged.
    /// </summary>
    private int WrapDelta(int diff)
    {
        var val = diff;
        if (val > 32767)
        {
            return val - 65536;
        }
        else
        {
            val = diff;
            if (val < -32767)
            {
                return diff + 65536;
            }
        }

        return diff;
    }

    /// <summary>
    /// Writes one 8-byte encoding record: id, type and the subtable offset from the start of the
    /// table.
    /// </summary>
    private void WriteEncodingRecord(ByteBufferWriter writer, ushort id, ushort category, uint headerSize)
    {
        writer.WriteUInt16(id, null);
        writer.WriteUInt16(category, null);
        writer.WriteUInt32(headerSize, null);
    }

    /// <summary>
    /// Writes a format 4 subtable with one entry per segment plus a final 0xFFFF segment, using
    /// deltas only and no range offsets.
    /// </summary>
    private void WriteFormat4(ByteBufferWriter writer, ColorSample[] compNew)
    {
        writer.WriteUInt16(4, null);
        writer.WriteUInt16((ushort)(24 + (compNew.Length * 8)), null);
        writer.WriteUInt16(0, null);
        int num = compNew.Length + 1;
        // The search fields use the segment count including the terminator: 3 segments give 4, so
        // n=2, searchRange 8 and rangeShift 8-8=0.
        int n = (int)Math.Floor(Math.Log(num) / Math.Log(2));
        double vs = 2 * Math.Pow(2, n);
        writer.WriteUInt16((ushort)(num * 2), null);
        writer.WriteUInt16((ushort)(vs), null);
        writer.WriteUInt16((ushort)n, null);
        writer.WriteUInt16((ushort)((2 * num) - vs), null);
        foreach (var com in compNew)
        {
            writer.WriteUInt16((ushort)com.GetGreen(), null);
        }

        // The end code of the terminator segment, followed by the padding word.
        writer.WriteUInt16((ushort)65535, null);
        writer.WriteUInt16(0, null);
        foreach (var com in compNew)
        {
            writer.WriteUInt16((ushort)com.GetRed(), null);
        }

        // The start code of the terminator segment.
        writer.WriteUInt16((ushort)65535, null);

        foreach (var com in compNew)
        {
            writer.WriteUInt16((ushort)com.GetIndex(), null);
        }

        // A delta of 1 for the terminator segment.
        writer.WriteUInt16(1, null);

        // Every range offset is 0, so the reader resolves every code through its delta.
        for (int i = 0; i < compNew.Length; i++)
        {
            writer.WriteUInt16((ushort)0, null);
        }

        writer.WriteUInt16(0, null);
    }

    /// <summary>
    /// Writes a format 0 subtable of 256 glyph bytes, filling unmapped codes with 0; the entries
    /// must be in rising code order so each byte lands at its code.
    /// </summary>
    private void WriteFormat0(ByteBufferWriter writer, SortKey[] comp2)
    {
        writer.WriteUInt16((ushort)0, null);
        writer.WriteUInt16((ushort)262, null);
        writer.WriteUInt16((ushort)0, null);
        // Tracks the last code written, so gaps before the next entry are filled with zero bytes.
        int last = -1;
        if (comp2.Length != 0)
        {
            var queue = new Deque<SortKey>(comp2);
            var item = queue.PopFront();
            while (item != null)
            {
                // The loop ends once PopFront yields null.
                while (++last < item.GetSecondary())
                {
                    writer.WriteByte(0, null);
                }

                // Only the low byte of the glyph index fits in a format 0 entry.
                writer.WriteByte((byte)item.GetPrimary(), null);
                last = (int)item.GetSecondary();
                item = queue.PopFront();
            }
        }

        // Pads the array with zeros up to code 255, so exactly 256 bytes are always written.
        while (++last < 256)
        {
            writer.WriteByte(0, null);
        }
    }

    /// <summary>
    /// Writes format 12 with a reserved word, length, language 0, group count, then start code, end
    /// code and start glyph for each group.
    /// </summary>
    private void WriteFormat12(ByteBufferWriter writer, ColorSample[] comp0)
    {
        writer.WriteUInt16((ushort)12, null);
        writer.WriteUInt16(0, null);
        writer.WriteUInt32((uint)(16 + (comp0.Length * 12)), null);
        writer.WriteUInt32(0, null);
        writer.WriteUInt32((uint)comp0.Length, null);
        foreach (var com in comp0)
        {
            writer.WriteUInt32((uint)com.GetRed(), null);
            writer.WriteUInt32((uint)com.GetGreen(), null);
            writer.WriteUInt32((uint)com.GetBlue(), null);
        }
    }
}
