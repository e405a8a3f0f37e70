using System.Text;

internal sealed class TextFallback : System.Text.DecoderFallback
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string fallbackText;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly oox buffer;

    internal TextFallback()
    {
        SetFallbackText(StringTable.cgza(1247271419));
        // CreateFallbackBuffer returns a new buffer on every call, so decoders using this fallback
        // do not share its state.
        buffer = new oox(GetFallbackText());
    }

    internal TextFallback(string text)
    {
        SetFallbackText(text);
        buffer = new oox(GetFallbackText());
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
        return new oox(GetFallbackText());
    }

    /// <summary>
    /// The most characters one invalid byte sequence can turn into, which is the length of the
    /// replacement text.
    /// </summary>
    public override int MaxCharCount
    {
        [ZenbeMex.XAttr.xyy]
        get
        {
            return GetFallbackText().Length;
        }
    }
}
