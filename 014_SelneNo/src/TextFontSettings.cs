/*
 * Holds font settings: size, line spacing, an italic flag, family, name and a FontStyle. The
 * getters are public, but the setters are internal, so only this assembly can change a value. No
 * value is checked: sizes can be zero or negative, and the strings stay null until set.
 */
using SelneNo;

internal sealed class TextFontSettings
{
    private int fontSize;

    private int lineSpacing;

    private bool isItalic;

    private string fontFamily;

    private string fontName;

    private FontStyle fontStyle;

    internal TextFontSettings() {
    }

    public int GetFontSize() { return fontSize; }

    internal void SetFontSize(int fontSize) {
        this.fontSize = fontSize;
    }

    public int GetLineSpacing() { return lineSpacing; }

    internal void SetLineSpacing(int lineSpacing) {
        this.lineSpacing = lineSpacing;
    }

    public bool GetIsItalic() { return isItalic; }

    /// <summary>
    /// The flag is stored apart from fontStyle. Setting one never updates the other, so they can
    /// disagree.
    /// </summary>
    internal void SetIsItalic(bool italic) {
        isItalic = italic;
    }

    public string GetFontFamily() { return fontFamily; }

    internal void SetFontFamily(string fontFamily) {
        this.fontFamily = fontFamily;
    }

    public string GetFontName() { return fontName; }

    internal void SetFontName(string fontName) {
        this.fontName = fontName;
    }

    public FontStyle GetFontStyle() { return fontStyle; }

    internal void SetFontStyle(FontStyle fontStyle) {
        this.fontStyle = fontStyle;
    }
}
