/*
 * Holds one text style's character settings as plain fields behind the ITextStyleEditor and
 * ITextStyle properties. The constructor sets defaults through the public setters, so FontName's
 * validation also runs on the default name. Apply and IsEqual hand this style and another one to
 * TextStyleHelper to copy or compare them. FontIndex and LanguageIndex are read-only properties
 * backed by private setter methods.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal sealed class TextStyle2 : ITextStyleEditor, ITextStyle
{
    private string fontName;
    private double fontSize;
    private int fontIndex;
    private bool autoLeading;
    private double leading;
    private int tracking;
    private int kerning;
    private AutoKerning autoKerning;
    private Color fillColor;
    private Color strokeColor;
    private bool hindiNumbers;
    private bool fauxBold;
    private bool fauxItalic;
    private bool underline;
    private bool strikethrough;
    private FontBaseline fontBaseline;
    private double baselineShift;
    private FontCaps fontCaps;
    private bool standardLigatures;
    private bool discretionaryLigatures;
    private bool contextualAlternates;
    private int languageIndex;
    private double verticalScale;
    private double horizontalScale;
    private bool fractions;
    private bool noBreak;
    private bool isStandardVerticalRomanAlignmentEnabled;


    /// <summary>
    /// Fields not assigned here keep their defaults: Underline, Strikethrough and
    /// IsStandardVerticalRomanAlignmentEnabled are false, BaselineShift, FontIndex and
    /// LanguageIndex are 0, and FontBaseline and FontCaps hold the enum value 0.
    /// </summary>
    public TextStyle2()
    {
        FontSize = 12;
        AutoLeading = true;
        Leading = 0;
        Tracking = 0;
        Kerning = 0;
        AutoKerning = AutoKerning.Metric;
        FillColor = Color.Black;
        StrokeColor = Color.Transparent;
        HindiNumbers = false;
        FauxBold = false;
        FauxItalic = false;
        StandardLigatures = true;
        DiscretionaryLigatures = false;
        ContextualAlternates = false;
        Fractions = false;
        NoBreak = false;
        VerticalScale = 1;
        HorizontalScale = 1;
        // Set last, through the property, so the default is checked and trimmed exactly like a
        // caller-supplied name.
        FontName = "MyriadPro-Regular";
    }

    /// <summary>
    /// Stored as given with no range check, so zero or negative sizes are kept.
    /// </summary>
    public double FontSize
    {
        get { return fontSize; }
        set { fontSize = value; }
    }

    /// <summary>
    /// Read-only here; the value is written only by SetFontIndex.
    /// </summary>
    public int FontIndex
    {
        get { return fontIndex; }
    }

    private void SetFontIndex(int value)
    {
        fontIndex = value;
    }

    /// <summary>
    /// Rejects null, empty or space-only names with PsdImageArgumentException. Only the space
    /// character counts, so a name made of tabs passes. The stored name has spaces and the first
    /// character of ByteOrderMark.bomString trimmed from both ends, so "  Arial " is stored as
    /// "Arial".
    /// </summary>
    public string FontName
    {
        get { return fontName; }
        set
        {
            if (string.IsNullOrEmpty(value) || value.Trim(' ').Length == 0)
                throw new PsdImageArgumentException("Value could not be null or empty.");
            fontName = value.Trim(ByteOrderMark.bomString[0], ' ');
        }
    }

    public bool AutoLeading
    {
        get { return autoLeading; }
        set { autoLeading = value; }
    }

    public double Leading
    {
        get { return leading; }
        set { leading = value; }
    }

    public int Tracking
    {
        get { return tracking; }
        set { tracking = value; }
    }

    public int Kerning
    {
        get { return kerning; }
        set { kerning = value; }
    }

    public AutoKerning AutoKerning
    {
        get { return autoKerning; }
        set { autoKerning = value; }
    }

    public Color FillColor
    {
        get { return fillColor; }
        set { fillColor = value; }
    }

    public Color StrokeColor
    {
        get { return strokeColor; }
        set { strokeColor = value; }
    }

    public bool HindiNumbers
    {
        get { return hindiNumbers; }
        set { hindiNumbers = value; }
    }

    public bool FauxBold
    {
        get { return fauxBold; }
        set { fauxBold = value; }
    }

    public bool FauxItalic
    {
        get { return fauxItalic; }
        set { fauxItalic = value; }
    }

    public bool Underline
    {
        get { return underline; }
        set { underline = value; }
    }

    public bool Strikethrough
    {
        get { return strikethrough; }
        set { strikethrough = value; }
    }

    public FontBaseline FontBaseline
    {
        get { return fontBaseline; }
        set { fontBaseline = value; }
    }

    public double BaselineShift
    {
        get { return baselineShift; }
        set { baselineShift = value; }
    }

    public FontCaps FontCaps
    {
        get { return fontCaps; }
        set { fontCaps = value; }
    }

    public bool StandardLigatures
    {
        get { return standardLigatures; }
        set { standardLigatures = value; }
    }

    public bool DiscretionaryLigatures
    {
        get { return discretionaryLigatures; }
        set { discretionaryLigatures = value; }
    }

    public bool ContextualAlternates
    {
        get { return contextualAlternates; }
        set { contextualAlternates = value; }
    }

    /// <summary>
    /// Read-only here; the value is written only by SetLanguageIndex.
    /// </summary>
    public int LanguageIndex
    {
        get { return languageIndex; }
    }

    private void SetLanguageIndex(int value)
    {
        languageIndex = value;
    }

    /// <summary>
    /// Both scales start at 1 in the constructor and accept any value, including 0 or negatives.
    /// </summary>
    public double VerticalScale
    {
        get { return verticalScale; }
        set { verticalScale = value; }
    }

    public double HorizontalScale
    {
        get { return horizontalScale; }
        set { horizontalScale = value; }
    }

    public bool Fractions
    {
        get { return fractions; }
        set { fractions = value; }
    }

    public bool NoBreak
    {
        get { return noBreak; }
        set { noBreak = value; }
    }

    public bool IsStandardVerticalRomanAlignmentEnabled
    {
        get { return isStandardVerticalRomanAlignmentEnabled; }
        set { isStandardVerticalRomanAlignmentEnabled = value; }
    }

    /// <summary>
    /// Passes this style and textStyle to TextStyleHelper.CopyStyle. The argument is cast to
    /// ITextStyleEditor, so an ITextStyle that does not implement it throws InvalidCastException.
    /// </summary>
    public void Apply(ITextStyle textStyle)
    {
        TextStyleHelper.CopyStyle(this, (ITextStyleEditor)textStyle);
    }

    /// <summary>
    /// Comparison is left to TextStyleHelper.StylesEqual. Equals is not overridden, so object
    /// equality stays by reference.
    /// </summary>
    public bool IsEqual(ITextStyle style)
    {
        return TextStyleHelper.StylesEqual(this, style);
    }

    public void SetKerning(int value)
    {
        SetFontIndex(value);
    }

    public void SetLeading(int value)
    {
        SetLanguageIndex(value);
    }
}
