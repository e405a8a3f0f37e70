/*
 * Stores a code-to-glyph mapping as ranges of consecutive codes that map to consecutive glyph ids,
 * built from a format 4 subtable or read from a stream. It writes the mapping back in a layout
 * headed by format 12. Lookup and enumeration both walk the ranges array, and BuildRanges yields
 * it in ascending code order.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CharacterRangeMap : NameRecord2
{
    private RangeEntry[] ranges;
    private uint language;

    internal CharacterRangeMap(Format4CmapSubtable a) : base(a.GetPlatformId(), a.GetEncodingId(), a.GetTable())
    {
        BuildRanges(a);
    }

    internal override void Accept(BinaryStreamReader a)
    {
        // The first 32-bit value is discarded; language and the range count follow, then three
        // 32-bit values per range.
        a.ReadUInt32();
        language = a.ReadUInt32();
        uint count = a.ReadUInt32();
        List<RangeEntry> list = new List<RangeEntry>();
        for (long i = 0; i < (long)(ulong)count; i++)
        {
            RangeEntry entry = new RangeEntry();
            entry.StartCode = a.ReadUInt32();
            entry.EndCode = a.ReadUInt32();
            entry.StartGlyphId = a.ReadUInt32();
            list.Add(entry);
        }
        ranges = list.ToArray();
        base.Accept(a);
    }

    internal override void GetRawData(out byte[] a, out uint b)
    {
        // Writes a 16-byte header and 12 bytes per range, then goes back to offset 4 to store the
        // total length, which is also returned in b. Two ranges give 40 bytes.
        MemoryStream stream = new MemoryStream();
        try
        {
            BinaryStreamWriter2 writer = new BinaryStreamWriter2((Stream)stream, true);
            try
            {
                writer.WriteUInt16(12);
                writer.WriteUInt16(0);
                writer.WriteFixed32(0u);
                writer.WriteFixed32(language);
                writer.WriteFixed32((uint)ranges.Length);
                for (int i = 0; i < ranges.Length; i++)
                {
                    writer.WriteFixed32(ranges[i].StartCode);
                    writer.WriteFixed32(ranges[i].EndCode);
                    writer.WriteFixed32(ranges[i].StartGlyphId);
                }
                b = (uint)stream.Position;
                writer.SetPosition(4L);
                writer.WriteFixed32(b);
            }
            finally
            {
                ((IDisposable)writer).Dispose();
            }

            stream.Close();
            a = stream.ToArray();
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    /// <summary>
    /// A code inside a range maps to StartGlyphId plus its distance from StartCode: code 67 in
    /// 65..70 with start glyph 10 gives 12. The scan stops at the first range that starts after id,
    /// which relies on ascending order. A miss returns 0.
    /// </summary>
    public override uint ComputeOffset(uint id)
    {
        for (int i = 0; i < ranges.Length; i++)
        {
            if (id >= ranges[i].StartCode && id <= ranges[i].EndCode)
            {
                return ranges[i].StartGlyphId + id - ranges[i].StartCode;
            }
            if (id < ranges[i].EndCode && id < ranges[i].StartCode)
            {
                break;
            }
        }
        return 0u;
    }

    public override List<uint> __n7a48ca671349c303325edad2()
    {
        List<uint> result = new List<uint>();
        for (int i = 0; i < ranges.Length; i++)
        {
            RangeEntry range = ranges[i];
            uint end = range.EndCode;
            for (uint code = range.StartCode; code <= end; code++)
            {
                result.Add(code);
            }
        }
        return result;
    }

    /// <summary>
    /// Walks the sorted codes and closes a range when the next code is absent or maps to a glyph
    /// other than the expected next one. Example: {65→10, 66→11, 67→20} gives 65..66 from 10 and
    /// 67..67 from 20. An empty map gives no ranges.
    /// </summary>
    private void BuildRanges(Format4CmapSubtable a)
    {
        language = 0u;
        RangeEntry current;
        SortedList<uint, uint> glyphMap = a.GetGlyphMap();
        List<RangeEntry> list = new List<RangeEntry>();
        bool startNew = true;
        current = new RangeEntry();
        foreach (uint code in glyphMap.Keys)
        {
            if (startNew)
            {
                startNew = false;
                list.Add(new RangeEntry());
                current = list[list.Count - 1];
                current.StartCode = code;
                current.StartGlyphId = glyphMap[code];
            }
            uint expectedGlyph = current.StartGlyphId + (code - current.StartCode) + 1u;
            if (!glyphMap.ContainsKey(code + 1u) || glyphMap[code + 1u] != expectedGlyph)
            {
                current.EndCode = code;
                startNew = true;
            }
        }
        ranges = list.ToArray();
    }

    private sealed class RangeEntry
    {
        public uint StartCode;
        public uint EndCode;
        public uint StartGlyphId;
    }
}
