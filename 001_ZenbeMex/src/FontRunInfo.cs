/*
 * Captures a run's font properties once and hands out font matches per script on demand. The
 * constructor reads the bold, italic, shadow, outline and size values and resolves the four script
 * font names against the document theme. GetFont checks a cache that has one slot per script. On a
 * miss it picks the script's font name, derives a style from the script and character, asks the
 * font factory for a font, and stores the result. The slot depends only on the script, so the
 * style worked out for the first character requested in a script is the one reused for later
 * characters of that script.
 */
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Themes;
using ZenbeMex.Markup;

using System.Drawing;  

/// <summary>
/// Represents state associated with prepared text runs and their styles.
/// </summary>
internal sealed class FontRunInfo
{
    internal readonly ZenbeMex.Font font;

    internal readonly bool isBold;

    internal readonly bool isBoldComplex;

    internal readonly bool isItalic;

    internal readonly bool isItalicComplex;

    internal readonly string asciiFontName;

    internal readonly string otherFontName;

    internal readonly string complexFontName;

    internal readonly string farEastFontName;

    internal readonly int fontSize;

    internal readonly bool isShadow;

    internal readonly bool isOutline;

    private FontMatch asciiFont;

    private FontMatch farEastFont;

    private FontMatch complexFont;

    private FontMatch otherFont;

    private readonly IFontFactory fontFactory;

    internal FontRunInfo(FontProperties runProps, Inline element, IFontFactory factory)
    {
        Theme theme = element.Document.GetTheme();
        font = ZenbeMex.Font.FromProperties(runProps);
        isBold = runProps.GetBold().ToBool();
        isBoldComplex = runProps.GetBoldComplex().ToBool();
        isItalic = runProps.GetItalic().ToBool();
        isItalicComplex = runProps.GetItalicComplex().ToBool();
        // Each name passes through FontInfo4.ResolveName with the theme here, once, so GetFontName
        // only selects among the stored results.
        asciiFontName = FontInfo4.ResolveName(runProps.GetAsciiFontName(), theme);
        otherFontName = FontInfo4.ResolveName(runProps.GetOtherFontName(), theme);
        complexFontName = FontInfo4.ResolveName(runProps.GetComplexFontName(), theme);
        farEastFontName = FontInfo4.ResolveName(runProps.GetFarEastFontName(), theme);
        isShadow = runProps.GetShadow().ToBool();
        isOutline = runProps.GetOutline().ToBool();
        fontSize = runProps.GetSize();
        fontFactory = factory;
    }

    internal FontMatch GetFont(int charCode, ScriptKind script)
    {
        var match = GetCachedFont(script);
        if (match == null)
        {
            var name = this.GetFontName(script);
            // A factory result is cached even when it is null, and a null slot reads as a miss, so
            // the next call for that script asks the factory again.
            match = fontFactory.CreateFontFromFile(name, this.GetFontStyle(script, charCode));
            this.SetCachedFont(script, match);
        }

        return match;
    }

    internal string GetFontName(ScriptKind script)
    {
        return DocumentHelpers.PickForScript(script, asciiFontName, complexFontName, otherFontName, farEastFontName);
    }

    private FontMatch GetCachedFont(ScriptKind script)
    {
        switch (script)
        {
            case ScriptKind.Ascii:
                return asciiFont;
            case ScriptKind.ComplexScript:
                return complexFont;
            case ScriptKind.FarEast:
                return farEastFont;
            // Other scripts, and any ScriptKind value not listed, share the otherFont slot,
            // matching the default branch of SetCachedFont.
            default:
                return otherFont;
        }
    }

    private void SetCachedFont(ScriptKind script, FontMatch match)
    {
        switch (script)
        {
            case ScriptKind.Ascii:
                asciiFont = match;
                break;
            case ScriptKind.ComplexScript:
                complexFont = match;
                break;
            case ScriptKind.FarEast:
                farEastFont = match;
                break;
            default:
                otherFont = match;
                break;
        }
    }

    private FontStyle GetFontStyle(ScriptKind script, int charCode)
    {
        // Digits never get complex-script italics: for a digit code this value is false even when
        // isItalicComplex is set.
        var italic = !CharClassifier.IsDigitCode(charCode) && isItalicComplex;
        // Only the complex script uses the complex bold and italic flags, and every other script
        // uses the plain ones. Example: ComplexScript with a digit code, isBoldComplex true and
        // isItalicComplex true gives Bold without Italic.
        if (script != ScriptKind.ComplexScript)
        {
            return ToFontStyle(isBold, isItalic);
        }

        return ToFontStyle(isBoldComplex, italic);
    }

    private static FontStyle ToFontStyle(bool bold, bool italic)
    {
        var style = FontStyle.Regular;
        if (bold)
        {
            style |= FontStyle.Bold;
        }

        if (italic)
        {
            style |= FontStyle.Italic;
        }

        return style;
    }
}
