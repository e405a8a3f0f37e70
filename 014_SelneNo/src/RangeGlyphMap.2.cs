/*
 * Reads a high-byte mapping 'cmap' subtable: 256 subheader keys, a set of subheaders, and one
 * glyph index array spanning every range the subheaders point to. Accept must run first, because
 * GetGlyphIndex depends on the arrays it fills. GetGlyphIndex splits a character into a high and a
 * low byte, picks a subheader from the high byte, and looks the low byte up in that subheader's
 * range. CreateHandle calls it for all 65536 char values and collects every character that maps to
 * a glyph.
 */
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Encapsulates a 'cmap' subtable in the OpenType font format.
/// From www.microsoft.com/opentype/otspec/cmap.htm:
///
/// The 'cmap' table defines the mapping of character codes to the glyph index values used in the font. It may contain more than one subtable,
/// in order to support more than one character encoding scheme.
/// </summary>
internal sealed class RangeGlyphMap : NameRecord2
{
    #region Private structures

    /// <summary>
    /// One subheader; glyphOffset is the stream position of its idRangeOffset word.
    /// </summary>
    private struct GlyphRange
    {
        public ushort rangeStart;
        public ushort rangeLength;
        public short idDelta;
        public ushort idRangeOffset;
        public long glyphOffset;
    }

    #endregion

    private GlyphRange[] ranges;

    private ushort[] glyphIndices;

    /// <summary>
    /// Stream position of the lowest glyph array word any subheader refers to; glyphIndices[0] was
    /// read from there.
    /// </summary>
    private long _startGlyphIndices;

    /// <summary>
    /// Each key is a subheader byte offset; dividing by 8, the size of one subheader, gives its
    /// index.
    /// </summary>
    private int[] subHeaderKeys = new int[256];

    public RangeGlyphMap(ushort platformID, ushort encodingID, BinarySerializable language) : base(platformID, encodingID, language)
    {
    }

    [PortingFlag(true)]
    internal override void Accept(BigEndianReader3 bfr)
    {
        bfr.ReadBigUInt16(); // skip length
        // skip language
        bfr.ReadBigUInt16();

        // read subheadkeys
        Hashtable mappers = new Hashtable();
        for (int index = 0; index < 256; index++)
        {
            this.subHeaderKeys[index] = bfr.ReadBigUInt16();
            // The Hashtable collects distinct keys, so the subheader count equals the number of
            // different key values; if all keys are 0 there is one subheader.
            mappers[this.subHeaderKeys[index]] = null;
        }

        // read subheads
        ranges = new GlyphRange[mappers.Count];
        // Starts at the end of the stream as an upper bound that each subheader can only lower.
        _startGlyphIndices = bfr.GetBaseStream().Length - 1;
        long num2 = 0;
        for (int index = 0; index < ranges.Length; index++)
        {
            ranges[index] = default(GlyphRange);
            ranges[index].rangeStart = bfr.ReadBigUInt16();
            ranges[index].rangeLength = bfr.ReadBigUInt16();
            ranges[index].idDelta = bfr.ReadBigInt16();
            ranges[index].idRangeOffset = bfr.ReadBigUInt16();
            // idRangeOffset counts from the start of its own word, two bytes back.
            ranges[index].glyphOffset = bfr.GetBaseStream().Position - 2;
            // num3 is where this subheader's glyphs begin and num4 where they end; glyphOffset
            // 530, idRangeOffset 10 and rangeLength 4 give 540 to 548.
            long num3 = ranges[index].glyphOffset + ranges[index].idRangeOffset;
            long num4 = num3 + ranges[index].rangeLength * 2;
            if (num3 < _startGlyphIndices)
                _startGlyphIndices = num3;
            if (num4 > num2)
                num2 = num4;
        }

        // read in glyphIndexArray
        glyphIndices = new ushort[(num2 - _startGlyphIndices) / 2];
        bfr.GetBaseStream().Seek(_startGlyphIndices, SeekOrigin.Begin);
        for (long index = 0; index < glyphIndices.Length; index++)
        {
            glyphIndices[index] = bfr.ReadBigUInt16();
        }

        // Base parsing runs after the stream has been left at the end of the glyph array.
        base.Accept(bfr);
    }

    public override int GetGlyphIndex(char mls)
    {
        int index;
        // Characters above 0xFF are split into high and low bytes; smaller ones become the byte
        // followed by 0.
        byte[] charBytes = mls > 0xFF ? new byte[] { (byte)(mls >> 8), (byte)mls } : new byte[] { (byte)mls, 0 };
        if (!IsNotFullUnicode())
            charBytes = EncodeChar(mls);
        byte highByte = charBytes[0];
        int segId;
        byte lowByte;

        if (charBytes.Length > 1)
        {
            segId = this.subHeaderKeys[highByte] / 8;
            // Subheader 0 marks a single-byte character, so the first byte itself is looked up.
            if (segId == 0)
                lowByte = highByte;
            else
                lowByte = charBytes[1];
        }
        else
        {
            segId = 0;
            lowByte = highByte;
        }

        // A subheader index outside the parsed subheaders maps to glyph 0.
        if (segId < 0 || segId >= this.ranges.Length)
            return 0;

        GlyphRange segment = this.ranges[segId];
        if (segment.rangeStart <= lowByte && lowByte < segment.rangeStart + segment.rangeLength)
        {
            // Converts the range start to an array index; with glyphOffset 530, idRangeOffset 10,
            // _startGlyphIndices 540, rangeStart 32 and lowByte 35, the index is 0 + 3 = 3.
            long glyphPosition = (segment.glyphOffset + segment.idRangeOffset - _startGlyphIndices) / 2 + (lowByte - segment.rangeStart);
            if (glyphPosition < 0 || glyphPosition >= glyphIndices.Length)
                return 0;

            index = glyphIndices[glyphPosition];
            // Glyph 0 stays 0; other entries get idDelta added modulo 65536, so 65530 plus 10
            // becomes 4.
            if (index != 0)
            {
                index = (index + segment.idDelta) % 65536;
            }

            return index;
        }

        return 0;
    }

    internal override CharacterMap2 CreateHandle(ColumnTable columnTable)
    {
        char c;
        CharacterMap2 cmap = new CharacterMap2(((CharacterMapTable)GetParent()).HasSymbolSubtable());

        for (c = (char)0; c <= 0xffff; c++)
        {
            int code = GetGlyphIndex(c);
            // Characters that map to glyph 0 are left out.
            if (code > 0)
            {
                CharacterRangeInfo mapEntry;
                IfdEntryHeader ag = columnTable.GetColumn(code);
                mapEntry = new CharacterRangeInfo(c,
                            code,
                            ag.anrp,
                            ag.valueType);
                cmap.Add(mapEntry);
                // An entry with low bound 0 becomes the fallback; a later such entry replaces an
                // earlier one.
                if (mapEntry.GetLowBound() == 0)
                    cmap.SetFallback(mapEntry);
            }
            // A char never exceeds 0xffff, so this break is what ends the loop instead of c
            // wrapping back to 0.
            if (c >= 0xffff) break;
        }
        return cmap;
    }
}
