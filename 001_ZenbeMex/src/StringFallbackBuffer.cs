/*
 * Decoder fallback buffer that substitutes a fixed replacement string for each byte sequence the
 * decoder cannot handle.
 */
using System.Text;

internal sealed class StringFallbackBuffer : DecoderFallbackBuffer
{
    public StringFallbackBuffer(string defaultReplacementString)
    {
        replacement = defaultReplacementString.ToCharArray();
        position = 0;
    }
    public override bool Fallback(byte[] bytesUnknown, int index)
    {
        // Each fallback restarts the replacement from its first character and reports that a
        // replacement is available, even when the string is empty.
        position = 0;
        return true;
    }
    public override char GetNextChar()
    {
        // Once the replacement is used up, this returns '\0', which DecoderFallbackBuffer callers
        // treat as its end.
        return position < replacement.Length ? replacement[position++] : ((char)0);
    }
    public override bool MovePrevious()
    {
        return false;
    }
    public override int Remaining
    {
        [ZenbeMex.XAttr.xyy]
        get
        {
            return replacement.Length - position;
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly char[] replacement;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int position;
}
