/*
 * Holds one character-to-glyph subtable in the 16-bit segment layout (endCode, startCode, idDelta,
 * idRangeOffset and glyph id arrays) and moves it between two forms. Visit parses the segment
 * arrays from the reader. ResetState then expands every segment except the last into the sorted
 * glyphMap and marks the owning table stream-backed. That flag decides which form GetIndex and
 * GetIndices read: the parsed arrays before ResetState, glyphMap after it. ApplyPair and
 * ApplyIndex edit glyphMap. GetRawData writes glyphMap back out, either as a table with one code
 * per segment or, for large or wide maps, through SegmentedCoverageTable.
 */
using System;
using System.Collections.Generic;

internal sealed class CmapSubtable : PlatformEncodingRecord
{
    private ushort segCount;

    private ushort[] endCodes;

    private ushort[] startCodes;

    private ushort[] idDeltas;

    private ushort[] glyphIds;

    private ushort[] idRangeOffsets;

    private BlockDirectory.EntryRecord descriptor;

    /// <summary>
    /// Code-to-glyph pairs kept sorted by code. Keys may exceed 16 bits, and because the list is
    /// sorted the last key is always the largest, which GetRawData relies on.
    /// </summary>
    private System.Collections.Generic.SortedList<uint, uint> glyphMap = new SortedList<uint, uint>();

    internal CmapSubtable(BlockDirectory owner) : base((ushort)3, (ushort)1, owner)
    {
    }

    internal CmapSubtable(ushort platformId, ushort encodingId, BlockDirectory owner) : base(platformId, encodingId, owner)
    {
    }

    internal override void Visit(BigEndianReader5 reader)
    {
        int i, j, k, m, n, glyphIdCount;
        // The format word is not read here, so the reader must already sit just past it. Length,
        // segCountX2 and the three search fields follow, and only length and the segment count are
        // kept.
        ushort length = reader.ReadUInt16();
        reader.ReadUInt16();
        // The file stores twice the segment count, so halving it gives the size of each array.
        this.segCount = (ushort)(reader.ReadUInt16() / 2);
        reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadUInt16();
        this.endCodes = new ushort[(int)this.segCount];
        for (i = 0; i < this.endCodes.Length; i++)
        {
            this.endCodes[i] = reader.ReadUInt16();
        }

        // Skips the reserved pad word that separates the endCode array from the startCode array.
        reader.ReadUInt16();
        this.startCodes = new ushort[(int)this.segCount];
        this.idDeltas = new ushort[(int)this.segCount];
        this.idRangeOffsets = new ushort[(int)this.segCount];
        for (j = 0; j < this.startCodes.Length; j++)
        {
            this.startCodes[j] = reader.ReadUInt16();
        }

        for (k = 0; k < this.idDeltas.Length; k++)
        {
            this.idDeltas[k] = reader.ReadUInt16();
        }

        for (m = 0; m < this.idRangeOffsets.Length; m++)
        {
            this.idRangeOffsets[m] = reader.ReadUInt16();
        }

        // The bytes left after the 16 header and pad bytes and the four arrays of segCount words
        // are glyph ids. For example, length 64 with 4 segments gives (64 - 48) / 2 = 8 ids. A
        // length too short to hold the arrays would give a negative count, so it is clamped to
        // zero.
        glyphIdCount = (int)(length - (8 * this.segCount + 16)) / 2;
        if (glyphIdCount < 0)
        {
            glyphIdCount = 0;
        }

        this.glyphIds = new ushort[glyphIdCount];
        for (n = 0; n < glyphIdCount; n++)
        {
            this.glyphIds[n] = reader.ReadUInt16();
        }

        // Base handling runs only after the whole subtable body has been consumed.
        base.Visit(reader);
    }

    /// <summary>
    /// The first pair for a code wins. A later pair for the same code, including the 0xFFFF
    /// sentinel added by GetRawData, never overwrites an existing mapping.
    /// </summary>
    internal override void ApplyPair(uint code, uint glyph)
    {
        if (!this.glyphMap.ContainsKey(code))
        {
            this.glyphMap.Add(code, glyph);
        }
    }

    /// <summary>
    /// Only the low 16 bits of the code select the key to remove, so 0x10041 removes key 0x41.
    /// </summary>
    internal override void ApplyIndex(uint code)
    {
        this.glyphMap.Remove((uint)(ushort)code);
    }

    internal override void GetRawData(out byte[] data, out uint length)
    {
        ByteSink writer;
        int count;
        System.IO.MemoryStream stream;
        int index;
        ushort searchRange;
        bool hasWideCodes = false;
        // Keys are sorted, so the last key alone shows whether any code needs more than 16 bits.
        if (this.glyphMap.Count > 0)
        {
            hasWideCodes = (this.glyphMap.Keys[this.glyphMap.Count - 1] > 65535u);
        }

        count = this.glyphMap.Count;
        // `|` binds tighter than `&&`. The segmented path runs when there are more than 6551 codes
        // or any wide code, and only if ApplyDescriptor has supplied a descriptor. Otherwise the
        // compact writer below runs.
        if (count > 6551L | hasWideCodes && this.descriptor != null)
        {
            SegmentedCoverageTable segmented = new SegmentedCoverageTable(this);
            segmented.GetRawData(out data, out length);
            // After the segmented table has produced its bytes, it replaces this subtable as the
            // descriptor's block.
            this.descriptor.SetBlock(segmented);
            return;
        }

        stream = new System.IO.MemoryStream();
        try
        {
            writer = new ByteSink((System.IO.Stream)stream, true);
            try
            {
                // The header is format 4, then a length placeholder that is patched at the end,
                // then language 0.
                writer.WriteUInt16(4);
                writer.WriteUInt16(0);
                writer.WriteUInt16(0);
                // The 0xFFFF end sentinel is added to glyphMap itself, so the map keeps it after
                // this call. GetIndices strips it again.
                this.ApplyPair(65535u, 0u);
                count = this.glyphMap.Count;
                writer.WriteUInt16((ushort)(count * 2));
                // searchRange is twice the largest power of two not above the segment count. With
                // 5 segments, floor(log2 5) = 2, so searchRange = 2 * 4 = 8, entrySelector =
                // log2(4) = 2 and rangeShift = 10 - 8 = 2.
                searchRange = (ushort)(2d * System.Math.Pow(2d, System.Math.Floor(System.Math.Log((double)count, 2d))));
                writer.WriteUInt16(searchRange);
                writer.WriteUInt16((ushort)System.Math.Log((double)(searchRange / 2f), 2d));
                writer.WriteUInt16((ushort)(2 * count - searchRange));
                // Each code forms its own segment, so the endCode and startCode arrays hold the
                // same values and every idDelta written below is zero.
                foreach (uint code in this.glyphMap.Keys)
                {
                    ushort endCode = (ushort)code;
                    writer.WriteUInt16(endCode);
                }

                writer.WriteUInt16(0);
                foreach (uint code in this.glyphMap.Keys)
                {
                    ushort startCode = (ushort)code;
                    writer.WriteUInt16(startCode);
                }

                foreach (uint code in this.glyphMap.Keys)
                {
                    writer.WriteUInt16(0);
                }

                index = 0;
                foreach (uint code in this.glyphMap.Keys)
                {
                    int rangeOffset = (count - index + index) * 2;
                    writer.WriteUInt16((ushort)rangeOffset);
                    index++;
                }

                // One glyph id per segment in key order, each truncated to 16 bits.
                foreach (uint code in this.glyphMap.Keys)
                {
                    ushort key = (ushort)code;
                    ushort glyph = (ushort)this.glyphMap[(uint)key];
                    writer.WriteUInt16(glyph);
                }

                // The total byte count is written back over the placeholder at offset 2.
                length = (ushort)stream.Position;
                writer.SetPosition(2L);
                writer.WriteUInt16((ushort)length);
            }
            finally
            {
                if (writer != null)
                {
                    ((System.IDisposable)writer).Dispose();
                }
            }

            stream.Close();
            data = stream.ToArray();
        }
        finally
        {
            if (stream != null)
            {
                ((System.IDisposable)stream).Dispose();
            }
        }
    }

    /// <summary>
    /// Before ResetState the lookup walks the parsed segments. After it, only glyphMap is
    /// consulted, keyed by the low 16 bits of the code. A code not found gives 0.
    /// </summary>
    public override uint GetIndex(uint code)
    {
        if (this.GetOwnerTable().IsStreamBacked())
        {
            if (this.glyphMap.ContainsKey((uint)(ushort)code))
            {
                return (ushort)this.glyphMap[(uint)(ushort)code];
            }
        }
        else
        {
            for (int segment = 0; segment < this.segCount; segment++)
            {
                if (code <= this.endCodes[segment] && this.startCodes[segment] <= code)
                {
                    if (this.idRangeOffsets[segment] > 0)
                    {
                        // The index into glyphIds is measured from this segment's idRangeOffset
                        // slot. With 4 segments, segment 1, idRangeOffset 8 and code = startCode +
                        // 2, the index is 4 + 2 - 3 = 3. A glyph of zero stays zero, and any other
                        // glyph gets idDelta added modulo 65536.
                        int glyphIndex = (int)(this.idRangeOffsets[segment] / 2 + (long)(ulong)(code - this.startCodes[segment]) - (this.segCount - segment));
                        if (glyphIndex >= 0 && glyphIndex < this.glyphIds.Length)
                        {
                            uint rawGlyph = (uint)this.glyphIds[glyphIndex];
                            return rawGlyph == 0u ? 0u : (rawGlyph + (uint)this.idDeltas[segment]) & 65535u;
                        }
                    }
                    else
                    {
                        // A zero idRangeOffset maps the code directly as (idDelta + code) modulo
                        // 65536. For example, delta 65533 and code 5 give 2.
                        return (uint)this.idDeltas[segment] + code & 65535u;
                    }
                }
                else if (code <= this.endCodes[segment])
                {
                    break;
                }
            }
        }

        return 0u;
    }

    public override System.Collections.Generic.List<uint> GetIndices()
    {
        System.Collections.Generic.List<uint> codes = new System.Collections.Generic.List<uint>();
        int segment;
        ushort code;
        if (this.GetOwnerTable().IsStreamBacked())
        {
            foreach (uint key in this.glyphMap.Keys)
            {
                ushort shortKey = (ushort)key;
                codes.Add((uint)shortKey);
            }

            // Drops the 0xFFFF sentinel that GetRawData inserts.
            if (codes.Count != 0L && codes[codes.Count - 1] == 65535u)
            {
                codes.RemoveAt(codes.Count - 1);
            }
        }
        else
        {
            // The last parsed segment is treated as the terminating sentinel and is skipped.
            for (segment = 0; segment < this.segCount - 1; segment++)
            {
                for (code = this.startCodes[segment]; code <= this.endCodes[segment]; code++)
                {
                    codes.Add((uint)code);
                }
            }
        }

        return codes;
    }

    /// <summary>
    /// Must run after Visit. It expands each parsed segment except the last into glyphMap, using
    /// the same arithmetic as GetIndex. It then marks the owner stream-backed, which switches
    /// GetIndex and GetIndices over to the map.
    /// </summary>
    internal override void ResetState()
    {
        int glyph = 0;
        for (int segment = 0; segment < this.segCount - 1; segment++)
        {
            for (ushort code = this.startCodes[segment]; code <= this.endCodes[segment]; code++)
            {
                char character = (char)code;
                if (this.idRangeOffsets[segment] > 0)
                {
                    glyph = this.idRangeOffsets[segment] / 2 + (character - this.startCodes[segment]) - (this.segCount - segment);
                    if (glyph >= 0 && glyph < this.glyphIds.Length)
                    {
                        glyph = this.glyphIds[glyph];
                        if (glyph != 0)
                        {
                            glyph = (glyph + this.idDeltas[segment]) % 65536;
                        }
                    }
                    else
                    {
                        glyph = 0;
                    }
                }
                else
                {
                    glyph = (this.idDeltas[segment] + character) % 65536;
                }

                // ApplyPair keeps existing entries, so codes already in glyphMap are not
                // overwritten.
                this.ApplyPair(character, (ushort)glyph);
            }
        }

        this.GetOwnerTable().SetStreamBacked(true);
    }

    internal System.Collections.Generic.SortedList<uint, uint> GetGlyphMap()
    {
        return this.glyphMap;
    }

    internal override void ApplyDescriptor(BlockDirectory.EntryRecord value)
    {
        this.descriptor = value;
    }
}
