/// <summary>
/// Mutable text style whose constructor fills in defaults and whose properties store values without
/// range checks. FontName is the exception: it rejects blank names and trims spaces and a
/// byte-order-mark character. FontIndex and LanguageIndex have private setters that no member here
/// calls, so they stay 0. Apply and IsEqual pass this style and the argument to EmptyContext
/// helpers.
/// </summary>
internal sealed class TextStyle : TextStyleBase, Aspose.PSD.FileFormats.Psd.Layers.Text.ITextStyle
{
    private string fontName;
    private double fontSize;
    private int fontIndex;
    private bool autoLeading;
    private double leading;
    private int tracking;
    private int kerning;
    private Aspose.PSD.FileFormats.Psd.AutoKerning autoKerning;
    private Aspose.PSD.Color fillColor;
    private Aspose.PSD.Color strokeColor;
    private bool hindiNumbers;
    private bool fauxBold;
    private bool fauxItalic;
    private bool underline;
    private bool strikethrough;
    private Aspose.PSD.FileFormats.Psd.FontBaseline fontBaseline;
    private double baselineShift;
    private Aspose.PSD.FileFormats.Psd.FontCaps fontCaps;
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
    /// Properties left out here keep their field defaults: Underline, Strikethrough and the
    /// standard vertical roman flag are false, BaselineShift is 0, and FontBaseline and FontCaps
    /// hold their enum zero value.
    /// </summary>
    public TextStyle()
    {
        // The default size is 12 with automatic leading; a Leading of 0 is stored alongside it.
        this.FontSize = 12;
        this.AutoLeading = true;
        this.Leading = 0;
        this.Tracking = 0;
        this.Kerning = 0;
        // Metric auto kerning, with tracking and manual kerning both left at zero.
        this.AutoKerning = Aspose.PSD.FileFormats.Psd.AutoKerning.Metric;
        // Black fill and a transparent stroke.
        this.FillColor = Aspose.PSD.Color.Black;
        this.StrokeColor = Aspose.PSD.Color.Transparent;
        this.HindiNumbers = false;
        this.FauxBold = false;
        this.FauxItalic = false;
        // Of the ligature and alternate options, only standard ligatures start on.
        this.StandardLigatures = true;
        this.DiscretionaryLigatures = false;
        this.ContextualAlternates = false;
        this.Fractions = false;
        this.NoBreak = false;
        // Both scales start at 1, and later values get no range check.
        this.VerticalScale = 1;
        this.HorizontalScale = 1;
        // Set last and through the validating setter, so the default name must pass the blank
        // check or the constructor throws.
        this.FontName = StringTable.GetString(1625647290);
    }

    /// <summary>
    /// Accepts any double, including zero or negative sizes.
    /// </summary>
    public double FontSize
    {
        get
        {
            return fontSize;
        }

        set
        {
            fontSize = value;
        }
    }

    public int FontIndex
    {
        get
        {
            return fontIndex;
        }

        private set
        {
            fontIndex = value;
        }
    }

    /// <summary>
    /// Returns the trimmed value, which can differ from the string last assigned.
    /// </summary>
    public string FontName
    {
        get
        {
            return fontName;
        }

        set
        {
            // Only spaces count as blank here: a tab-only name passes, while null, empty or
            // all-space input throws.
            if (string.IsNullOrEmpty(value) || value.Trim(' ').Length == 0)
            {
                throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageArgumentException(StringTable.GetString(1625647266));
            }

            // Strips leading and trailing spaces and the first element of Utf16ByteOrderMark,
            // keeping inner spaces: " My Font " becomes "My Font".
            fontName = value.Trim(new char[] { ByteOrderMarks.Utf16ByteOrderMark[0], ' ' });
        }
    }

    public bool AutoLeading
    {
        get
        {
            return autoLeading;
        }

        set
        {
            autoLeading = value;
        }
    }

    /// <summary>
    /// Stored independently of AutoLeading; this setter does not change that flag.
    /// </summary>
    public double Leading
    {
        get
        {
            return leading;
        }

        set
        {
            leading = value;
        }
    }

    public int Tracking
    {
        get
        {
            return tracking;
        }

        set
        {
            tracking = value;
        }
    }

    public int Kerning
    {
        get
        {
            return kerning;
        }

        set
        {
            kerning = value;
        }
    }

    /// <summary>
    /// Independent of Kerning; neither setter touches the other.
    /// </summary>
    public Aspose.PSD.FileFormats.Psd.AutoKerning AutoKerning
    {
        get
        {
            return autoKerning;
        }

        set
        {
            autoKerning = value;
        }
    }

    public Aspose.PSD.Color FillColor
    {
        get
        {
            return fillColor;
        }

        set
        {
            fillColor = value;
        }
    }

    public Aspose.PSD.Color StrokeColor
    {
        get
        {
            return strokeColor;
        }

        set
        {
            strokeColor = value;
        }
    }

    public bool HindiNumbers
    {
        get
        {
            return hindiNumbers;
        }

        set
        {
            hindiNumbers = value;
        }
    }

    public bool FauxBold
    {
        get
        {
            return fauxBold;
        }

        set
        {
            fauxBold = value;
        }
    }

    public bool FauxItalic
    {
        get
        {
            return fauxItalic;
        }

        set
        {
            fauxItalic = value;
        }
    }

    public bool Underline
    {
        get
        {
            return underline;
        }

        set
        {
            underline = value;
        }
    }

    public bool Strikethrough
    {
        get
        {
            return strikethrough;
        }

        set
        {
            strikethrough = value;
        }
    }

    public Aspose.PSD.FileFormats.Psd.FontBaseline FontBaseline
    {
        get
        {
            return fontBaseline;
        }

        set
        {
            fontBaseline = value;
        }
    }

    public double BaselineShift
    {
        get
        {
            return baselineShift;
        }

        set
        {
            baselineShift = value;
        }
    }

    public Aspose.PSD.FileFormats.Psd.FontCaps FontCaps
    {
        get
        {
            return fontCaps;
        }

        set
        {
            fontCaps = value;
        }
    }

    public bool StandardLigatures
    {
        get
        {
            return standardLigatures;
        }

        set
        {
            standardLigatures = value;
        }
    }

    public bool DiscretionaryLigatures
    {
        get
        {
            return discretionaryLigatures;
        }

        set
        {
            discretionaryLigatures = value;
        }
    }

    public bool ContextualAlternates
    {
        get
        {
            return contextualAlternates;
        }

        set
        {
            contextualAlternates = value;
        }
    }

    public int LanguageIndex
    {
        get
        {
            return languageIndex;
        }

        private set
        {
            languageIndex = value;
        }
    }

    /// <summary>
    /// Zero or negative scales are not checked.
    /// </summary>
    public double VerticalScale
    {
        get
        {
            return verticalScale;
        }

        set
        {
            verticalScale = value;
        }
    }

    public double HorizontalScale
    {
        get
        {
            return horizontalScale;
        }

        set
        {
            horizontalScale = value;
        }
    }

    public bool Fractions
    {
        get
        {
            return fractions;
        }

        set
        {
            fractions = value;
        }
    }

    public bool NoBreak
    {
        get
        {
            return noBreak;
        }

        set
        {
            noBreak = value;
        }
    }

    public bool IsStandardVerticalRomanAlignmentEnabled
    {
        get
        {
            return isStandardVerticalRomanAlignmentEnabled;
        }

        set
        {
            isStandardVerticalRomanAlignmentEnabled = value;
        }
    }

    /// <summary>
    /// The cast requires an argument derived from TextStyleBase; any other ITextStyle throws
    /// InvalidCastException, and null passes through as null.
    /// </summary>
    public void Apply(Aspose.PSD.FileFormats.Psd.Layers.Text.ITextStyle style)
    {
        EmptyContext.ApplyStyle(this, (TextStyleBase)style);
    }

    /// <summary>
    /// There is no cast here, so any ITextStyle implementation reaches the comparison.
    /// </summary>
    public bool IsEqual(Aspose.PSD.FileFormats.Psd.Layers.Text.ITextStyle style)
    {
        return EmptyContext.AreStylesEqual(this, style);
    }
}
