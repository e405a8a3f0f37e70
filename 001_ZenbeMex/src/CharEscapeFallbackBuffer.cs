/// <summary>
/// Encoder fallback buffer that replaces each character the encoding can't represent with escape
/// text. That text is a table prefix, the code point formatted by FormatIntFixed, and a table
/// suffix. A surrogate pair is first joined into one code point. The encoder then drains the text
/// through GetNextChar, Remaining and MovePrevious.
/// </summary>
internal sealed class CharEscapeFallbackBuffer : System.Text.EncoderFallbackBuffer {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int position;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string replacement = string.Empty;
    public override bool Fallback(char charUnknown, int index) {
        return SetReplacement(charUnknown);
    }
    public override bool Fallback(char highSurrogate, char lowSurrogate, int index) {
        return SetReplacement(CharAppender.ToCodePoint(highSurrogate, lowSurrogate));
    }
    public override char GetNextChar() {
        if (position < replacement.Length) {
            char next = replacement[position];
            position++;
            return next;
        }
        // Returns '\0' once the escape text is used up, as the fallback buffer contract expects.
        return '\0';
    }
    public override bool MovePrevious() {
        position--;
        if (position >= 0) {
            return true;
        }
        // Clamps at zero so that stepping back past the start reports false.
        position = 0;
        return false;
    }
    public override int Remaining {
        [ZenbeMex.XAttr.Hint]
        get {
            return replacement.Length - position;
        }
    }
    public override void Reset() {
        replacement = string.Empty;
        position = 0;
    }
    private bool SetReplacement(int codePoint) {
        replacement = StringTable.Get(1247104808) + FormatHelper.FormatIntFixed(codePoint) + StringTable.Get(1247030391);
        position = 0;
        return true;
    }
}
