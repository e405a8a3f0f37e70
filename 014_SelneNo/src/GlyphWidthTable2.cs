/*
 * Tracks which character codes up to MaxCharCode a font uses, keeping the lowest and highest
 * marked code, and writes the font dictionary with a width array for that range. MarkCharacters or
 * MarkAllCharacters fill charFlags and set the range. Write then calls WriteAttributes, which
 * builds a new charMap node from FormatWidths before Write writes that node. FormatWidths gives
 * the scaled advance width for each marked code and 0 for unmarked codes in the range.
 */
using System.Text;

internal abstract class GlyphWidthTable2 : FontResource {
    virtual internal void MarkCharacters(string str) {
        for (int i = 0; i < str.Length; i++) {
            var ch = str[i];
            // Characters above MaxCharCode are skipped, so they change neither the flags nor the
            // range.
            if (ch <= MaxCharCode) {
                GetCharFlags()[ch] = true;

                // The range only widens: with min 'C' and max 'C', marking "AB" lowers min to 'A'
                // and leaves max at 'C'.
                if (ch < GetMinChar()) {
                    this.SetMinChar(ch);
                }

                if (ch > GetMaxChar()) {
                    this.SetMaxChar(ch);
                }
            }
        }
    }

    override public void Write(IndexWriter visitor) {
        this.WriteAttributes(visitor);
        // charMap was replaced inside WriteAttributes just above, so this writes the width array
        // built on this call.
        this.charMap.Write(visitor);
        this.fontDescriptor.Write(visitor);
    }

    virtual internal void MarkAllCharacters() {
        this.minChar = '\0';
        this.maxChar = (char)MaxCharCode;
        // charFlags must already hold at least MaxCharCode + 1 entries, because this loop does not
        // allocate it.
        for (int i = 0; i <= this.maxChar; i++) {
            this.charFlags[i] = true;
        }
    }

    /// <summary>
    /// The field is static and not readonly, so changing it changes the limit for every instance.
    /// </summary>
    internal static int MaxCharCode = 0xFF;

    internal string FormatWidths() {
        var content = new StringBuilder();
        content.Append('[');

        // Example: min 'A' and max 'C', with only 'A' and 'C' marked, gives [wA 0 wC], where wA
        // and wC are the scaled widths.
        for (var i = minChar; i <= maxChar; i++) {
            if (this.charFlags[i]) {
                var horizAdvanceX = ScaleToEm(fontData.Glyphs.GetGlyph(i).AdvanceWidth);
                content.Append(horizAdvanceX);
            } else {
                content.Append('0');
            }
            // No separator follows the last entry, so the array has no trailing space.
            if (i < maxChar)
                content.Append(' ');
        }

        content.Append(']');
        return content.ToString();
    }

    protected void WriteAttributes(IndexWriter visitor) {
        visitor.WriteEntry(this);

        visitor.BeginObject();
        visitor.WriteProperty(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312833202));
        visitor.WriteProperty(StringDecoder.DecodeString(312833024), GetFontName());
        visitor.WriteProperty(StringDecoder.DecodeString(312834249), string.Format(StringDecoder.DecodeString(312833094), name));
        visitor.WriteProperty(StringDecoder.DecodeString(312806846), (int)GetMinChar());
        visitor.WriteProperty(StringDecoder.DecodeString(312806735), (int)GetMaxChar());

        // The width array is rebuilt on every call, so it includes marks made since any earlier
        // write.
        this.SetCharMap(new LabelNode(WidthsLabel, this.FormatWidths()));
        visitor.WriteProperty(StringDecoder.DecodeString(312806751), this.GetCharMap().DescribeIndex());
        visitor.WriteProperty(StringDecoder.DecodeString(312834292), this.GetFontDescriptor().DescribeIndex());
        visitor.WriteProperty(StringDecoder.DecodeString(312806737), StringDecoder.DecodeString(312806753));

        visitor.EndObject();

        visitor.WriteFooter();
    }

    abstract internal string GetFontName();

    protected bool[] GetCharFlags() {
        return this.charFlags;
    }

    protected void SetCharFlags(bool[] value) {
        this.charFlags = value;
    }

    protected char GetMinChar() {
        return this.minChar;
    }

    protected void SetMinChar(char value) {
        this.minChar = value;
    }

    protected char GetMaxChar() {
        return this.maxChar;
    }

    protected void SetMaxChar(char value) {
        this.maxChar = value;
    }

    protected LabelNode GetCharMap() {
        return this.charMap;
    }

    protected void SetCharMap(LabelNode value) {
        this.charMap = value;
    }

    protected FontDescriptor GetFontDescriptor() {
        return this.fontDescriptor;
    }

    protected void SetFontDescriptor(FontDescriptor value) {
        this.fontDescriptor = value;
    }

    private char minChar;
    private char maxChar;
    private bool[] charFlags;
    private LabelNode charMap;
    private FontDescriptor fontDescriptor;
}
