/*
 * Maps character codes to glyph indices: a 256-entry key table picks a segment, and that segment's
 * start code, length, delta and offset select an entry in one shared glyph-ID array. Load must
 * fill all three arrays before GetGlyphIndex can work, and BuildCharMap runs every 16-bit code
 * through GetGlyphIndex.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SegmentedCharMap : CharacterMapBase
{
    #region Fields

    private struct Segment
    {
        public ushort StartCode;
        public ushort Length;
        public short IdDelta;
        public ushort IdRangeOffset;
        public long GlyphArrayOffset;
    }

    private SegmentedCharMap.Segment[] segments;
    private ushort[] glyphIds;
    private long glyphIdStart;
    /// <summary>
    /// Indexed by a code's first byte; each stored value divided by 8 is a segment index.
    /// </summary>
    private int[] subHeaderKeys = new int[256];

    #endregion

    #region Constructors

    public SegmentedCharMap(ushort platformId, ushort encodingId, GlyphInput input) : base(platformId, encodingId, input) {
    }

    #endregion

    #region Methods

    internal override void Load(BigEndianReader reader) {
        reader.ReadBigEndianUInt16();
        reader.ReadBigEndianUInt16();
        int segmentIndex, keyIndex;
        long glyphIndex, arrayEnd;
        // Used as a set: the number of distinct keys gives the segment count, so repeated keys
        // share one segment.
        Dictionary<int, object> distinctKeys = new Dictionary<int, object>();
        for (keyIndex = 0; keyIndex < 256; keyIndex++) {
            this.subHeaderKeys[keyIndex] = reader.ReadBigEndianUInt16();
            distinctKeys[this.subHeaderKeys[keyIndex]] = null;
        }

        this.segments = new SegmentedCharMap.Segment[distinctKeys.Count];
        // Starts near the stream end so the lowest range start always replaces it; arrayEnd starts
        // at zero for the same reason.
        this.glyphIdStart = reader.GetStream().Length - 1L;
        arrayEnd = 0L;
        for (segmentIndex = 0; segmentIndex < this.segments.Length; segmentIndex++) {
            this.segments[segmentIndex] = default(SegmentedCharMap.Segment);
            this.segments[segmentIndex].StartCode = reader.ReadBigEndianUInt16();
            this.segments[segmentIndex].Length = reader.ReadBigEndianUInt16();
            this.segments[segmentIndex].IdDelta = reader.ReadBigEndianInt16();
            this.segments[segmentIndex].IdRangeOffset = reader.ReadBigEndianUInt16();
            // idRangeOffset counts from the start of its own word, two bytes back.
            this.segments[segmentIndex].GlyphArrayOffset = reader.GetStream().Position - 2L;
            // Each range runs Length words from its offset word; for example, starts 502 and 506
            // with lengths 2 and 3 end at 506 and 512.
            long rangeStart = this.segments[segmentIndex].GlyphArrayOffset + (long)this.segments[segmentIndex].IdRangeOffset;
            long rangeEnd = rangeStart + (long)(this.segments[segmentIndex].Length * 2);
            if (rangeStart < this.glyphIdStart) {
                this.glyphIdStart = rangeStart;
            }

            if (rangeEnd > arrayEnd) {
                arrayEnd = rangeEnd;
            }
        }

        // One array spans every segment's range: (512 - 502) / 2 = 5 entries in the example above.
        this.glyphIds = new ushort[(arrayEnd - this.glyphIdStart) / 2L];
        reader.GetStream().Seek(this.glyphIdStart, SeekOrigin.Begin);
        for (glyphIndex = 0L; glyphIndex < (long)this.glyphIds.Length; glyphIndex++) {
            this.glyphIds[glyphIndex] = reader.ReadBigEndianUInt16();
        }

        base.Load(reader);
    }

    public override int GetGlyphIndex(int code) {
        int glyph;
        SegmentedCharMap.Segment segment;
        byte secondByte;
        // Codes above 0xFF split into their high byte then their low byte; smaller codes become
        // the byte followed by zero.
        byte[] bytes = code > 0xFF ? new byte[] { (byte)(code >> 8), (byte)code } : new byte[] { (byte)code, 0 };
        if (!base.kot()) {
            bytes = this.d(code);
        }

        byte firstByte = bytes[0];
        int subHeader;
        if (bytes.Length > 1) {
            // Key 0 selects segment 0 and looks up the first byte itself; for example, 0x8140 with
            // key 8 uses segment 1 and byte 0x40.
            subHeader = this.subHeaderKeys[(int)firstByte] / 8;
            if (subHeader == 0) {
                secondByte = firstByte;
            }
            else {
                secondByte = bytes[1];
            }
        }
        else {
            subHeader = 0;
            secondByte = firstByte;
        }

        if (subHeader < 0 || subHeader >= this.segments.Length) {
            return 0;
        }

        segment = this.segments[subHeader];
        if (segment.StartCode <= secondByte && secondByte < segment.StartCode + segment.Length) {
            // The absolute offset becomes an index into the shared array: with offset 500,
            // IdRangeOffset 2 and glyphIdStart 502, byte 0x41 at StartCode 0 reads entry 65.
            long glyphIdIndex = (segment.GlyphArrayOffset + (long)segment.IdRangeOffset-this.glyphIdStart)/2L + (secondByte - segment.StartCode);
            if (glyphIdIndex < 0L || glyphIdIndex >= (long)this.glyphIds.Length) {
                return 0;
            }

            glyph = (int) this.glyphIds[glyphIdIndex];
            // A stored zero means no glyph and skips the delta.
            if (glyph != 0) {
                glyph += (int)segment.IdDelta;
                glyph %= 65536;
            }

            return glyph;
        }

        return 0;
    }

    internal override CharMap BuildCharMap(CharMapSource source) {
        char ch;
        CharMap map = new CharMap(((FontFile)this.d()).ihw());
        // A char never exceeds 65535, so only the break below ends the loop before ch wraps back
        // to zero.
        for (ch = '\0'; ch <= 65535; ch= (char)((int)ch+1)) {
            int glyph = this.GetGlyphIndex(ch);
            if (glyph > 0) {
                Bounds bounds;
                ValuePair pair = source.d(glyph);
                bounds = new Bounds(ch, glyph, pair.index, pair.delta);
                map.d(bounds);
                // Mappings whose Top is zero are also passed to map.v.
                if (bounds.Top() == 0) {
                    map.v(bounds);
                }
            }

            if (ch >= '\uFFFF') {
                break;
            }
        }

        return map;
    }

    #endregion
}
