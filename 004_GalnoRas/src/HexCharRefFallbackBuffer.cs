/*
 * Encoder fallback that replaces each character the target encoding cannot represent with a
 * hexadecimal character reference of the form &#x…;. It then hands that text back to the encoder
 * one char at a time through GetNextChar, MovePrevious and Remaining.
 */
using System.Diagnostics;
using System.Text;

internal sealed class HexCharRefFallbackBuffer : EncoderFallbackBuffer
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _XmlCharacterRef = string.Empty;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _XmlCharacterRefOffset = 0;

    public HexCharRefFallbackBuffer() { }

    public override bool Fallback(char charUnknown, int index)
    {
        return EmitCharacterAsXmlReference((int)charUnknown);
    }

    /// <summary>
    /// A surrogate pair is first combined into one code point, so a supplementary character yields
    /// a single reference rather than two.
    /// </summary>
    public override bool Fallback(char charUnknownHigh, char charUnknownLow, int index)
    {
        return EmitCharacterAsXmlReference(CodePoints.ToCodePoint(charUnknownHigh, charUnknownLow));
    }

    public override char GetNextChar()
    {
        if (_XmlCharacterRefOffset < _XmlCharacterRef.Length)
        {
            var c = _XmlCharacterRef[_XmlCharacterRefOffset];
            _XmlCharacterRefOffset++;
            return c;
        }

        // Returning zero signals to the encoder that the replacement text is used up.
        return (char)0;
    }

    public override bool MovePrevious()
    {
        // Steps back one char. At the start, the offset is clamped to zero and false reports that
        // nothing could be undone.
        _XmlCharacterRefOffset--;

        if (_XmlCharacterRefOffset < 0)
        {
            _XmlCharacterRefOffset = 0;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets the number of characters remaining in the buffer.
    /// </summary>
    public override int Remaining
    {
        [ExposedMember]
        get
        {
            return _XmlCharacterRef.Length - _XmlCharacterRefOffset;
        }
    }

    /// <summary>
    /// Resets character buffers and offset count
    /// </summary>
    public override void Reset()
    {
        _XmlCharacterRef = string.Empty;
        _XmlCharacterRefOffset = 0;
    }

    /// <summary>
    /// Overwrites any earlier reference and restarts the offset. Returning true tells the encoder
    /// that replacement text is ready.
    /// </summary>
    private bool EmitCharacterAsXmlReference(int charUnknownValue)
    {
        // We need to emit something.

        _XmlCharacterRef = "&#x" + NumberFormatter.ToHex(charUnknownValue) + ";";
        _XmlCharacterRefOffset = 0;

        return true;
    }
}
