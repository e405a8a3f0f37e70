/// <summary>
/// Wraps parsed font data as a TTF-format font file bound to its stream source.
/// </summary>
internal sealed class TrueTypeFont : FontFile
{
    private FontData fontData;

    public TrueTypeFont(FontData fontData, StreamSource3 source) : base(FontFormat.TTF, source)
    {
        this.fontData = fontData;
    }

    public FontData GetFontData()
    {
        return fontData;
    }
}
