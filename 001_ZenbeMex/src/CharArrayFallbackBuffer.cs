/*
 * Hands an encoder a fixed replacement for each character it cannot encode. Both Fallback
 * overloads rewind to the start of the stored characters and report true. GetNextChar returns
 * those characters in order and then '\0', and Remaining counts the ones not yet returned.
 */
using System.Text;

internal sealed class CharArrayFallbackBuffer : EncoderFallbackBuffer
{
    public CharArrayFallbackBuffer(string replacement)
    {
        this.replacementChars = replacement.ToCharArray();
        this.position = 0;
    }

    public override int Remaining
    {
        [ZenbeMex.XAttr.xyy]
        get { return this.replacementChars.Length - this.position; }
    }

    public override bool Fallback(char charUnknown, int index)
    {
        this.position = 0;
        return true;
    }

    public override bool Fallback(char charUnknownHigh, char charUnknownLow, int index)
    {
        this.position = 0;
        return true;
    }

    public override char GetNextChar()
    {
        return this.position < this.replacementChars.Length ? this.replacementChars[this.position++] : '\0';
    }

    public override bool MovePrevious()
    {
        // A character already returned cannot be given back to the encoder.
        return false;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly char[] replacementChars;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int position;
}
