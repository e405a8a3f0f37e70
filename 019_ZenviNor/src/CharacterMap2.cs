/*
 * Maps characters to glyph indices through a TrueType cmap format 2 subtable. In this format a
 * character's high byte selects a subheader, and its low byte indexes that subheader's slice of
 * one shared glyph array. Load must run before GetGlyphIndex, and BuildCharacterSet calls
 * GetGlyphIndex for every 16-bit value.
 */
using System;
using System.Collections;
using System.IO;

[Serializable]
internal sealed class CharacterMap2 : CharMapFontBase
{
    private Segment[] segments;
    private ushort[] glyphIndices;
    private long glyphArrayStart;
    private int[] subHeaderKeys = new int[256];

    public CharacterMap2(ushort platformId, ushort encodingId, StreamWritable source) : base(platformId, encodingId, source)
    {
    }

    [Portable(true)]
    internal override void Load(BinaryStreamReader reader)
    {
        // Two 16-bit header fields are read and discarded.
        reader.ReadBigEndianUInt16();
        reader.ReadBigEndianUInt16();
        int segmentIndex, keyIndex;
        long glyphIndex, glyphArrayEnd;
        Hashtable distinctKeys = new Hashtable();
        for (keyIndex = 0; keyIndex < 256; keyIndex++)
        {
            this.subHeaderKeys[keyIndex] = reader.ReadBigEndianUInt16();
            // The number of distinct key values decides how many subheaders follow.
            distinctKeys[this.subHeaderKeys[keyIndex]] = null;
        }

        this.segments = new Segment[distinctKeys.Count];
        // Starts at the last stream byte, so the first segment's start always lowers it.
        this.glyphArrayStart = reader.GetBaseStream().Length - 1L;
        glyphArrayEnd = 0L;
        for (segmentIndex = 0; segmentIndex < this.segments.Length; segmentIndex++)
        {
            this.segments[segmentIndex] = default(Segment);
            this.segments[segmentIndex].firstCode = reader.ReadBigEndianUInt16();
            this.segments[segmentIndex].entryCount = reader.ReadBigEndianUInt16();
            this.segments[segmentIndex].idDelta = reader.ReadBigEndianInt16();
            this.segments[segmentIndex].idRangeOffset = reader.ReadBigEndianUInt16();
            // idRangeOffset counts from the start of its own word, two bytes back.
            this.segments[segmentIndex].glyphIndexOffset = reader.GetBaseStream().Position - 2;
            // Byte range of this segment's two-byte glyph entries. The lowest start and highest
            // end over all segments bound one array, which is read once.
            long start = this.segments[segmentIndex].glyphIndexOffset + this.segments[segmentIndex].idRangeOffset;
            long end = start + this.segments[segmentIndex].entryCount * 2;
            if (start < this.glyphArrayStart)
            {
                this.glyphArrayStart = start;
            }

            if (end > glyphArrayEnd)
            {
                glyphArrayEnd = end;
            }
        }

        long streamLength = reader.GetBaseStream().Length;
        if (glyphArrayEnd > streamLength)
        {
            glyphArrayEnd = streamLength;
        }

        // Halving the byte span gives the entry count, so 20 bytes give 10 entries; an empty or
        // inverted span gives none.
        long glyphCount = glyphArrayEnd > this.glyphArrayStart ? (glyphArrayEnd - this.glyphArrayStart) / 2L : 0L;
        this.glyphIndices = new ushort[glyphCount];
        reader.GetBaseStream().Seek(this.glyphArrayStart, SeekOrigin.Begin);
        for (glyphIndex = 0L; glyphIndex < this.glyphIndices.Length; glyphIndex++)
        {
            this.glyphIndices[glyphIndex] = reader.ReadBigEndianUInt16();
        }

        base.Load(reader);
    }

    public override int GetGlyphIndex(char character)
    {
        int glyph;
        Segment segment;
        byte lowByte;
        // Characters above 0xFF split into high and low bytes, and smaller ones become {character,
        // 0}. When the map is not Unicode, the code page encodes the character instead.
        byte[] bytes = character > 0xFF ? new byte[] { (byte)(character >> 8), (byte)character } : new byte[] { (byte)character, 0 };
        if (!IsUnicode())
        {
            bytes = EncodeCharacter(character);
        }

        byte highByte = bytes[0];
        int segmentIndex;
        if (bytes.Length > 1)
        {
            // Keys store the subheader index times 8, so a key of 16 selects segment 2.
            segmentIndex = this.subHeaderKeys[highByte] / 8;
            if (segmentIndex == 0)
            {
                // Subheader 0 covers one-byte codes, so the high byte itself is the code looked
                // up.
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

        if (segmentIndex >= this.segments.Length)
        {
            return 0;
        }

        segment = this.segments[segmentIndex];
        if (segment.firstCode <= lowByte && lowByte < segment.firstCode + segment.entryCount)
        {
            // Turns the entry's stream position into an array slot: its byte distance from
            // glyphArrayStart halved, plus the low byte's offset from firstCode.
            long glyphPosition = (segment.glyphIndexOffset + segment.idRangeOffset - this.glyphArrayStart) / 2L + (lowByte - segment.firstCode);
            if (glyphPosition < 0L || glyphPosition >= this.glyphIndices.Length)
            {
                return 0;
            }

            glyph = this.glyphIndices[glyphPosition];
            // Zero means no glyph and is returned without idDelta; otherwise the delta is added,
            // so glyph 10 with idDelta -3 gives 7.
            if (glyph != 0)
            {
                glyph += segment.idDelta;
                glyph %= 65536;
            }

            return glyph;
        }

        return 0;
    }

    internal override CharacterSet BuildCharacterSet(FrameCache cache)
    {
        char character;
        CharacterSet characterSet = new CharacterSet(((ResourceIndex2)GetResourceIndex()).HasEntries());
        for (character = '\0'; character <= 65535; character++)
        {
            int glyph = GetGlyphIndex(character);
            if (glyph > 0)
            {
                OffsetPair offsets = cache.GetItem(glyph);
                CharacterInfo info = new CharacterInfo(character, glyph, offsets.Id, offsets.Delta);
                characterSet.Add(info);
                if (info.GetIndex() == 0)
                {
                    characterSet.SetDefaultCharacter(info);
                }
            }

            // A char never exceeds 65535, so the loop condition alone would wrap to 0 and never
            // end; this break stops it.
            if (character >= 65535)
            {
                break;
            }
        }

        return characterSet;
    }

    private struct Segment
    {
        public ushort firstCode;
        public ushort entryCount;
        public short idDelta;
        public ushort idRangeOffset;
        public long glyphIndexOffset;
    }
}
