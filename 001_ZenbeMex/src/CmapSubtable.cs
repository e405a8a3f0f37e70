/// <summary>
/// Character to glyph mapping subtable of a font.
/// </summary>
internal sealed class CmapSubtable : EncodableObject2
{
    public CmapSubtable(int platformId, int encodingId, IndexedList<int> mapping, int flags) : base(platformId, encodingId, flags, TrimMapping(mapping))
    {
    }

    /// <summary>
    /// Copies entries in list order and stops at the first key that CharAppender.IsSpecial flags,
    /// so every later entry is dropped too, special or not.
    /// </summary>
    private static IndexedList<int> TrimMapping(IndexedList<int> d)
    {
        IndexedList<int> e = new IndexedList<int>();

        for (int x = 0; x < d.GetCount(); x++)
        {
            int y = d.GetKey(x);

            if (CharAppender.IsSpecial(y))
                break;

            e.Add(y, d.GetValue(x));
        }

        return e;
    }

    /// <summary>
    /// Loads the segment mapping subtable.
    /// </summary>
    public static CmapSubtable ReadSubtable(BinaryInput reader, TableRecord record)
    {
        int segment, glyph, code, segCount, glyphCount;
        IndexedList<int> mapping = new IndexedList<int>();

        // Seeks to the subtable start and skips its first field, which WriteContent writes as 4.
        reader.BaseStream.Position = record.GetOffset();
        reader.ReadUInt16();
        int[] startCodes, deltas, rangeOffsets;
        int rangeOffset;

        int length = reader.ReadUInt16(); // The encoding data length.
        int flags = reader.ReadUInt16();

        ushort segCountX2 = reader.ReadUInt16();
        reader.ReadUInt16(); // Search range.
        reader.ReadUInt16(); // Entry selector.
        reader.ReadUInt16(); // Range shift.

        // The header stores the segment count doubled: for example 10 gives 5 segments, and each
        // of the following arrays holds one entry per segment.
        segCount = segCountX2 / 2;

        int[] endCodes = ReadUInt16Array(reader, segCount);
        reader.ReadUInt16(); // Reserved pad.
        startCodes = ReadUInt16Array(reader, segCount);
        deltas = ReadInt16Array(reader, segCount);
        rangeOffsets = ReadUInt16Array(reader, segCount);

        int end = (int)record.GetOffset() + length;
        // Whatever remains between the current position and the end given by length is read as
        // glyph ids, two bytes each; for example 20 bytes left gives 10 ids.
        glyphCount = ((end - (int)reader.BaseStream.Position) / 2);

        // Additional parameters exist if the stream length permits.
        if (end + 0x04 <= reader.BaseStream.Length)
        {
            // Two more ids are read past the stated end when at least four bytes follow that end
            // in the stream.
            glyphCount += 2;
        }

        // A length shorter than the header and arrays makes the count negative, and clamping it to
        // zero yields an empty glyph id array.
        if (glyphCount < 0)
            glyphCount = 0;

        int[] glyphIds = ReadUInt16Array(reader, glyphCount);

        // Now we have all the data we can associate the character codes with indexes in the font.
        for (segment = 0; segment < segCount; segment++)
        {
            // The code counter is an int, so a segment ending at 0xFFFF finishes without wrapping.
            for (code = startCodes[segment]; code <= endCodes[segment]; code++)
            {
                if (code == 0xFFFF)
                {
                    // Specials case: 0xFFFF character means that Word should use symbol 0 for all missing characters.
                    glyph = 0;
                }
                else
                {
                    rangeOffset = rangeOffsets[segment];
                    switch (rangeOffset)
                    {
                        case 0x0000: // Simple address.
                            // The delta is added modulo 65536; for example code 0x41 with delta
                            // -29 gives glyph 36.
                            glyph = (code + deltas[segment]) & 0xFFFF;
                            if (glyph == 0xFFFF)
                                glyph = 0;
                            break;

                        case 0xFFFF: // No character.
                            glyph = 0;
                            break;

                        default: // Indirect address.
                            // Turns the byte offset, measured from this segment's rangeOffsets
                            // entry, into an index into glyphIds. With segCount 2, segment 0,
                            // rangeOffset 4, start 0x41 and code 0x42, index is 1 + 2 - 2 + 0 = 1.
                            int index = ((code - startCodes[segment]) + ((rangeOffsets[segment]) / 2) - segCount + segment);
                            if (index < 0 || index >= glyphIds.Length)
                            {
                                glyph = 0;
                                break;
                            }

                            glyph = glyphIds[index];

                            if (glyph != 0)
                                glyph = (glyph + deltas[segment]) & 0xFFFF;
                            break;
                    }
                }

                mapping[code] = glyph;
            }
        }

        return new CmapSubtable(record.GetPlatformId(), record.GetEncodingId(), mapping, flags);
    }

    private static int[] ReadUInt16Array(BinaryInput d, int e)
    {
        int[] x = new int[e];
        for (int y = 0; y < e; y++)
            x[y] = d.ReadUInt16();
        return x;
    }

    private static int[] ReadInt16Array(BinaryInput d, int e)
    {
        int[] x = new int[e];
        for (int y = 0; y < e; y++)
            x[y] = d.ReadInt16();
        return x;
    }

    /// <summary>
    /// Writes the segment mapping subtable.
    /// </summary>
    public override void WriteContent(ByteWriter d)
    {
        d.WriteUInt16(0x04);

        int segCount, x, searchRange;
        int[] endCodes, startCodes, deltas;
        int code;

        // A 0xFFFF segment is appended only when the mapping lacks that code, so there is always
        // at least one segment and the logarithms below stay defined.
        bool addTerminator = !GetItems().ContainsKey(0xFFFF);
        segCount = GetItems().GetCount() + (addTerminator ? 1 : 0);

        int segCountX2 = segCount * 2;

        // searchRange is twice the largest power of two not above segCount. For segCount 5 it is 2
        // << 2 = 8, entrySelector is log2(4) = 2 and rangeShift is 10 - 8 = 2.
        searchRange = 2 << (int)(System.Math.Floor(System.Math.Log(segCount) / System.Math.Log(2)));

        int entrySelector = (int)(System.Math.Log(searchRange / 2.0) / System.Math.Log(2));
        int rangeShift = 2 * segCount - searchRange; // This is meant to be the difference.

        endCodes = new int[segCount];
        startCodes = new int[segCount];
        deltas = new int[segCount];
        int[] rangeOffsets = new int[segCount]; // Only direct (zero) range offsets are written.
        int glyph;

        for (x = 0; x < GetItems().GetCount(); x++)
        {
            code = GetItems().GetKey(x);
            glyph = GetItems().GetValue(x);

            // Each code becomes its own one-code segment whose delta carries the glyph; for
            // example code 0x41 to glyph 36 gives delta -29.
            endCodes[x] = code;
            startCodes[x] = code;
            deltas[x] = glyph - code;
        }

        if (addTerminator)
        {
            // Terminate with the 0xFFFF segment.
            endCodes[segCount - 1] = 0xFFFF;
            startCodes[segCount - 1] = 0xFFFF;
            // By the read formula, (0xFFFF - 0xFFFF) & 0xFFFF maps the terminator to glyph 0.
            deltas[segCount - 1] = -0xFFFF;
        }

        // Sixteen bytes cover the seven header fields and the pad word, plus four arrays of
        // segCountX2 bytes each; no glyph id array is written.
        int length = 0x10 + segCountX2 * 4;

        d.WriteUInt16(length);
        d.WriteUInt16(GetFlags());

        d.WriteUInt16(segCountX2);
        d.WriteUInt16(searchRange);
        d.WriteUInt16(entrySelector);
        d.WriteUInt16(rangeShift);

        WriteArray(endCodes, d);

        d.WriteUInt16(0);

        WriteArray(startCodes, d);

        WriteArray(deltas, d);

        WriteArray(rangeOffsets, d);
    }

    private static void WriteArray(int[] d, ByteWriter e)
    {
        foreach (int value in d)
            e.WriteUInt16(value);
    }
}
