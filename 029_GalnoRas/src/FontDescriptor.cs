/// <summary>
/// Mutable bag of font properties: weight, line height, family name, glyph entries and Unicode
/// ranges. A flags byte is decoded by three bit tests: 0x01 italic, 0x02 bold and 0x04 underline.
/// For example, flags 0x03 reports bold and italic but not underline. Other bits are stored but not
/// read here. The arrays are stored and returned as the same references, so a caller that changes
/// one changes what the descriptor holds.
/// </summary>
internal sealed class FontDescriptor
{
    private int weight;
    private byte flags;
    private int lineHeight;
    private string familyName;
    private ValueHolder[] glyphEntries;
    private ParseState[] unicodeRanges;

    public FontDescriptor() { }

    public ValueHolder[] GetGlyphEntries() { return this.glyphEntries; }
    public void SetGlyphEntries(ValueHolder[] value) { this.glyphEntries = value; }

    public ParseState[] GetUnicodeRanges() { return this.unicodeRanges; }
    public void SetUnicodeRanges(ParseState[] value) { this.unicodeRanges = value; }

    public string GetFamilyName() { return this.familyName; }
    public void SetFamilyName(string value) { this.familyName = value; }

    public int GetLineHeight() { return this.lineHeight; }
    public void SetLineHeight(int value) { this.lineHeight = value; }

    public int GetWeight() { return this.weight; }
    public void SetWeight(int value) { this.weight = value; }

    public byte GetFlags() { return this.flags; }
    public void SetFlags(byte value) { this.flags = value; }

    public bool HasBoldFlag() { return (this.GetFlags() & 0x02) != 0; }
    public bool HasItalicFlag() { return (this.GetFlags() & 0x01) != 0; }
    public bool HasUnderlineFlag() { return (this.GetFlags() & 0x04) != 0; }
}
