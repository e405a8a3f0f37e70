using System.Runtime.InteropServices;

/// <summary>
/// Maps character codes to glyph indices through sub-header keys and range mappings.
/// </summary>
internal sealed class GlyphClassLookup : NameRecordBase
{
    /// <summary>
    /// Range mappings to delta values.
    /// </summary>
    private RangeEntry[] segments;

    /// <summary>
    /// Array of glyph indexes.  Ushorts because glyph indices can never be &gt;65536 in a TrueType font file.
    /// </summary>
    private ushort[] glyphIndices;

    /// <summary>
    /// Stream position where the glyph index array starts.
    /// </summary>
    private long glyphArrayStart;

    /// <summary>
    /// The sub-header keys, one per high byte.
    /// </summary>
    private int[] subHeaderKeys = new int[256];

    /// <summary>
    /// Initializes a new instance of the <see cref="GlyphClassLookup" /> class.
    /// </summary>
    internal GlyphClassLookup(ushort offset, ushort length, RecordTable2 table) : base(offset, length, table)
    {
    }

    /// <summary>
    /// Reads the table.
    /// </summary>
    /// <param name="reader">The binary reader.</param>
    internal override void ReadFrom(BinaryStreamReader3 reader)
    {
        // Skips two 16-bit header fields that this lookup does not use.
        reader.ReadUInt16();
        reader.ReadUInt16();

        var ids = new System.Collections.Hashtable();
        for (var i = 0; i < 256; i++)
        {
            this.subHeaderKeys[i] = reader.ReadUInt16();
            // The hashtable keeps only distinct key values, so one segment is read for each
            // distinct sub-header key; 256 identical keys give a single segment.
            ids[this.subHeaderKeys[i]] = null;
        }

        this.segments = new RangeEntry[ids.Count];

        // Starts at the last stream position and is lowered to the smallest range start found
        // below.
        this.glyphArrayStart = reader.GetLength() - 1;

        long dataEnd = 0;
        // Build list of segment mappings from remainder of file
        for (int i = 0; i < this.segments.Length; i++)
        {
            this.segments[i] = new RangeEntry();
            this.segments[i].StartGlyph = reader.ReadUInt16();
            this.segments[i].GlyphCount = reader.ReadUInt16();
            this.segments[i].DeltaValue = reader.ReadInt16();
            this.segments[i].ValueOffset = reader.ReadUInt16();
            this.segments[i].CoverageOffset = reader.GetPosition() - 2;

            // ValueOffset counts from the start of its own word, two bytes back, which is the
            // position stored as CoverageOffset.
            long rangeStart = this.segments[i].CoverageOffset + this.segments[i].ValueOffset;
            // Each glyph entry is two bytes; for example offset 10, count 3 and word position 100
            // give a range from 110 to 116.
            long rangeEnd = rangeStart + (this.segments[i].GlyphCount * 2);
            if (rangeStart < this.glyphArrayStart)
            {
                this.glyphArrayStart = rangeStart;
            }

            if (rangeEnd > dataEnd)
            {
                dataEnd = rangeEnd;
            }
        }

        // Clamped to the stream length, so a range that points past the end does not read beyond
        // it. A negative result gives an empty array.
        long glyphCount = (System.Math.Min(dataEnd, reader.GetLength()) - this.glyphArrayStart) / 2;
        this.glyphIndices = new ushort[glyphCount > 0 ? (int)glyphCount : 0];

        // Reads back from the lowest range start, so every segment indexes into this single shared
        // array.
        reader.SetPosition(this.glyphArrayStart);
        for (long i = 0; i < this.glyphIndices.Length; i++)
        {
            this.glyphIndices[i] = reader.ReadUInt16();
        }

        base.ReadFrom(reader);
    }

    /// <summary>
    /// Gets the glyph index of a character code.
    /// </summary>
    /// <param name="charCode">The character code.</param>
    /// <returns>The glyph index, or 0 when not mapped.</returns>
    public override int __n9239fa412b6fa6567ddce7e7(int charCode)
    {
        var res = 0;
        // Takes the two low bytes of the code, high byte first; a code below 256 is its single
        // byte followed by 0.
        var byteArray = charCode > 0xFF ? new byte[] { (byte)(charCode >> 8), (byte)charCode } : new byte[] { (byte)charCode, 0 };

        if (this.IsUnicodeEncoding() == false)
        {
            byteArray = this.EncodeChar((char)charCode);
        }

        var first = byteArray[0];
        int seg;
        byte second;
        if (byteArray.Length > 1)
        {
            // Each key is the sub-header's byte offset, and each sub-header is 8 bytes, so
            // dividing by 8 gives the segment index, for example key 16 selects segment 2.
            seg = this.subHeaderKeys[first] / 8;
            if (seg == 0)
            {
                // Segment 0 maps single-byte codes, so the first byte is used as the low byte.
                second = first;
            }
            else
            {
                second = byteArray[1];
            }
        }
        else
        {
            seg = 0;
            second = first;
        }

        // A key that points past the segments read means the code is unmapped, and 0 is returned.
        if (seg < 0 || seg >= this.segments.Length)
        {
            return res;
        }

        var map = this.segments[seg];
        if (map.StartGlyph <= second && second < map.StartGlyph + map.GlyphCount)
        {
            // Found - this gives us an index into a glyph array

            long glyphIndex = (map.CoverageOffset + map.ValueOffset - this.glyphArrayStart) / 2 + (second - map.StartGlyph);
            // The index is the range start counted in glyph entries from the array start, plus the
            // code's offset within the range. An index outside the array returns 0 instead of
            // throwing.
            if (glyphIndex < 0 || glyphIndex >= this.glyphIndices.Length)
            {
                return 0;
            }

            res = this.glyphIndices[(int)glyphIndex];

            // If it’s ‘0’ just return it. Otherwise, add the delta value to it.
            if (res != 0)
            {
                res += map.DeltaValue;

                // "modulo 65536" solves any ambiguity with which type (unsigned vs signed)
                // the delta should be and also solves some overflow issues...
                res %= 65536;
            }
        }

        return res;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct RangeEntry
    {
        // First character code of this range
        public ushort StartGlyph;

        // Number of character codes in this range
        public ushort GlyphCount;

        // Delta for all character codes in this range
        public short DeltaValue;

        // Offset in bytes to the glyph index array
        public ushort ValueOffset;

        // Position in stream from which the offset is measured
        public long CoverageOffset;
    }
}
