/*
 * Reads, builds, queries and writes a segmented code-to-glyph map in the cmap format 4 layout.
 * VisitIq fills the segment arrays from a reader, or LoadSegments builds them from code/glyph
 * pairs. MeasureChar and CreateRecordHandler then read those arrays, and VisitDuh writes them in
 * the order VisitIq reads.
 */
using System;
using System.Collections;

/// <summary>
/// Character map subtable with segment mapping to delta values.
/// </summary>
internal sealed class CmapFormat4Subtable : CharEncoder
{
    /// <summary>
    /// The stream stores twice this count, so reading halves it and writing doubles it.
    /// </summary>
    private int segCount;

    private int[] endCodes;

    private int[] startCodes;

    private int[] idDeltas;

    private int[] glyphIds;

    private int[] idRangeOffsets;

    private int language;

    internal int searchRange;

    internal int entrySelector;

    internal int rangeShift;

    private SortedList reverseMap = new SortedList();

    public CmapFormat4Subtable(ContentWriterBase owner)
        : base(3, 1, owner)
    {
    }

    public CmapFormat4Subtable(ushort platformId, ushort encodingId, ContentWriterBase owner)
        : base(platformId, encodingId, owner)
    {
    }

    public int GetSegCount()
    {
        return segCount;
    }

    public int[] GetEndCodes()
    {
        return endCodes;
    }

    public int[] GetStartCodes()
    {
        return startCodes;
    }

    [AutoporterFlag(true)]
    internal override void VisitIq(FontReader reader)
    {
        ushort length = reader.ReadUInt16();
        language = reader.ReadUInt16();
        segCount = (ushort)(reader.ReadUInt16() / 2);
        searchRange = reader.ReadUInt16();
        entrySelector = reader.ReadUInt16();
        rangeShift = reader.ReadUInt16();
        endCodes = new int[segCount];
        for (int i = 0; i < endCodes.Length; i++)
            endCodes[i] = reader.ReadUInt16();

        reader.ReadUInt16(); // Reserved padding
        startCodes = new int[segCount];
        idDeltas = new int[segCount];
        idRangeOffsets = new int[segCount];
        for (int i = 0; i < startCodes.Length; i++)
            startCodes[i] = reader.ReadUInt16();

        for (int i = 0; i < idDeltas.Length; i++)
            idDeltas[i] = reader.ReadUInt16();

        for (int i = 0; i < idRangeOffsets.Length; i++)
            idRangeOffsets[i] = reader.ReadUInt16();

        // The header takes 16 bytes plus four 2-byte arrays per segment, and the rest of length is
        // glyph ids: length 48 with 2 segments gives (48 - 32) / 2 = 8.
        var glyphCount = System.Math.Max(0, (length - (8 * segCount + 16)) / 2);
        glyphIds = new int[glyphCount];
        for (int i = 0; i < glyphCount; i++)
            glyphIds[i] = reader.ReadUInt16();

        base.VisitIq(reader);
    }

    internal override void SetVersion(ushort charcode, ushort glyph)
    {
        // Only the first glyph given for a code is kept; later ones for the same code are ignored.
        if (!reverseMap.ContainsKey(charcode))
            reverseMap.Add(charcode, glyph);
    }

    internal override CharMap CreateRecordHandler(LinearLookupTable metrics)
    {
        CharMap cmap = new CharMap(((EntryTable)(object)GetOwner()).HasEntries());

        for (int range = 0; range < segCount; range++)
        {
            for (int code = startCodes[range]; code <= endCodes[range]; code++)
            {
                int g;
                // Code 65535 is not looked up and gets glyph 0.
                if (code < 65535)
                {
                    g = MeasureChar((char)code);
                }
                else
                {
                    g = 0;
                }

                IndexPair gm = metrics.GetEntry(g);
                GlyphRecord cm = new GlyphRecord((char)code, g, gm.unsignedPart, gm.signedPart);
                cmap.Add(cm);
                // Records whose first value is 0 are also passed to AddMissing, in addition to the
                // normal Add.
                if (cm.GetFirstValue() == 0)
                {
                    cmap.AddMissing(cm);
                }
            }
        }
        return cmap;
    }

    internal override void VisitDuh(BigEndianWriter2 sf)
    {
        sf.WriteInt16(4);
        int length = 16 + GetSegCount() * 8 + glyphIds.Length * 2;
        sf.WriteInt16(length);
        sf.WriteInt16(language);
        sf.WriteInt16(GetSegCount() * 2);
        sf.WriteInt16(searchRange);
        sf.WriteInt16(entrySelector);
        sf.WriteInt16(rangeShift);

        WriteIntArray(endCodes, sf);
        // Reserved pad word, matching the one VisitIq skips.
        sf.WriteInt16(0);
        WriteIntArray(startCodes, sf);
        WriteIntArray(idDeltas, sf);
        WriteIntArray(idRangeOffsets, sf);
        WriteIntArray(glyphIds, sf);
    }

    private static void WriteIntArray(int[] array, BigEndianWriter2 buffer)
    {
        foreach (var value in array)
        {
            buffer.WriteInt16(value);
        }
    }

    public override int MeasureChar(char charcode)
    {
        // A segment that ends at or above the code but starts above it means the code falls in a
        // gap, so the scan stops. This relies on end codes ascending.
        for (int i = 0; i < segCount; i++)
        {
            if (charcode <= endCodes[i] && startCodes[i] <= charcode)
            {
                if (idRangeOffsets[i] > 0)
                {
                    // The offset counts bytes from this segment's slot in idRangeOffsets, and
                    // glyphIds follows that array, so the segCount - i remaining slots are
                    // subtracted: segCount 2, i 1, offset 4 and code - start 1 give 2 + 1 - 1 = 2.
                    var opos = (idRangeOffsets[i] / 2) + (charcode - startCodes[i]) - (segCount - i);
                    if (opos >= 0 && opos < glyphIds.Length)
                    {
                        return glyphIds[opos] != 0 ? (glyphIds[opos] + idDeltas[i]) % 65536 : 0;
                    }

                    // An index outside glyphIds tries the next segment instead of returning.
                    continue;
                }

                // Deltas are read unsigned, so wrapping modulo 65536 acts like a negative shift:
                // delta 65533 with code 65 gives 62.
                return (idDeltas[i] + charcode) % 65536;
            }
            else if (charcode <= endCodes[i])
                break;
        }
        return 0;
    }

    internal void LoadSegments(SortedIntObjectList records)
    {
        var last = records.GetCount() - 1;
        // The last record must map 0xFFFF to glyph 0, or an InvalidOperationException is thrown.
        if (records.GetKeyAt(last) != 0xFFFF)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109714780));
        }
        if ((int)records.GetValueAt(last) != 0)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109714571));
        }

        segCount = (ushort)records.GetCount();
        // For segCount 5, searchRange is 2 << 2 = 8, entrySelector is log2(4) = 2 and rangeShift
        // is 10 - 8 = 2.
        searchRange = 2 << (int)Math.Floor(Math.Log(segCount) / Math.Log(2));
        entrySelector = (int)(Math.Log(searchRange / 2d) / Math.Log(2));
        rangeShift = 2 * segCount - searchRange;

        endCodes = new int[segCount];
        startCodes = new int[segCount];
        idDeltas = new int[segCount];
        idRangeOffsets = new int[segCount];
        glyphIds = new int[0];

        // Each record becomes a one-code segment with a zero range offset, so MeasureChar takes
        // the delta path: glyph 5 for code 65 stores delta -60.
        for (var c = 0; c < records.GetCount(); c++)
        {
            var charCode = records.GetKeyAt(c);
            var glyphIndex = (int)records.GetValueAt(c);
            endCodes[c] = charCode;
            startCodes[c] = charCode;
            idDeltas[c] = glyphIndex - charCode;
        }
    }
}
