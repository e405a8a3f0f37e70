/*
 * Mutable holder for text formatting: size, weight, italic flag, font name, fallback name and
 * FontStyle, readable by anyone and settable only inside the assembly. The values are independent,
 * so setting the weight or italic flag does not change FontStyle and callers must keep them
 * consistent.
 */
using SelneNo;

[TagAttribute]
internal sealed class TextStyle3
{
    private int fontSize;
    private int fontWeight;
    private bool isItalic;
    private string fontName;
    /// <summary>
    /// Stored alongside fontName; nothing in this class chooses between the two.
    /// </summary>
    private string fallbackFontName;
    private FontStyle fontStyle;

    public int GetFontSize()
    {
        return fontSize;
    }

    internal void SetFontSize(int newValue)
    {
        fontSize = newValue;
    }

    public int GetFontWeight()
    {
        return fontWeight;
    }

    internal void SetFontWeight(int newValue)
    {
        fontWeight = newValue;
    }

    public bool GetIsItalic()
    {
        return isItalic;
    }

    internal void SetIsItalic(bool newValue)
    {
        isItalic = newValue;
    }

    public string GetFontName()
    {
        return fontName;
    }

    internal void SetFontName(string newValue)
    {
        fontName = newValue;
    }

    public string GetFallbackFontName()
    {
        return fallbackFontName;
    }

    internal void SetFallbackFontName(string newValue)
    {
        fallbackFontName = newValue;
    }

    /// <summary>
    /// The style of the font.
    /// </summary>
    public FontStyle GetFontStyle()
    {
        return fontStyle;
    }

    /// <summary>
    /// Stored as given, so combined flags such as Bold | Italic are kept intact.
    /// </summary>
    internal void SetFontStyle(FontStyle newValue)
    {
        fontStyle = newValue;
    }
}
