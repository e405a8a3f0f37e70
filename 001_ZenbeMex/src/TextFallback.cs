/*
 * Decoder fallback whose replacement text is either a string-table default or text supplied by the
 * caller. MaxCharCount reports that text's length, and each buffer is an oox built from it.
 */
using System.Text;

internal sealed class TextFallback : System.Text.DecoderFallback
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string fallbackText;

    internal TextFallback()
    {
        SetFallbackText(StringTable.cgza(1247271419));
    }

    internal TextFallback(string text)
    {
        SetFallbackText(text);
    }

    public string GetFallbackText()
    {
        return fallbackText;
    }

    private void SetFallbackText(string text)
    {
        fallbackText = text;
    }

    public override System.Text.DecoderFallbackBuffer CreateFallbackBuffer()
    {
        // Every call returns a new buffer, so decoders using this fallback do not share its state.
        return new oox(GetFallbackText());
    }

    public override int MaxCharCount
    {
        [ZenbeMex.XAttr.xyy]
        get
        {
            // The bound equals the replacement length, so it is 1 for a one-character text.
            return GetFallbackText().Length;
        }
    }
}
