/// <summary>
/// Maps character codes to glyph numbers through a high-byte sub-header table laid out like the
/// TrueType cmap format 2 subtable. WriteTo must run first: it fills subHeaderKeys, the segments
/// and one glyphIds array spanning every segment's range, starting at baseOffset. GetOffset then
/// picks a segment from the code's first byte and indexes glyphIds from that segment's stored
/// offset.
/// </summary>
internal sealed class DoubleByteCmap : NameRecord2
{
    /// <summary>
    /// One entry per distinct key value; GetOffset selects an entry by key / 8.
    /// </summary>
    private DoubleByteCmap.Segment[] segments;

    private ushort[] glyphIds;

    private long baseOffset;

    private int[] subHeaderKeys = new int[256];

    internal DoubleByteCmap(ushort platformId, ushort encodingId, CodecOptions options)
        : base(platformId, encodingId, options)
    {
    }

    internal override void WriteTo(RecordWriter6 reader)
    {
        reader.jpb();
        reader.jpb();
        int index;
        long position, maxEnd;

        // Distinct key values set the segment count, not the 256 keys: keys of only 0 and 8 give
        // two segments.
        System.Collections.Hashtable distinctKeys = new System.Collections.Hashtable();
        for (int keyIndex = 0; keyIndex < 256; keyIndex++)
        {
            subHeaderKeys[keyIndex] = reader.jpb();
            distinctKeys[subHeaderKeys[keyIndex]] = null;
        }
        this.segments = new Segment[distinctKeys.Count];

        baseOffset = reader.v() - 1L;
        maxEnd = 0L;
        for (index = 0; index < this.segments.Length; index++)
        {
            this.segments[index] = new Segment();
            this.segments[index].startCode = reader.jpb();
            this.segments[index].rangeLength = reader.jpb();
            this.segments[index].idDelta = reader.joz();
            this.segments[index].idRangeOffset = reader.jpb();
            // idRangeOffset counts from the start of its own word, two bytes back.
            this.segments[index].dataOffset = reader.d() - 2;
            // Example: dataOffset 100, idRangeOffset 20 and rangeLength 5 span offsets 120 to 130.
            long start = this.segments[index].dataOffset + this.segments[index].idRangeOffset;
            long end = start + this.segments[index].rangeLength * 2;
            if (start < baseOffset)
            {
                baseOffset = start;
            }
            if (end > maxEnd)
            {
                maxEnd = end;
            }
        }
        // A range cut back here leaves its tail outside glyphIds, and GetOffset returns 0 for
        // codes in that tail.
        if (maxEnd > reader.v())
        {
            maxEnd = reader.v();
        }
        glyphIds = new ushort[(maxEnd - baseOffset) / 2L];
        reader.d(baseOffset);
        for (position = 0L; position < (long)glyphIds.Length; position++)
        {
            glyphIds[(int)position] = reader.jpb();
        }
        base.WriteTo(reader);
    }

    public override int GetOffset(int charCode)
    {
        int glyph;
        Segment segment;
        byte lowByte;
        // Codes up to 0xFF become their byte followed by 0, so they too take the two-byte branch
        // below.
        byte[] bytes = charCode > 0xFF ? new byte[] { (byte)(charCode >> 8), (byte)charCode } : new byte[] { (byte)charCode, 0 };
        if (!IsNotUnicode())
        {
            bytes = EncodeChar((char)charCode);
        }
        byte highByte = bytes[0];
        int segmentIndex;
        if (bytes.Length > 1)
        {
            segmentIndex = subHeaderKeys[highByte] / 8;
            // Key 0 marks a single-byte code, which is looked up by its first byte in segment 0.
            if (segmentIndex == 0)
            {
                lowByte = highByte;
            }
            else
            {
                lowByte = bytes[1];
            }
        }
        else
        {
            segmentIndex = 0;
            lowByte = highByte;
        }
        if (segmentIndex < 0 || segmentIndex >= this.segments.Length)
        {
            return 0;
        }
        segment = this.segments[segmentIndex];
        if (segment.startCode <= lowByte && lowByte < segment.startCode + segment.rangeLength)
        {
            // With the segment above, baseOffset 100, startCode 0x40 and lowByte 0x42, the index
            // is (100 + 20 - 100) / 2 + 2 = 12.
            long glyphIndex = (segment.dataOffset + (long)(ulong)segment.idRangeOffset - baseOffset) / 2L + (lowByte - segment.startCode);
            if (glyphIndex < 0L || glyphIndex >= (long)glyphIds.Length)
            {
                return 0;
            }
            glyph = glyphIds[(int)glyphIndex];
            // Zero stays zero; other glyphs add idDelta modulo 65536, so 65530 plus 10 gives 4.
            if (glyph != 0)
            {
                glyph += segment.idDelta;
                glyph %= 65536;
            }
            return glyph;
        }
        return 0;
    }

    private struct Segment
    {
        public ushort startCode;

        public ushort rangeLength;

        public short idDelta;

        public ushort idRangeOffset;

        public long dataOffset;
    }
}
