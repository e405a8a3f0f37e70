/*
 * Reads and writes a character-to-glyph map in the TrueType cmap format 4 layout. Load seeks to
 * the entry's offset, reads the header, the four parallel segment arrays and the trailing glyph-ID
 * array, then expands every segment into code-to-glyph pairs in a SortedValueList. WriteContent
 * writes a simpler table back: each stored code becomes its own one-code segment whose idDelta
 * maps it straight to its glyph. As a result, its idRangeOffsets are all zero and no glyph-ID
 * array is written.
 */
using System;

internal sealed partial class FontTable : IndexedBlock
{
    public static FontTable Load(BinaryStreamReader2 reader, FontEntry entry)
    {
        SortedValueList<int> glyphMap = new SortedValueList<int>();
        reader.BaseStream.Position = entry.avdg();
        // The format word is read and ignored. The three words after segCountX2 (searchRange,
        // entrySelector, rangeShift) are skipped too, since the reader needs only segCount.
        reader.ReadUInt16Reversed();
        int length = reader.ReadUInt16Reversed();
        int language = reader.ReadUInt16Reversed();
        int segCountX2 = reader.ReadUInt16Reversed();
        reader.ReadUInt16Reversed();
        reader.ReadUInt16Reversed();
        reader.ReadUInt16Reversed();
        int segCount = segCountX2 / 2;
        int[] endCodes = ReadUInt16Array(reader, segCount);
        reader.ReadUInt16Reversed();
        int[] startCodes = ReadUInt16Array(reader, segCount);
        int[] idDeltas = ReadInt16Array(reader, segCount);
        int[] idRangeOffsets = ReadUInt16Array(reader, segCount);
        int tableEnd = (int)entry.avdg() + length;
        // The glyph-ID array fills whatever is left of the table after the four segment arrays, at
        // two bytes per entry. Two more entries are read when the stream holds at least four bytes
        // past the table end.
        int glyphCount = Math.Max(0, (tableEnd - (int)reader.BaseStream.Position) / 2);
        if (tableEnd + 4 <= reader.BaseStream.Length)
        {
            glyphCount += 2;
        }
        int[] glyphIds = ReadUInt16Array(reader, glyphCount);
        for (int i = 0; i < segCount; i++)
        {
            for (int code = startCodes[i]; code <= endCodes[i]; code++)
            {
                int glyph;
                if (code == 65535)
                {
                    glyph = 0;
                }
                else
                {
                    switch (idRangeOffsets[i])
                    {
                        default:
                        {
                            int offset = code - startCodes[i];
                            // idRangeOffset is a byte offset counted from this segment's own slot
                            // in idRangeOffsets, and that array starts segCount slots before
                            // glyphIds. For example, segCount 2, i 0, offset 4 and a code one past
                            // the start give 4/2 + 1 - 2 + 0 = 1. Indices outside glyphIds map to
                            // glyph 0.
                            int index = idRangeOffsets[i] / 2 + offset - segCount + i;
                            glyph = (index >= 0 && index < glyphIds.Length) ? glyphIds[index] : 0;
                            if (glyph != 0)
                            {
                                // Addition binds tighter than &, so this is (glyph + delta) mod
                                // 65536. For example, glyph 10 with delta -20 gives 65526.
                                glyph = glyph + idDeltas[i] & 0xFFFF;
                            }
                            break;
                        }
                        case 65535:
                            glyph = 0;
                            break;
                        case 0:
                            glyph = code + idDeltas[i] & 0xFFFF;
                            if (glyph == 65535)
                            {
                                glyph = 0;
                            }
                            break;
                    }
                }
                glyphMap[code] = glyph;
            }
        }
        return new FontTable(entry.avdd(), entry.avde(), glyphMap, language);
    }

    private static int[] ReadUInt16Array(BinaryStreamReader2 reader, int count)
    {
        int[] values = new int[count];
        for (int i = 0; i < count; i++)
        {
            values[i] = reader.ReadUInt16Reversed();
        }
        return values;
    }

    private static int[] ReadInt16Array(BinaryStreamReader2 reader, int count)
    {
        int[] values = new int[count];
        for (int i = 0; i < count; i++)
        {
            values[i] = reader.ReadInt16Reversed();
        }
        return values;
    }

    public override void WriteContent(BigEndianWriter writer)
    {
        writer.cfwi(4);
        bool addSentinel = !GetItems().HasKey(65535);
        int segCount = GetItems().Count() + (addSentinel ? 1 : 0);
        int segCountX2 = segCount * 2;
        // This is twice the largest power of two not above segCount. With 5 segments it gives 2 <<
        // 2 = 8, then entrySelector log2(4) = 2 and rangeShift 10 - 8 = 2.
        int searchRange = 2 << (int)Math.Floor(Math.Log(segCount) / Math.Log(2.0));
        int entrySelector = (int)(Math.Log(searchRange / 2.0) / Math.Log(2.0));
        int rangeShift = 2 * segCount - searchRange;
        int[] endCodes = new int[segCount];
        int[] startCodes = new int[segCount];
        int[] idDeltas = new int[segCount];
        int[] idRangeOffsets = new int[segCount];
        for (int i = 0; i < GetItems().Count(); i++)
        {
            int code = GetItems().KeyAt(i);
            int glyph = GetItems().ValueAt(i);
            endCodes[i] = code;
            startCodes[i] = code;
            idDeltas[i] = glyph - code;
        }
        if (addSentinel)
        {
            endCodes[segCount - 1] = 65535;
            startCodes[segCount - 1] = 65535;
            // Code 65535 plus -65535 gives glyph 0 for the closing 0xFFFF segment.
            idDeltas[segCount - 1] = -65535;
        }
        // The 16 header bytes are followed by four arrays of segCountX2 bytes each.
        int length = 16 + segCountX2 * 4;
        writer.cfwi(length);
        writer.cfwi(GetTertiaryIndex());
        writer.cfwi(segCountX2);
        writer.cfwi(searchRange);
        writer.cfwi(entrySelector);
        writer.cfwi(rangeShift);
        WriteArray(endCodes, writer);
        writer.cfwi(0);
        WriteArray(startCodes, writer);
        WriteArray(idDeltas, writer);
        WriteArray(idRangeOffsets, writer);
    }

    private static void WriteArray(int[] values, BigEndianWriter writer)
    {
        foreach (int value in values)
        {
            writer.cfwi(value);
        }
    }
}
