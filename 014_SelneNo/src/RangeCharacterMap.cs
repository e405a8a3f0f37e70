/// <summary>
/// Tracks which character codes up to 255 a font uses and writes the font's description.
/// MarkCharacters flags codes and widens the min/max range. WriteTo writes the properties block,
/// including a bracketed width list built by GetRangeMap over that range, then both metrics
/// objects. WriteProperties creates primaryMetrics, so it must run before that field is used.
/// </summary>
internal abstract class RangeCharacterMap : FontFaceBase {
    /// <summary>
    /// Indexed by character code, so it needs at least MaxCharCode + 1 entries; it is supplied
    /// through SetCharMap.
    /// </summary>
    private bool[] charMap;
    private char minChar;
    private char maxChar;
    private ImageElementRenderer secondaryMetrics;
    private NamedNode primaryMetrics;
    internal abstract string GetFamilyName();
    protected RangeCharacterMap(RenderContext3 context, System.Drawing.FontStyle style, FontMetrics2 fontMetrics, CompressionKind compression) : base(context, style, fontMetrics, compression) {
    }
    internal static int MaxCharCode = 255;
    internal virtual void MarkCharacters(string text) {
        for (int i = 0; i < text.Length; i++) {
            char character = text[i];
            // Characters above MaxCharCode are ignored entirely and neither set a flag nor widen
            // the range.
            if (character <= MaxCharCode) {
                GetCharMap()[(int)character] = true;
                // The range only grows, so it covers every code marked since the bounds were last
                // set.
                if (character < GetMinChar()) {
                    SetMinChar(character);
                }
                if (character > GetMaxChar()) {
                    SetMaxChar(character);
                }
            }
        }
    }
    public override void WriteTo(IndexTableWriter writer) {
        WriteProperties(writer);
        // primaryMetrics is assigned inside WriteProperties, so it is set by the time Accept is
        // called.
        primaryMetrics.Accept(writer);
        secondaryMetrics.WriteTo(writer);
    }
    internal virtual void ResetRange() {
        // Covers the full range from 0 to MaxCharCode and flags every code in it.
        minChar = '\0';
        maxChar = (char)MaxCharCode;
        for (int i = 0; i <= maxChar; i++) {
            charMap[i] = true;
        }
    }
    internal string GetRangeMap() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append('[');
        // One space-separated entry per code from minChar to maxChar: flagged codes get their
        // scaled glyph bound, others 0. For example, range 65 to 67 with only 66 flagged gives "[0
        // w 0]".
        for (char code = minChar; code <= maxChar; code++) {
            if (charMap[(int)code]) {
                CharacterRangeInfo range = metrics.GlyphMap().cgpb(code);
                builder.Append(ScaleToEm(range.GetHighBound()));
            } else {
                builder.Append('0');
            }
            if (code < maxChar) {
                builder.Append(' ');
            }
        }
        builder.Append(']');
        return builder.ToString();
    }
    protected void WriteProperties(IndexTableWriter writer) {
        writer.WriteEntry(this);
        writer.WriteBeginBlock();
        writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522540990));
        writer.WriteEntry(StringTable.GetString(1522540648), GetFamilyName());
        // The full name is inserted into a format string from the table.
        writer.WriteEntry(StringTable.GetString(1522556195), string.Format(StringTable.GetString(1522540962), fullName));
        writer.WriteEntry(StringTable.GetString(1522552543), (int)GetMinChar());
        writer.WriteEntry(StringTable.GetString(1522552526), (int)GetMaxChar());
        // Rebuilt on every call from the current range map, so codes marked later appear in the
        // next write.
        SetPrimaryMetrics(new NamedNode(ayyc, GetRangeMap()));
        writer.WriteEntry(StringTable.GetString(1522552510), GetPrimaryMetrics().ayyh());
        writer.WriteEntry(StringTable.GetString(1522556412), GetSecondaryMetrics().ayyh());
        writer.WriteEntry(StringTable.GetString(1522552492), StringTable.GetString(1522552476));
        writer.WriteEndBlock();
        writer.WriteFooter();
    }
    protected bool[] GetCharMap() {
        return charMap;
    }
    protected void SetCharMap(bool[] value) {
        charMap = value;
    }
    protected char GetMinChar() {
        return minChar;
    }
    protected void SetMinChar(char value) {
        minChar = value;
    }
    protected char GetMaxChar() {
        return maxChar;
    }
    protected void SetMaxChar(char value) {
        maxChar = value;
    }
    protected NamedNode GetPrimaryMetrics() {
        return primaryMetrics;
    }
    protected void SetPrimaryMetrics(NamedNode value) {
        primaryMetrics = value;
    }
    protected ImageElementRenderer GetSecondaryMetrics() {
        return secondaryMetrics;
    }
    protected void SetSecondaryMetrics(ImageElementRenderer value) {
        secondaryMetrics = value;
    }
}
