/*
 * Parses and builds a format 4 code-to-glyph subtable. Read fills parallel segment arrays (end
 * codes, start codes, deltas, range offsets) and the trailing glyph id array. GetGlyphIndex
 * searches those arrays, or, when d().msz() is true, looks the code up in glyphMap instead.
 * AddGlyph fills glyphMap. Write turns that map into one single-code segment per entry, so what
 * Write emits does not depend on what Read parsed.
 */
using System;

internal sealed class CmapFormat4Subtable : CmapSubtable {
    private ushort segmentCount;
    private ushort[] endCodes;
    private ushort[] startCodes;
    private ushort[] idDeltas;
    private ushort[] glyphIds;
    private ushort[] rangeOffsets;
    /// <summary>
    /// Keyed by character code. SortedList keeps the keys ascending, and Write depends on that
    /// because segments must be ordered by end code.
    /// </summary>
    private System.Collections.SortedList glyphMap = new System.Collections.SortedList();
    /// <summary>
    /// Defaults to platform 3 and encoding 1, which the cmap spec defines as Windows Unicode BMP.
    /// </summary>
    internal CmapFormat4Subtable(CmapHeader2 header) : base((ushort)3, (ushort)1, header) {
    }
    internal CmapFormat4Subtable(ushort platformId, ushort encodingId, CmapHeader2 header) : base(platformId, encodingId, header) {
    }
    internal override void Read(DataReader reader) {
        ushort length = reader.ihl();
        // Skips the language field.
        reader.ihl();
        // The stored value is the segment count doubled, so it is halved here.
        segmentCount = (ushort)(reader.ihl() / 2);
        // Skips searchRange, entrySelector and rangeShift; lookups scan the segments linearly and
        // do not need them.
        reader.ihl();
        reader.ihl();
        reader.ihl();
        endCodes = new ushort[segmentCount];
        for (int i = 0; i < endCodes.Length; i++) {
            endCodes[i] = reader.ihl();
        }
        // Skips the reserved pad word between the end codes and the start codes.
        reader.ihl();
        startCodes = new ushort[segmentCount];
        idDeltas = new ushort[segmentCount];
        rangeOffsets = new ushort[segmentCount];
        for (int i = 0; i < startCodes.Length; i++) {
            startCodes[i] = reader.ihl();
        }
        for (int i = 0; i < idDeltas.Length; i++) {
            idDeltas[i] = reader.ihl();
        }
        for (int i = 0; i < rangeOffsets.Length; i++) {
            rangeOffsets[i] = reader.ihl();
        }
        // The fixed fields take 16 bytes and the four arrays take 2*segmentCount bytes each. For
        // example, length 100 with 5 segments leaves (100-56)/2 = 22 glyph ids. A negative result
        // clamps to 0.
        int glyphCount = Math.Max(0, (length - (8 * segmentCount + 16)) / 2);
        glyphIds = new ushort[glyphCount];
        for (int i = 0; i < glyphCount; i++) {
            glyphIds[i] = reader.ihl();
        }
        base.Read(reader);
    }
    public override void AddGlyph(ushort code, ushort glyph) {
        // The first glyph added for a code wins, and later duplicates are ignored.
        if (!glyphMap.ContainsKey(code)) {
            glyphMap.Add(code, glyph);
        }
    }
    internal override void Write(out byte[] data, out uint length) {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
            using (BinaryStreamWriter writer = new BinaryStreamWriter(stream, true)) {
                writer.WriteUInt16((ushort)4);
                writer.WriteUInt16((ushort)0);
                writer.WriteUInt16((ushort)0);
                // Adds the required 0xFFFF terminator, mapped to glyph 0, unless it is already
                // mapped. This entry stays in glyphMap after Write returns.
                AddGlyph((ushort)65535, (ushort)0);
                int count = glyphMap.Count;
                writer.WriteUInt16((ushort)(count * 2));
                // For 5 entries, floor(log2 5) = 2, so searchRange = 8, entrySelector = 2 and
                // rangeShift = 10 - 8 = 2.
                ushort searchRange = (ushort)(2d * Math.Pow(2d, Math.Floor(Math.Log(count, 2d))));
                writer.WriteUInt16(searchRange);
                writer.WriteUInt16((ushort)Math.Log(searchRange / 2f, 2d));
                writer.WriteUInt16((ushort)(2 * count - searchRange));
                foreach (ushort code in glyphMap.Keys) {
                    writer.WriteUInt16(code);
                }
                writer.WriteUInt16((ushort)0);
                foreach (ushort code in glyphMap.Keys) {
                    writer.WriteUInt16(code);
                }
                foreach (ushort code in glyphMap.Keys) {
                    writer.WriteUInt16((ushort)0);
                }
                int index = 0;
                // Each offset spans the remaining range-offset words plus the glyph entries before
                // this one: (count-index)*2 + index*2 = 2*count bytes, which lands on the entry's
                // own glyph id.
                foreach (ushort code in glyphMap.Keys) {
                    writer.WriteUInt16((ushort)((count - index) * 2 + index * 2));
                    index++;
                }
                foreach (ushort code in glyphMap.Keys) {
                    writer.WriteUInt16((ushort)glyphMap[code]);
                }
                // The length is known only after every array is written, so it is patched in at
                // byte offset 2 afterwards.
                length = (ushort)stream.Position;
                writer.SetPosition(2L);
                writer.WriteUInt16((ushort)length);
            }
            stream.Close();
            data = stream.ToArray();
        }
    }
    public override int GetGlyphIndex(int code) {
        if (d().msz()) {
            if (glyphMap.ContainsKey((ushort)code)) {
                return (ushort)glyphMap[(ushort)code];
            }
        } else {
            for (int segment = 0; segment < segmentCount; segment++) {
                // Segments are ordered by end code. The first segment whose end reaches the code
                // either contains it or shows that the code falls in a gap, so the scan stops
                // there.
                if (code <= endCodes[segment] && startCodes[segment] <= code) {
                    if (rangeOffsets[segment] > 0) {
                        // The range offset counts bytes from this rangeOffsets slot. Halving it
                        // gives words, and subtracting the remaining slots (segmentCount -
                        // segment) rebases the index into glyphIds. For example, with 2 segments,
                        // segment 0 and offset 4: 2 + (code-start) - 2 = code - start.
                        int glyphIndex = rangeOffsets[segment] / 2 + (code - startCodes[segment]) - (segmentCount - segment);
                        if (glyphIndex >= 0 && glyphIndex < glyphIds.Length) {
                            // Glyph 0 means missing and is returned as 0. Any other id gets the
                            // delta added, wrapping at 65536.
                            return glyphIds[glyphIndex] != 0 ? (glyphIds[glyphIndex] + idDeltas[segment]) % 65536 : 0;
                        }
                    } else {
                        // Without a range offset the delta is applied to the code directly. For
                        // example, code 65 with delta 65507 gives 65572 % 65536 = 36.
                        return (idDeltas[segment] + code) % 65536;
                    }
                } else if (code <= endCodes[segment]) {
                    break;
                }
            }
        }
        return 0;
    }
}
