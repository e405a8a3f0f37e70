/*
 * Immutable set of text-formatting permissions, plus a font size limit and a default font, all
 * fixed when the object is built.
 */
#pragma warning disable 1591

internal sealed class TextFormatOptions
{
    internal readonly bool AllowBold;
    internal readonly bool AllowItalic;
    internal readonly bool AllowUnderline;
    internal readonly bool AllowStrikethrough;
    internal readonly bool AllowColor;
    internal readonly int FontSizeLimit;
    internal readonly bool AllowHighlight;
    internal readonly ZenbeMex.Font DefaultFont;
    internal readonly bool AllowShading;
    internal readonly bool AllowHidden;

    /// <summary>
    /// The parameter order differs from the field order: shading comes fifth, after strikethrough,
    /// and color seventh, after the size limit. Callers must pass values in this parameter order.
    /// </summary>
    internal TextFormatOptions(bool allowBold, bool allowItalic, bool allowUnderline, bool allowStrikethrough,
        bool allowShading, int fontSizeLimit, bool allowColor, bool allowHighlight, ZenbeMex.Font defaultFont,
        bool allowHidden)
    {
        AllowBold = allowBold;
        AllowItalic = allowItalic;
        AllowUnderline = allowUnderline;
        AllowShading = allowShading;
        AllowStrikethrough = allowStrikethrough;
        FontSizeLimit = fontSizeLimit;
        AllowColor = allowColor;
        AllowHighlight = allowHighlight;
        DefaultFont = defaultFont;
        AllowHidden = allowHidden;
    }
}
