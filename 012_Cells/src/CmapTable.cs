/*
 * Reads and writes a font cmap table. The constructor scans the encoding records, parses platform
 * 3 subtables of format 4 (required) and format 12 (optional), and stores their arrays in fields.
 * GetCharMap expands those arrays into per-character entries with glyph metrics. SetSegments
 * replaces the same fields from a code-to-glyph map, and WriteTo serializes whatever the fields
 * hold at that moment, so it reflects the constructor or the last SetSegments call.
 */
using System;

internal sealed class CmapTable : BinaryWriterBase
{
    private int platformId;

    private int encodingId;

    private int language;

    private int segCountX2;

    private int searchRange;

    private int entrySelector;

    private int rangeShift;

    private int[] endCodes;

    private int[] startCodes;

    private int[] idDeltas;

    private int[] idRangeOffsets;

    private int[] glyphIds;

    private bool hasFormat12;

    private int format12PlatformId;

    private int format12EncodingId;

    private int format12Language;

    private int groupCount;

    private int[] groupStartChars;

    private int[] groupEndChars;

    private int[] groupStartGlyphs;

    /// <summary>
    /// The reader must be positioned at the start of the cmap table. The constructor throws if the
    /// version word is not 0 or if no platform 3 format 4 subtable is found. If several match, the
    /// last one read wins.
    /// </summary>
    internal CmapTable(BigEndianReader a)
    {
        // Subtable offsets in the encoding records are relative to the table start, so that
        // position is captured before anything is read.
        int tableStart = (int)a.GetStream().Position;
        if (a.ReadUInt16() != 0)
        {
            throw new InvalidOperationException(StringPool.Lookup(-187828670));
        }
        int tableCount = a.ReadUInt16();
        bool foundFormat4 = false;
        for (int i = 0; i < tableCount; i++)
        {
            int platform = a.ReadUInt16();
            int encoding = a.ReadUInt16();
            int offset = a.ReadInt32();
            // Only platform 3 records with encoding 0, 1 or 10 are followed; any other record is
            // skipped without moving the stream.
            if (platform != 3)
            {
                continue;
            }
            switch (encoding)
            {
                default:
                    if (encoding != 0)
                    {
                        continue;
                    }
                    break;
                case 1:
                case 10:
                    break;
            }
            // The subtable is read out of line, so the position after this 8-byte record is kept
            // to resume with the next record.
            int returnPosition = (int)a.GetStream().Position;
            int subtableStart = tableStart + offset;
            a.GetStream().Position = subtableStart;
            switch (a.ReadUInt16())
            {
                case 4:
                    platformId = platform;
                    encodingId = encoding;
                    // The format word was already consumed by the switch, so the stream is rewound
                    // and ReadFormat4 reads and checks it again.
                    a.GetStream().Position = subtableStart;
                    ReadFormat4(a);
                    a.GetStream().Position = returnPosition;
                    foundFormat4 = true;
                    break;
                case 12:
                    format12PlatformId = platform;
                    format12EncodingId = encoding;
                    a.GetStream().Position = subtableStart;
                    // A format 12 subtable that fails to parse is dropped instead of failing the
                    // whole table, and finally restores the record position either way.
                    try
                    {
                        ReadFormat12(a);
                    }
                    catch
                    {
                        hasFormat12 = false;
                    }
                    finally
                    {
                        a.GetStream().Position = returnPosition;
                    }
                    break;
                default:
                    a.GetStream().Position = returnPosition;
                    break;
            }
        }
        if (!foundFormat4)
        {
            throw new InvalidOperationException(StringPool.Lookup(-187828695));
        }
    }

    /// <summary>
    /// Reads the 14-byte header, then four arrays of segCount entries, with the reserved pad word
    /// after endCodes skipped. idDeltas are read signed and the other arrays unsigned.
    /// </summary>
    private void ReadFormat4(BigEndianReader a)
    {
        int subtableStart = (int)a.GetStream().Position;
        if (a.ReadUInt16() != 4)
        {
            throw new InvalidOperationException(StringPool.Lookup(-187828720));
        }
        ushort length = a.ReadUInt16();
        language = a.ReadUInt16();
        segCountX2 = a.ReadUInt16();
        searchRange = a.ReadUInt16();
        entrySelector = a.ReadUInt16();
        rangeShift = a.ReadUInt16();
        int segCount = segCountX2 / 2;
        endCodes = ReadUInt16Array(a, segCount);
        a.ReadUInt16();
        startCodes = ReadUInt16Array(a, segCount);
        idDeltas = ReadInt16Array(a, segCount);
        idRangeOffsets = ReadUInt16Array(a, segCount);
        int subtableEnd = subtableStart + length;
        // Whatever lies between the four arrays and the declared end is taken as the glyph id
        // array. For example, with length 40 and segCount 2, the arrays end at byte 32, so 8 bytes
        // remain, which gives 4 glyph ids.
        int glyphCount = (subtableEnd - (int)a.GetStream().Position) / 2;
        // When the stream holds at least 4 more bytes past the declared end, two extra 16-bit
        // entries are read into glyphIds as well.
        if (subtableEnd + 4 <= a.GetStream().Length)
        {
            glyphCount += 2;
        }
        glyphIds = ReadUInt16Array(a, glyphCount);
    }

    private void ReadFormat12(BigEndianReader a)
    {
        if (a.ReadUInt16() != 12)
        {
            throw new InvalidOperationException(StringPool.Lookup(-187828720));
        }
        // Skips the reserved word and the 32-bit subtable length. The group count is checked
        // against the stream instead.
        a.ReadUInt16();
        a.ReadInt32();
        format12Language = a.ReadInt32();
        groupCount = a.ReadInt32();
        long remaining = a.GetStream().Length - a.GetStream().Position;
        // Each group takes 12 bytes, so a count larger than the remaining bytes allow, or a
        // negative one, is rejected before any array is allocated. For example, 100 remaining
        // bytes allow at most 8 groups.
        if (groupCount < 0 || groupCount > remaining / 12)
        {
            throw new InvalidOperationException(StringPool.Lookup(-187828720));
        }
        groupStartChars = new int[groupCount];
        groupEndChars = new int[groupCount];
        groupStartGlyphs = new int[groupCount];
        for (int i = 0; i < groupCount; i++)
        {
            groupStartChars[i] = a.ReadInt32();
            groupEndChars[i] = a.ReadInt32();
            groupStartGlyphs[i] = a.ReadInt32();
        }
        hasFormat12 = true;
    }

    /// <summary>
    /// Every code in every format 4 segment gets an entry, and codes that resolve to glyph 0 are
    /// also recorded as unmapped. Metrics come from the glyph table for the resolved index.
    /// </summary>
    internal CharMap GetCharMap(GlyphTable a, string b)
    {
        int segCount = endCodes.Length;
        CharMap charMap = new CharMap(IsEncodingZero());
        for (int i = 0; i < segCount; i++)
        {
            for (int j = startCodes[i]; j <= endCodes[i]; j++)
            {
                int glyphIndex;
                if (j == 65535)
                {
                    glyphIndex = 0;
                }
                else
                {
                    int rangeOffset = idRangeOffsets[i];
                    // With no range offset, the glyph is the code plus the delta, modulo 65536.
                    // For example, code 65 with delta -29 gives 36. A result of 65535 is treated
                    // as glyph 0.
                    if (rangeOffset == 0)
                    {
                        glyphIndex = (j + idDeltas[i]) & 0xFFFF;
                        if (glyphIndex == 65535)
                        {
                            glyphIndex = 0;
                        }
                    }
                    else if (rangeOffset == 65535)
                    {
                        glyphIndex = 0;
                    }
                    else
                    {
                        // idRangeOffset is a byte offset measured from its own slot, and the
                        // remaining segCount - i slots precede glyphIds. For example, with
                        // segCount 4, i 1, offset 8 and the third code of the segment, the index
                        // is 4 + 2 - 4 + 1 = 3. An index out of range yields glyph 0.
                        int charOffset = j - startCodes[i];
                        int arrayIndex = rangeOffset / 2 + charOffset - segCount + i;
                        glyphIndex = (arrayIndex >= 0 && arrayIndex < glyphIds.Length) ? glyphIds[arrayIndex] : 0;
                        if (glyphIndex != 0)
                        {
                            // A nonzero glyph looked up through the array still has the segment
                            // delta added, modulo 65536.
                            glyphIndex = (glyphIndex + idDeltas[i]) & 0xFFFF;
                        }
                    }
                }
                GlyphEntry glyph = a.GetEntry(glyphIndex);
                CharMapEntry entry = new CharMapEntry(j, glyphIndex, glyph.AdvanceWidth, glyph.LeftSideBearing);
                charMap.Add(entry);
                if (entry.GetGlyphIndex() == 0)
                {
                    charMap.AddUnmapped(entry);
                }
            }
        }
        if (hasFormat12)
        {
            // Groups are walked from the last one backwards and the walk stops at the first group
            // ending below 65536. Only those trailing groups contribute here, because BMP codes
            // already came from format 4.
            for (int group = groupCount - 1; group >= 0 && groupEndChars[group] >= 65536; group--)
            {
                // Caps the group end at 0x10FFFF, the highest Unicode code point.
                int lastChar = Math.Min(groupEndChars[group], 0x10FFFF);
                for (int k = groupStartChars[group]; k <= lastChar; k++)
                {
                    // Parts of a group that fall below 65536 are skipped so that format 4 codes
                    // are not added twice.
                    if (k >= 65536)
                    {
                        // Glyphs in a group run consecutively from the group's start glyph. For
                        // example, a group starting at 0x1F600 with glyph 500 maps 0x1F602 to
                        // glyph 502.
                        int glyphId = groupStartGlyphs[group] + (k - groupStartChars[group]);
                        GlyphEntry groupGlyph = a.GetEntry(glyphId);
                        CharMapEntry groupEntry = new CharMapEntry(k, glyphId, groupGlyph.AdvanceWidth, groupGlyph.LeftSideBearing);
                        charMap.Add(groupEntry);
                    }
                }
            }
        }
        return charMap;
    }

    /// <summary>
    /// The map is read in index order. Its last BMP entry must have key 65535 and glyph 0, or the
    /// method throws. If the map has no BMP entries, the format 4 fields are left as they were.
    /// </summary>
    internal void SetSegments(DrawContext a)
    {
        DrawContext basicPlane = new DrawContext();
        for (int i = 0; i < a.Count(); i++)
        {
            int code = a.GetKey(i);
            int glyph = (int)a.GetValue(i);
            if (code < 65536)
            {
                basicPlane.Add(code, glyph);
            }
        }
        if (basicPlane.Count() > 0)
        {
            int last = basicPlane.Count() - 1;
            if (basicPlane.GetKey(last) != 65535)
            {
                throw new InvalidOperationException(StringPool.Lookup(-187828487));
            }
            if ((int)basicPlane.GetValue(last) != 0)
            {
                throw new InvalidOperationException(StringPool.Lookup(-187828606));
            }
            // Each code becomes its own one-code segment with range offset 0 and glyph = code +
            // delta, so glyphIds is emptied. For example, code 65 with glyph 36 stores delta -29.
            int segCount = basicPlane.Count();
            segCountX2 = segCount * 2;
            // searchRange is twice the largest power of two not above segCount, entrySelector is
            // that power's exponent, and rangeShift is the remainder. For example, segCount 5
            // gives 8, 2 and 2.
            searchRange = 2 << (int)Math.Floor(Math.Log(segCount) / Math.Log(2.0));
            entrySelector = (int)(Math.Log((double)searchRange / 2.0) / Math.Log(2.0));
            rangeShift = 2 * segCount - searchRange;
            endCodes = new int[segCount];
            startCodes = new int[segCount];
            idDeltas = new int[segCount];
            idRangeOffsets = new int[segCount];
            glyphIds = new int[0];
            for (int j = 0; j < basicPlane.Count(); j++)
            {
                int code = basicPlane.GetKey(j);
                int glyph = (int)basicPlane.GetValue(j);
                endCodes[j] = code;
                startCodes[j] = code;
                idDeltas[j] = glyph - code;
            }
        }
        // Without any code at or above 65536, no format 12 subtable is written.
        if (basicPlane.Count() == a.Count())
        {
            hasFormat12 = false;
            return;
        }
        // Platform and encoding from a format 12 that was read earlier are kept; otherwise 3 and
        // 10 are used.
        if (!hasFormat12)
        {
            format12PlatformId = 3;
            format12EncodingId = 10;
        }
        hasFormat12 = true;
        // The format 12 groups cover every pair, BMP codes included, each as a single-code group.
        // The language fields are not touched by this method.
        groupCount = a.Count();
        groupStartChars = new int[groupCount];
        groupEndChars = new int[groupCount];
        groupStartGlyphs = new int[groupCount];
        for (int k = 0; k < a.Count(); k++)
        {
            int code = a.GetKey(k);
            int glyph = (int)a.GetValue(k);
            groupStartChars[k] = code;
            groupEndChars[k] = code;
            groupStartGlyphs[k] = glyph;
        }
    }

    internal override void WriteTo(BigEndianWriter a)
    {
        a.WriteUInt16(0);
        // The format 4 record is always written first, followed by the format 12 record when one
        // exists.
        a.WriteUInt16(hasFormat12 ? 2 : 1);
        a.WriteUInt16(platformId);
        a.WriteUInt16(encodingId);
        // The format 4 subtable starts right after the 4-byte header and the 8-byte records, at
        // offset 12 with one record or 20 with two.
        int format4Offset = hasFormat12 ? 20 : 12;
        a.WriteUInt32((uint)format4Offset);
        if (hasFormat12)
        {
            a.WriteUInt16(format12PlatformId);
            a.WriteUInt16(format12EncodingId);
            // The format 12 subtable follows the format 4 subtable directly.
            int offset = format4Offset + GetFormat4Length();
            a.WriteUInt32((uint)offset);
        }
        WriteFormat4(a);
        if (hasFormat12)
        {
            WriteFormat12(a);
        }
    }

    private void WriteFormat12(BigEndianWriter a)
    {
        a.WriteUInt16(12);
        a.WriteUInt16(0);
        // The 16-byte header holds the format, reserved word, length, language and group count,
        // plus 12 bytes per group. For example, 3 groups give 52.
        int length = 16 + groupCount * 3 * 4;
        a.WriteUInt32(length);
        a.WriteUInt32(format12Language);
        a.WriteUInt32(groupCount);
        for (int i = 0; i < groupCount; i++)
        {
            a.WriteUInt32(groupStartChars[i]);
            a.WriteUInt32(groupEndChars[i]);
            a.WriteUInt32(groupStartGlyphs[i]);
        }
    }

    private void WriteFormat4(BigEndianWriter a)
    {
        a.WriteUInt16(4);
        int length = GetFormat4Length();
        a.WriteUInt16(length);
        a.WriteUInt16(language);
        a.WriteUInt16(segCountX2);
        a.WriteUInt16(searchRange);
        a.WriteUInt16(entrySelector);
        a.WriteUInt16(rangeShift);
        WriteUInt16Array(endCodes, a);
        a.WriteUInt16(0);
        WriteUInt16Array(startCodes, a);
        WriteUInt16Array(idDeltas, a);
        WriteUInt16Array(idRangeOffsets, a);
        WriteUInt16Array(glyphIds, a);
    }

    private int GetFormat4Length()
    {
        // 16 covers the 14-byte header plus the pad word, each of the four segment arrays takes
        // segCountX2 bytes, and glyph ids take 2 bytes each. For example, 2 segments and 4 glyphs
        // give 16 + 16 + 8 = 40.
        return 16 + segCountX2 * 4 + glyphIds.Length * 2;
    }

    private static int[] ReadUInt16Array(BigEndianReader a, int b)
    {
        int[] array = new int[b];
        for (int i = 0; i < b; i++)
        {
            array[i] = a.ReadUInt16();
        }
        return array;
    }

    private static int[] ReadInt16Array(BigEndianReader a, int b)
    {
        int[] array = new int[b];
        for (int i = 0; i < b; i++)
        {
            array[i] = a.ReadInt16();
        }
        return array;
    }

    private static void WriteUInt16Array(int[] a, BigEndianWriter b)
    {
        foreach (int value in a)
        {
            b.WriteUInt16(value);
        }
    }

    internal bool IsEncodingZero()
    {
        return encodingId == 0;
    }

    internal int GetSegmentCountX2()
    {
        return segCountX2;
    }

    /// <summary>
    /// The length is computed from segCountX2 while the arrays are written at their own lengths, so
    /// the count and the arrays set here must agree.
    /// </summary>
    internal void SetSegmentCountX2(int a)
    {
        segCountX2 = a;
    }

    internal int[] GetEndCodes()
    {
        return endCodes;
    }

    internal void SetEndCodes(int[] a)
    {
        endCodes = a;
    }

    internal int[] GetStartCodes()
    {
        return startCodes;
    }

    internal void SetStartCodes(int[] a)
    {
        startCodes = a;
    }

    internal bool GetHasFormat12()
    {
        return hasFormat12;
    }

    internal void SetHasFormat12(bool a)
    {
        hasFormat12 = a;
    }

    internal int GetGroupCount()
    {
        return groupCount;
    }

    /// <summary>
    /// WriteFormat12 indexes all three group arrays up to this count, so they must be at least this
    /// long.
    /// </summary>
    internal void SetGroupCount(int a)
    {
        groupCount = a;
    }

    internal int[] GetGroupStartChars()
    {
        return groupStartChars;
    }

    internal void SetGroupStartChars(int[] a)
    {
        groupStartChars = a;
    }

    internal int[] GetGroupEndChars()
    {
        return groupEndChars;
    }

    internal void SetGroupEndChars(int[] a)
    {
        groupEndChars = a;
    }
}
