/*
 * Maps character codes to glyph indices through an array of segments. Each segment is a run of
 * consecutive codes whose glyph indices also rise by one per code. Visit reads the segments from a
 * reader, and BuildSegments builds them from another subtable's sorted glyph map. GetRawData
 * writes them back out under format number 12, filling in the length last. GetIndex and GetIndices
 * both walk the segments in array order.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Character to glyph mapping that stores its entries as segments of consecutive codes.
/// </summary>
internal sealed class SegmentedCoverageTable : PlatformEncodingRecord
{
    private CoverageSegment[] _segments;
    private uint _language;

    internal SegmentedCoverageTable(ushort platformId, ushort encodingId, BlockDirectory owner)
        : base(platformId, encodingId, owner)
    {
    }

    internal SegmentedCoverageTable(CmapSubtable table)
        : base(table.GetPlatformId(), table.GetEncodingId(), table.GetOwnerTable())
    {
        this.BuildSegments(table);
    }

    internal override void Visit(BigEndianReader5 reader)
    {
        // table length, recomputed when written
        reader.ReadUInt32();
        this._language = reader.ReadUInt32();
        // Each segment is read as three 32-bit values, start code, end code and start glyph, in
        // the same order GetRawData writes them.
        uint segmentCount = reader.ReadUInt32();

        this._segments = new CoverageSegment[(int)segmentCount];
        for (int i = 0; i < segmentCount; i++)
        {
            this._segments[i] = new CoverageSegment();
            this._segments[i].startCode = reader.ReadUInt32();
            this._segments[i].endCode = reader.ReadUInt32();
            this._segments[i].startGlyph = reader.ReadUInt32();
        }

        base.Visit(reader);
    }

    internal override void GetRawData(out byte[] data, out uint size)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (ByteSink writer = new ByteSink(stream, true))
            {
                writer.WriteUInt16(12); // format
                writer.WriteUInt16(0); // reserved
                // This placeholder is overwritten after the segments are written, once the stream
                // position gives the total size.
                writer.WriteOffset(0u); // length, written below
                writer.WriteOffset(this._language);
                writer.WriteOffset((uint)this._segments.Length);

                for (int i = 0; i < this._segments.Length; i++)
                {
                    writer.WriteOffset(this._segments[i].startCode);
                    writer.WriteOffset(this._segments[i].endCode);
                    writer.WriteOffset(this._segments[i].startGlyph);
                }

                size = (uint)stream.Position;

                // Position 4 lies just past the two 16-bit fields, where the placeholder length
                // was written.
                writer.SetPosition(4L);
                writer.WriteOffset(size);
            }

            // MemoryStream.ToArray still returns the buffer after the stream is closed.
            stream.Close();
            data = stream.ToArray();
        }
    }

    public override uint GetIndex(uint code)
    {
        for (int i = 0; i < this._segments.Length; i++)
        {
            // Inside a segment the glyph is offset from its start glyph: with start code 65, end
            // code 67 and start glyph 10, code 66 maps to 10 + 66 - 65 = 11.
            if (code >= this._segments[i].startCode && code <= this._segments[i].endCode)
            {
                return this._segments[i].startGlyph + code - this._segments[i].startCode;
            }

            // For a segment whose start is not above its end, this holds exactly when the code
            // lies before the segment. With segments in ascending code order no later segment can
            // contain it, so the search stops and returns 0, the result for any unmapped code.
            if (code < this._segments[i].endCode && code < this._segments[i].startCode)
            {
                break;
            }
        }

        return 0u;
    }

    /// <inheritdoc />
    public override List<uint> GetIndices()
    {
        List<uint> result = new List<uint>();

        for (int i = 0; i < this._segments.Length; i++)
        {
            CoverageSegment segment = this._segments[i];
            // Collects every character code covered by the segments, in segment order, rather than
            // the glyph indices.
            for (uint code = segment.startCode; code <= segment.endCode; code++)
            {
                result.Add(code);
            }
        }

        return result;
    }

    /// <summary>
    /// Walks the glyph map's keys in ascending order and extends the current segment while the next
    /// code exists and maps to the next glyph. For example, 65→3, 66→4, 67→9 gives segments 65–66
    /// from glyph 3 and 67–67 from glyph 9, because 67 maps to 9 instead of the expected 5. An
    /// empty map gives no segments.
    /// </summary>
    private void BuildSegments(CmapSubtable table)
    {
        // Segments built here always carry language 0.
        this._language = 0u;
        CoverageSegment segment;

        SortedList<uint, uint> glyphMap = table.GetGlyphMap();
        List<CoverageSegment> segments = new List<CoverageSegment>();
        bool startNewSegment = true;
        segment = new CoverageSegment();

        foreach (uint code in glyphMap.Keys)
        {
            if (startNewSegment)
            {
                startNewSegment = false;
                segments.Add(new CoverageSegment());
                segment = segments[segments.Count - 1];
                segment.startCode = code;
                segment.startGlyph = glyphMap[code];
            }

            // This is the glyph that code + 1 would need to stay in the same segment.
            uint nextGlyph = segment.startGlyph + (code - segment.startCode) + 1u;
            if (!glyphMap.ContainsKey(code + 1u) || glyphMap[code + 1u] != nextGlyph)
            {
                segment.endCode = code;
                startNewSegment = true;
            }
        }

        this._segments = segments.ToArray();
    }

    private sealed class CoverageSegment
    {
        // first character code of the segment
        public uint startCode;

        // last character code of the segment
        public uint endCode;

        // glyph index of the first character code
        public uint startGlyph;
    }
}
