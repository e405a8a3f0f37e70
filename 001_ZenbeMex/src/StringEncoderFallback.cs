/*
 * Encoder fallback that substitutes a fixed replacement string, by default a table string, for
 * characters the encoding cannot represent.
 */
using System.Diagnostics;
using System.Text;

internal sealed class StringEncoderFallback : EncoderFallback
{
    /// <summary>
    /// The text is set only by the constructors, so it stays fixed for the object's lifetime.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _fallbackText;

    internal StringEncoderFallback()
    {
        SetFallbackText(StringTable2.Lookup(-2076784759));
    }

    internal StringEncoderFallback(string fallbackText)
    {
        SetFallbackText(fallbackText);
    }

    public string GetFallbackText()
    {
        return _fallbackText;
    }

    private void SetFallbackText(string value)
    {
        _fallbackText = value;
    }

    public override EncoderFallbackBuffer CreateFallbackBuffer()
    {
        // Every call returns a new buffer, so encoders using this fallback do not share one.
        return new CharArrayFallbackBuffer(GetFallbackText());
    }

    public override int MaxCharCount
    {
        [ZenbeMex.XAttr.DisplayNameAttribute]
        get
        {
            // The limit equals the replacement length, so a three-character replacement reports 3.
            return GetFallbackText().Length;
        }
    }
}
