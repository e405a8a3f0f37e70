/*
 * Parses a character-to-glyph table in which a code's first byte selects a subheader, and maps
 * codes to glyph ids. Accept reads 256 keys, the subheaders they name and one shared glyph array
 * spanning all subheaders, then passes the stream to the base class. ComputeOffset and
 * GetCharCodes use that state, so Accept must run first.
 */
using System;
using System.Collections.Generic;

internal sealed class CmapTable : NameRecord2
{

    private CmapRange[] ranges;
    private int[] subHeaderKeys = new int[256];

    private ushort[] glyphIds;
    private long glyphIdsOffset;

    internal CmapTable(ushort magic, ushort version, RecordTable input) : base(magic, version, input)
    { }

    internal override void Accept(BinaryStreamReader stream)
    {
        stream.ReadUInt16();
        stream.ReadUInt16();

        Dictionary<int, int> tmp = new Dictionary<int, int>();
        for (int i = 0; i < 256; i++)
        {
            subHeaderKeys[i] = stream.ReadUInt16();
            tmp[subHeaderKeys[i]] = 0;
        }
        // There is one subheader per distinct key value, so keys 0, 8 and 16 among the 256 entries
        // give three.
        ranges = new CmapRange[tmp.Count];
        // Starts at the last byte and drops to the smallest span start, while tmpOffset rises to
        // the largest span end, so one read covers all spans.
        glyphIdsOffset = stream.GetLength() - 1;

        long tmpOffset = 0;
        for (int i = 0; i < ranges.Length; i++)
        {
            ranges[i] = new CmapRange();
            ranges[i].startCode = stream.ReadUInt16();
            ranges[i].entryCount = stream.ReadUInt16();
            ranges[i].delta = stream.ReadInt16();
            ranges[i].idRangeOffset = stream.ReadUInt16();
            // idRangeOffset counts from the start of that field, two bytes before the current
            // position, so that position is recorded here. For example, position 100,
            // idRangeOffset 20 and entryCount 5 span bytes 120 to 130.
            ranges[i].position = stream.GetPosition() - 2;

            long start = ranges[i].position + ranges[i].idRangeOffset;
            long end = start + ranges[i].entryCount * 2;
            if (start < glyphIdsOffset) glyphIdsOffset = start;
            if (end > tmpOffset) tmpOffset = end;
        }

        if (tmpOffset > stream.GetLength()) tmpOffset = stream.GetLength();

        glyphIds = new ushort[(int)((tmpOffset - glyphIdsOffset) / 2)];

        stream.Seek(glyphIdsOffset);
        for (long p = 0; p < glyphIds.Length; p++)
        {
            glyphIds[p] = stream.ReadUInt16();
        }

        base.Accept(stream);
    }

    public override uint ComputeOffset(uint charCode)
    {
        // Codes above 0xFF are split high byte first, so 0x8140 gives {0x81, 0x40}; when no
        // conversion is required, the bytes come from EncodeCharacter instead.
        byte[] bytes = charCode > 0xFF ? new byte[] { (byte)(charCode >> 8), (byte)charCode } : new byte[] { (byte)charCode, 0 };
        if (!this.RequiresEncodingConversion())
            bytes = this.EncodeCharacter((char)charCode);
        byte first = bytes[0];

        int group;
        byte second;
        if (bytes.Length > 1)
        {
            // Keys hold the subheader index times 8; key 0 marks a one-byte code, so the first
            // byte itself is looked up in subheader 0.
            group = subHeaderKeys[first] / 8;
            if (group == 0) second = first;
            else second = bytes[1];
        }
        else
        {
            group = 0;
            second = first;
        }

        if (group < 0 || group >= ranges.Length)
            return 0;

        CmapRange t = ranges[group];
        if (t.startCode <= second && second < t.startCode + t.entryCount)
        {
            // Span start in the shared array plus position in the range: a span 4 bytes past
            // glyphIdsOffset with startCode 0x40 maps 0x42 to index 2 + 2 = 4.
            long glyphIndex = ((t.position + t.idRangeOffset - glyphIdsOffset) / 2) + (second - t.startCode);
            if (glyphIndex < 0 || glyphIndex >= glyphIds.Length)
                return 0;
            int k = glyphIds[(int)glyphIndex];
            // A zero glyph stays zero; any other glyph gets delta added and is wrapped at 65536.
            if (k != 0)
            {
                k += t.delta;
                k %= 65536;
            }
            return (uint)k;
        }

        return 0;
    }

    public override List<uint> GetCharCodes()
    {
        List<uint> r = new List<uint>();            
        for (ushort i = 0; i <= 255; i++)
        {
            // Key 0 lists i itself if glyphIds[i] is nonzero; any other key lists each second byte
            // of the subheader's range under first byte i.
            if (subHeaderKeys[i] == 0)
            {
                if (i < glyphIds.Length && glyphIds[i] != 0)
                {
                    r.Add(i);
                }
                continue;
            }

            int group = subHeaderKeys[i] / 8;
            if (group >= ranges.Length)
            {
                continue;
            }
            for (uint j = ranges[group].startCode; j < ranges[group].startCode + ranges[group].entryCount; j++)
            {
                r.Add((uint)(i << 8) | j);
            }
        }

        return r;
    }

    private struct CmapRange
    {
        public ushort startCode;
        public ushort entryCount;
        public short delta;
        public ushort idRangeOffset;
        public long position;
    }
}
