/// <summary>
/// Holds a run of text in five readonly fields: text, an EvalContext font, a language string, an
/// enabled flag and an azy style, all fixed at construction. GetGlyphs stores nothing; on every
/// call it asks the font's cpuq() for the glyph values.
/// </summary>
internal sealed class TextRun2
{
    private readonly string text;
    private readonly EvalContext font;
    private readonly string language;
    private readonly bool enabled;
    private readonly azy style;

    public TextRun2(string text, EvalContext font, string language, bool enabled, azy style)
    {
        this.text = text;
        this.font = font;
        this.language = language;
        this.enabled = enabled;
        this.style = style;
    }

    public string GetText()
    {
        return text;
    }

    public EvalContext GetFont()
    {
        return font;
    }

    public FixedNumber[] GetGlyphs()
    {
        return GetFont().cpuq();
    }

    public string GetLanguage()
    {
        return language;
    }

    public bool IsEnabled2()
    {
        return enabled;
    }

    public azy GetStyle()
    {
        return style;
    }
}
