/// <summary>
/// Holds a format-4 character-to-glyph subtable as parallel per-segment arrays. Accept fills them
/// from big-endian input, and InitializeFromCodes builds them from a sorted code-to-glyph list.
/// Process writes them back in the same field order Accept reads. GetGlyphIndex looks up one
/// character in those arrays, and CreateHandle runs every code of every segment through it to build
/// a CharacterMap2.
/// </summary>
internal sealed class CmapFormat4Subtable : NameRecord2 {
    private int segmentCount;

    private int[] endCodes;

    private int[] startCodes;

    private int[] idDeltas;

    private int[] glyphIds;

    private int[] idRangeOffsets;

    private int language;

    internal int searchRange;

    internal int entrySelector;

    internal int rangeShift;

    private System.Collections.SortedList rangeMap = new System.Collections.SortedList();

    /// <summary>
    /// Callers that pass no IDs get platform 3 and encoding 1.
    /// </summary>
    public CmapFormat4Subtable(BinarySerializable owner) : base((ushort)3, (ushort)1, owner) {
    }

    public CmapFormat4Subtable(ushort platformId, ushort encodingId, BinarySerializable owner) : base(platformId, encodingId, owner) {
    }

    public int GetSegmentCount() {
        return segmentCount;
    }

    public int[] GetEndCodes() {
        return endCodes;
    }

    public int[] GetStartCodes() {
        return startCodes;
    }

    /// <summary>
    /// Reads the fields that follow the format number, in file order: length, language, and the
    /// doubled segment count, which is halved here. Then come the three search fields, end codes, a
    /// reserved 16-bit pad, start codes, deltas, range offsets and the glyph-ID array. Every value
    /// is read unsigned, so a negative delta is stored as its 16-bit complement.
    /// </summary>
    [PortingFlag(true)]
    internal override void Accept(BigEndianReader3 reader) {
        int i, j, k, m, glyphIndex, glyphCount;
        ushort length = reader.ReadBigUInt16();
        language = reader.ReadBigUInt16();
        segmentCount = (ushort)(reader.ReadBigUInt16() / 2);
        searchRange = reader.ReadBigUInt16();
        entrySelector = reader.ReadBigUInt16();
        rangeShift = reader.ReadBigUInt16();
        endCodes = new int[segmentCount];
        for (i = 0; i < endCodes.Length; i++) {
            endCodes[i] = reader.ReadBigUInt16();
        }
        reader.ReadBigUInt16();
        startCodes = new int[segmentCount];
        idDeltas = new int[segmentCount];
        idRangeOffsets = new int[segmentCount];
        for (j = 0; j < startCodes.Length; j++) {
            startCodes[j] = reader.ReadBigUInt16();
        }
        for (k = 0; k < idDeltas.Length; k++) {
            idDeltas[k] = reader.ReadBigUInt16();
        }
        for (m = 0; m < idRangeOffsets.Length; m++) {
            idRangeOffsets[m] = reader.ReadBigUInt16();
        }
        // The 16 header bytes and four 2-byte-per-segment arrays come before the glyph IDs, and
        // the rest of the declared length is taken as glyph IDs. For example, length 40 with 2
        // segments leaves (40 - 32) / 2 = 4 IDs, and a length below the fixed part gives 0.
        glyphCount = System.Math.Max(0, (length - (8 * segmentCount + 16)) / 2);
        glyphIds = new int[glyphCount];
        for (glyphIndex = 0; glyphIndex < glyphCount; glyphIndex++) {
            glyphIds[glyphIndex] = reader.ReadBigUInt16();
        }
        base.Accept(reader);
    }

    internal override void SetRange(ushort code, ushort glyph) {
        // Only the first glyph given for a code is kept; later calls with the same code are
        // ignored.
        if (!rangeMap.ContainsKey(code)) {
            rangeMap.Add(code, glyph);
        }
    }

    /// <summary>
    /// Expands every segment code by code, inclusively, so a segment from 65 to 70 adds six
    /// entries. Each entry is tagged with the column header that table gives for its glyph index.
    /// </summary>
    internal override CharacterMap2 CreateHandle(ColumnTable table) {
        CharacterMap2 map = new CharacterMap2(((CharacterMapTable)GetParent()).HasSymbolSubtable());
        for (int segment = 0; segment < segmentCount; segment++) {
            for (int code = startCodes[segment]; code <= endCodes[segment]; code++) {
                int glyphIndex;
                // Code 65535 is never looked up and maps to glyph 0.
                if (code < 65535) {
                    glyphIndex = GetGlyphIndex((char)code);
                } else {
                    glyphIndex = 0;
                }
                IfdEntryHeader header = table.GetColumn(glyphIndex);
                CharacterRangeInfo info = new CharacterRangeInfo((char)code, glyphIndex, header.tag, header.valueType);
                map.Add(info);
                // Each entry whose low bound is 0 is passed to SetFallback as soon as it is found.
                if (info.GetLowBound() == 0) {
                    map.SetFallback(info);
                }
            }
        }
        return map;
    }

    internal override void Process(BinaryStreamWriter writer) {
        writer.WriteInt16(4);
        // Uses the same size formula Accept uses to derive the glyph-ID count, so a subtable that
        // is read and written back keeps its length.
        int length = 16 + GetSegmentCount() * 8 + glyphIds.Length * 2;
        writer.WriteInt16(length);
        writer.WriteInt16(language);
        writer.WriteInt16(GetSegmentCount() * 2);
        writer.WriteInt16(searchRange);
        writer.WriteInt16(entrySelector);
        writer.WriteInt16(rangeShift);
        WriteArray(endCodes, writer);
        // Reserved pad between the end codes and the start codes.
        writer.WriteInt16(0);
        WriteArray(startCodes, writer);
        WriteArray(idDeltas, writer);
        WriteArray(idRangeOffsets, writer);
        WriteArray(glyphIds, writer);
    }

    private static void WriteArray(int[] values, BinaryStreamWriter writer) {
        foreach (int value in values) {
            writer.WriteInt16(value);
        }
    }

    public override int GetGlyphIndex(char character) {
        for (int segment = 0; segment < segmentCount; segment++) {
            // Scans segments in order. The else branch stops at the first segment whose end code
            // reaches the character but whose start code is above it, which relies on end codes
            // ascending; the method then returns glyph 0.
            if (character <= endCodes[segment] && startCodes[segment] <= character) {
                if (idRangeOffsets[segment] > 0) {
                    // The offset counts bytes from this segment's own range-offset slot. Halving
                    // it and subtracting the segmentCount - segment slots left before the glyph
                    // array gives an index into glyphIds. With 3 segments, segment 1, offset 6 and
                    // a character 2 past the start: 3 + 2 - 2 = 3. An index outside glyphIds
                    // returns nothing here, and the scan goes on.
                    int index = idRangeOffsets[segment] / 2 + (character - startCodes[segment]) - (segmentCount - segment);
                    if (index >= 0 && index < glyphIds.Length) {
                        int glyph = glyphIds[index];
                        // A stored glyph of 0 stays 0; any other glyph gets the delta added modulo
                        // 65536.
                        return glyph != 0 ? (glyph + idDeltas[segment]) % 65536 : 0;
                    }
                } else {
                    // Modulo 65536 makes an unsigned delta act as a negative one: delta 65533 with
                    // character 65 gives (65533 + 65) % 65536 = 62.
                    return (idDeltas[segment] + character) % 65536;
                }
            } else if (character <= endCodes[segment]) {
                break;
            }
        }
        return 0;
    }

    internal void InitializeFromCodes(IntKeyedSortedList codes) {
        int last = codes.GetCount() - 1;
        // The last code must be 65535 mapped to glyph 0; otherwise an InvalidOperationException is
        // thrown.
        if (codes.GetKeyAt(last) != 65535) {
            throw new System.InvalidOperationException(StringTable.GetString(1523533671));
        }
        if ((int)codes.GetValueAt(last) != 0) {
            throw new System.InvalidOperationException(StringTable.GetString(1523533608));
        }
        segmentCount = (ushort)codes.GetCount();
        // searchRange is twice the largest power of two not above segmentCount, entrySelector is
        // log2 of half that, and rangeShift is the rest. For 5 codes: 2 << 2 = 8, log2(4) = 2, and
        // 10 - 8 = 2.
        searchRange = 2 << (int)System.Math.Floor(System.Math.Log((double)segmentCount) / System.Math.Log(2d));
        entrySelector = (int)(System.Math.Log(searchRange / 2d) / System.Math.Log(2d));
        rangeShift = 2 * segmentCount - searchRange;
        endCodes = new int[segmentCount];
        startCodes = new int[segmentCount];
        idDeltas = new int[segmentCount];
        idRangeOffsets = new int[segmentCount];
        // Each code becomes a one-code segment mapped by its delta alone, so range offsets stay 0
        // and no glyph IDs are stored. For example, code 65 to glyph 36 gives delta -29.
        glyphIds = new int[0];
        for (int i = 0; i < codes.GetCount(); i++) {
            int code = codes.GetKeyAt(i);
            int glyph = (int)codes.GetValueAt(i);
            endCodes[i] = code;
            startCodes[i] = code;
            idDeltas[i] = glyph - code;
        }
    }
}
