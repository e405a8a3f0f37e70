/*
 * Maps character codes to glyph indices using a byte-keyed table laid out like the TrueType cmap
 * format 2 subtable. Visit reads 256 first-byte keys, one range record per distinct key, and then
 * one shared array of glyph words spanning every range. GetIndex and GetIndices both rely on these
 * three arrays having been filled by Visit. A key divided by 8 selects a range record, and a key
 * of 0 marks a single-byte code.
 */
using System;
using System.Collections.Generic;

internal sealed class DoubleByteCharMap : PlatformEncodingRecord
{
    private struct SegmentRange
    {
        public ushort firstCode;
        public ushort codeCount;
        public short idDelta;
        public ushort rangeOffset;
        public long glyphPosition;
    }

    /// <summary>
    /// One entry for each possible first byte; an entry divided by 8 is a range record index.
    /// </summary>
    private int[] subHeaderKeys = new int[256];

    private ushort[] glyphIndices;

    private DoubleByteCharMap.SegmentRange[] segments;

    private long glyphArrayStart;

    internal override void Visit(BigEndianReader5 reader)
    {
        // Two 16-bit header words are read and discarded.
        reader.ReadUInt16();
        reader.ReadUInt16();
        Dictionary<int, int> distinctKeys = new Dictionary<int, int>();
        for (int i = 0; i < 256; i++)
        {
            this.subHeaderKeys[i] = (int) reader.ReadUInt16();
            distinctKeys[this.subHeaderKeys[i]] = 0;
        }
        // There is one range record per distinct key value, so bytes with duplicate keys share a
        // record.
        this.segments = new DoubleByteCharMap.SegmentRange[distinctKeys.Count];
        // Starts as an upper bound and is lowered to the earliest range start in the loop below.
        this.glyphArrayStart = reader.GetLength() - 1L;
        long num = 0L;
        for (int j = 0; j < this.segments.Length; j++)
        {
            this.segments[j] = default(DoubleByteCharMap.SegmentRange);
            this.segments[j].firstCode = reader.ReadUInt16();
            this.segments[j].codeCount = reader.ReadUInt16();
            this.segments[j].idDelta = reader.ReadInt16();
            this.segments[j].rangeOffset = reader.ReadUInt16();
            // rangeOffset counts from the start of its own word, two bytes back.
            this.segments[j].glyphPosition = reader.GetPosition() - 2;
            // Absolute start and end of this range's glyph words, at two bytes per code.
            long num2 = this.segments[j].glyphPosition + this.segments[j].rangeOffset;
            long num3 = num2 + this.segments[j].codeCount * 2;
            if (num2 < this.glyphArrayStart)
            {
                this.glyphArrayStart = num2;
            }
            if (num3 > num)
            {
                num = num3;
            }
        }
        // One array covers the lowest start to the highest end; e.g. starts 600 and 640 with ends
        // 620 and 700 give (700-600)/2 = 50 entries.
        this.glyphIndices = new ushort[(int)((num - this.glyphArrayStart) / 2L)];
        reader.Seek(this.glyphArrayStart);
        long num4 = 0L;
        while (num4 < (long)this.glyphIndices.Length)
        {
            this.glyphIndices[(int)num4] = reader.ReadUInt16();
            num4 += 1L;
        }
        base.Visit(reader);
    }

    public override uint GetIndex(uint charCode)
    {
        int i = 0;
        byte[] array;
        if (this.NeedsStandardEncoding())
        {
            // Codes above 0xFF are split high byte first; smaller codes get a zero second byte.
            array = charCode > 0xFF ? new byte[] { (byte)(charCode >> 8), (byte)charCode } : new byte[] { (byte)charCode, 0 };
        }
        else
        {
            array = this.EncodeCharacter((char) charCode);
        }
        byte b = array[0];
        int num;
        byte b2;
        if (array.Length > 1)
        {
            // A key of 0 selects record 0 and looks up the first byte itself; any other key looks
            // up the second byte.
            num = this.subHeaderKeys[(int)b] / 8;
            if (num == 0)
            {
                b2 = b;
            }
            else
            {
                b2 = array[1];
            }
        }
        else
        {
            num = 0;
            b2 = b;
        }
        if (num >= this.segments.Length)
        {
            return 0u;
        }
        DoubleByteCharMap.SegmentRange range = this.segments[num];
        if (range.firstCode <= b2 && b2 < range.firstCode + range.codeCount)
        {
            // Turns the range's absolute glyph start into an index in the shared array, then adds
            // the code's distance from firstCode; e.g. a start 20 bytes past glyphArrayStart and a
            // code one past firstCode give index 11.
            long glyphIndex = (range.glyphPosition + range.rangeOffset - this.glyphArrayStart) / 2L + (b2 - range.firstCode);
            if (glyphIndex < 0L || glyphIndex >= (long)this.glyphIndices.Length)
            {
                return 0u;
            }
            i = (int) this.glyphIndices[(int)glyphIndex];
            // A zero entry stays zero; any other entry has idDelta added and is reduced modulo
            // 65536.
            if (i != 0)
            {
                i += (int) range.idDelta;
                i %= 65536;
            }
            return (uint) i;
        }
        return 0u;
    }

    public override List<uint> GetIndices()
    {
        List<uint> list = new List<uint>();
        for (uint num = 0u; num <= 255u; num += 1u)
        {
            // A single-byte code is listed only when the glyph array entry at that byte is
            // non-zero.
            if (this.subHeaderKeys[num] == 0)
            {
                if (num < (uint)this.glyphIndices.Length && this.glyphIndices[num] != 0)
                {
                    list.Add(num);
                }
            }
            else
            {
                int num2 = this.subHeaderKeys[num] / 8;
                if (num2 >= this.segments.Length)
                {
                    continue;
                }
                // Every code in the range is listed, without checking its glyph entry.
                for (uint num3 = this.segments[num2].firstCode; num3 < this.segments[num2].firstCode + this.segments[num2].codeCount; num3 += 1u)
                {
                    list.Add((num << 8) | num3);
                }
            }
        }
        return list;
    }

    internal DoubleByteCharMap(ushort platformID, ushort encodingID, BlockDirectory fontReader) : base(platformID, encodingID, fontReader)
    {
    }
}
