/// <summary>
/// Reads a character map that covers one run of consecutive codes and turns it into glyph lookups.
/// ReadTable skips two 32-bit header fields, reads the starting code and the entry count, then
/// reads one 16-bit glyph id per code before handing the reader to the base class. GetGlyphId finds
/// a code's glyph by its offset from the starting code. BuildCharacterMap walks that run and
/// records each code that has a nonzero glyph. ReadTable must run first, because glyphIds is null
/// until it does.
/// </summary>
internal sealed class CharacterMapTable : CharacterMapBase
{
    private ushort[] glyphIds;
    private uint firstCode;
    private uint entryCount;

    public CharacterMapTable(ushort platformId, ushort encodingId, GlyphInput input)
        : base(platformId, encodingId, input)
    {
    }

    internal override void ReadTable(BigEndianReader reader)
    {
        reader.ReadBigEndianUInt32();
        reader.ReadBigEndianUInt32();
        this.firstCode = reader.ReadBigEndianUInt32();
        this.entryCount = reader.ReadBigEndianUInt32();
        // The count is compared by subtraction so the uint sum cannot wrap, which keeps firstCode
        // + entryCount at or below 0x110000. For example, a firstCode of 0x10FFF0 allows at most
        // 16 entries. The bound also makes the int cast below safe.
        if (this.firstCode > 0x10FFFFu || this.entryCount > 0x110000u - this.firstCode)
            throw new System.IO.InvalidDataException("Character map range exceeds the Unicode code point range.");
        this.glyphIds = new ushort[(int) this.entryCount];
        for (int index = 0; (long) index < (long) this.entryCount; ++index)
            this.glyphIds[index] = reader.ReadBigEndianUInt16();
        // The base reader carries on from the position just after the glyph array.
        base.ReadTable(reader);
    }

    public override int GetGlyphId(int code)
    {
        // With firstCode 32 and entryCount 3, codes 32 to 34 read glyphIds[0..2], while 31 and 35
        // return 0.
        if (code < (long) this.firstCode || code >= (long) (this.firstCode + this.entryCount))
            return 0;
        return (int) this.glyphIds[code - (int) this.firstCode];
    }

    internal override CharMap BuildCharacterMap(CharMapSource source)
    {
        CharMap charMap = new CharMap(((FontFile) this.d()).ihw());
        // The loop stops at 65535, so only code points in the BMP are visited. A
        // code for which GetGlyphId returns 0 is skipped.
        for (int code = (int) this.firstCode; code <= this.firstCode + this.entryCount && code <= (int) char.MaxValue; ++code)
        {
            int glyphId = this.GetGlyphId((int) code);
            if (glyphId != 0)
            {
                ValuePair pair = source.d(glyphId);
                // Narrowing to char holds, because the loop stops at char.MaxValue.
                Bounds bounds = new Bounds((char) code, glyphId, pair.index, pair.delta);
                charMap.d(bounds);
                if (bounds.Top() == 0)
                    charMap.v(bounds);
            }
        }
        return charMap;
    }
}
