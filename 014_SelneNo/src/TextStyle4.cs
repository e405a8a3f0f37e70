using System;
using SelneNo;

/// <summary>
/// Character style data
/// </summary>
[Tag]
internal sealed class TextStyle4 : IRangeSettable, ITextStyle
{
    /// <summary>
    /// Never null or blank once construction finishes, because the constructor ends by setting
    /// "Arial" through the validating setter.
    /// </summary>
    private string fontName;
    /// <summary>
    /// Character Size
    /// </summary>
    private double fontSize;
    /// <summary>
    /// FontIndex and LanguageIndex have private setters. Outside code changes them only through the
    /// two one-line methods at the end of the class.
    /// </summary>
    private int fontIndex;
    private bool autoLeading;
    private double leading;
    private int tracking;
    private int kerning;
    private KerningMode autoKerning;
    private Color fillColor;
    private Color strokeColor;
    private bool hindiNumbers;
    private bool fauxBold;
    private bool fauxItalic;
    private bool underline;
    private bool strikethrough;
    private BaselineMode fontBaseline;
    private double baselineShift;
    private CapsMode fontCaps;
    private bool standardLigatures;
    private bool discretionaryLigatures;
    private bool contextualAlternates;
    private int languageIndex;
    private double verticalScale;
    private double horizontalScale;
    private bool fractions;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextStyle4"/> class.
    /// </summary>
    public TextStyle4()
    {
        // Underline, Strikethrough, FontBaseline, BaselineShift, FontCaps, FontIndex and
        // LanguageIndex are not set here, so they keep their zero defaults.
        this.FontSize = 12;
        this.AutoLeading = true;
        this.Leading = 0;
        this.Tracking = 0;
        this.Kerning = 0;
        this.AutoKerning = KerningMode.Metrics;
        // Defaults are a black fill and a transparent stroke.
        this.FillColor = Color.Black;
        this.StrokeColor = Color.Transparent;
        this.HindiNumbers = false;
        this.FauxBold = false;
        this.FauxItalic = false;
        // Only standard ligatures start on. Discretionary ligatures, contextual alternates and
        // fractions start off.
        this.StandardLigatures = true;
        this.DiscretionaryLigatures = false;
        this.ContextualAlternates = false;
        this.Fractions = false;
        this.VerticalScale = 1;
        this.HorizontalScale = 1;
        // Assigned through the property, so the default passes the same check and trim as a
        // caller's value.
        this.FontName = "Arial";
    }

    /// <summary>
    /// Gets or sets Character Size defaults to 12
    /// </summary>
    public double FontSize
    {
        get
        {
            return this.fontSize;
        }

        // No range check. Zero or negative sizes are stored as given. The constructor default is
        // 12.
        set
        {
            this.fontSize = value;
        }
    }

    /// <summary>
    /// Gets FontIndex
    /// </summary>
    public int FontIndex
    {
        get
        {
            return this.fontIndex;
        }

        private set
        {
            this.fontIndex = value;
        }
    }

    /// <summary>
    /// Gets or sets Font Name
    /// Sample Font Name: Arial
    /// </summary>
    public string FontName
    {
        get
        {
            return this.fontName;
        }

        set
        {
            // Null, empty and space-only names are rejected before trimming. Other whitespace,
            // such as tabs, passes the check and is not trimmed.
            if (string.IsNullOrEmpty(value) || value.Trim(' ').Length == 0)
            {
                throw new ResourceException2("Sanusking Name can not be NULL or Empty string");
            }

            // Trims spaces and the first character of ByteOrderMarkHelper.belg from both ends
            // only. Inner characters are kept.
            this.fontName = value.Trim(new char[] { ByteOrderMarkHelper.belg[0], ' ' });
        }
    }

    /// <summary>
    /// Gets or sets A value indicating whether AutoLeading is used to calculate leading.
    /// </summary>
    public bool AutoLeading
    {
        get
        {
            return this.autoLeading;
        }

        set
        {
            this.autoLeading = value;
        }
    }

    /// <summary>
    /// Gets or sets Leading Size.
    /// </summary>
    public double Leading
    {
        get
        {
            return this.leading;
        }

        set
        {
            // Stored independently of AutoLeading. The constructor default is 0.
            this.leading = value;
        }
    }

    /// <summary>
    /// Gets or sets Tracking Size
    /// </summary>
    public int Tracking
    {
        get
        {
            return this.tracking;
        }

        set
        {
            this.tracking = value;
        }
    }

    /// <summary>
    /// Gets or sets The Font Kerning size
    /// </summary>
    public int Kerning
    {
        get
        {
            return this.kerning;
        }

        set
        {
            this.kerning = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating how Roman text is kerned.
    /// </summary>
    public KerningMode AutoKerning
    {
        get
        {
            return this.autoKerning;
        }

        set
        {
            this.autoKerning = value;
        }
    }

    /// <summary>
    /// Gets or sets The FillColor of the Text.
    /// </summary>
    public Color FillColor
    {
        get
        {
            return this.fillColor;
        }

        set
        {
            this.fillColor = value;
        }
    }

    /// <summary>
    /// Gets or sets The StrokeColor of the Text.
    /// </summary>
    public Color StrokeColor
    {
        get
        {
            return this.strokeColor;
        }

        set
        {
            this.strokeColor = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether hindi numbers is used.
    /// Used in Arabic and Hebrew.
    /// </summary>
    public bool HindiNumbers
    {
        get
        {
            return this.hindiNumbers;
        }

        set
        {
            this.hindiNumbers = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether FauxBold is used
    /// </summary>
    public bool FauxBold
    {
        get
        {
            return this.fauxBold;
        }

        set
        {
            this.fauxBold = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether FauxItalic is used
    /// </summary>
    public bool FauxItalic
    {
        get
        {
            return this.fauxItalic;
        }

        set
        {
            this.fauxItalic = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether Text has an Underline
    /// </summary>
    public bool Underline
    {
        get
        {
            return this.underline;
        }

        set
        {
            this.underline = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether Text has a Strikethrough
    /// </summary>
    public bool Strikethrough
    {
        get
        {
            return this.strikethrough;
        }

        set
        {
            this.strikethrough = value;
        }
    }

    /// <summary>
    /// Gets or sets a value to indicate how the baseline should be changed.
    /// </summary>
    public BaselineMode FontBaseline
    {
        get
        {
            return this.fontBaseline;
        }

        set
        {
            this.fontBaseline = value;
        }
    }

    /// <summary>
    /// Gets or sets the BaselineShift of the Text.
    /// </summary>
    public double BaselineShift
    {
        get
        {
            return this.baselineShift;
        }

        set
        {
            this.baselineShift = value;
        }
    }

    /// <summary>
    /// Gets or sets a value to indicate how the letters of Roman text are capitalized up.
    /// </summary>
    public CapsMode FontCaps
    {
        get
        {
            return this.fontCaps;
        }

        set
        {
            this.fontCaps = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating Allows use of those ligatures that are to be considered standard.
    /// Whether to standard ligatures should be used.
    /// </summary>
    public bool StandardLigatures
    {
        get
        {
            return this.standardLigatures;
        }

        set
        {
            this.standardLigatures = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating Allows use of those ligatures that are to be considered discretionary.
    /// </summary>
    public bool DiscretionaryLigatures
    {
        get
        {
            return this.discretionaryLigatures;
        }

        set
        {
            this.discretionaryLigatures = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating alternates that are context based. Whether to use contextual alternates.
    /// </summary>
    public bool ContextualAlternates
    {
        get
        {
            return this.contextualAlternates;
        }

        set
        {
            this.contextualAlternates = value;
        }
    }

    /// <summary>
    /// Gets LanguageIndex
    /// </summary>
    public int LanguageIndex
    {
        get
        {
            return this.languageIndex;
        }

        private set
        {
            this.languageIndex = value;
        }
    }

    /// <summary>
    /// Gets or sets Permits use of vertical-size glyphs
    /// </summary>
    public double VerticalScale
    {
        get
        {
            return this.verticalScale;
        }

        set
        {
            // The constructor default is 1. It is stored without a range check, as is
            // HorizontalScale.
            this.verticalScale = value;
        }
    }

    /// <summary>
    /// Gets or sets Permits use of horizontal-size glyphs
    /// </summary>
    public double HorizontalScale
    {
        get
        {
            return this.horizontalScale;
        }

        set
        {
            this.horizontalScale = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether Permits use of fractional glyphs.
    /// </summary>
    public bool Fractions
    {
        get
        {
            return this.fractions;
        }

        set
        {
            this.fractions = value;
        }
    }

    /// <summary>
    /// Copy this instance to destination
    /// </summary>
    /// <param name="destination">Destination instance</param>
    public void CopyFrom(ITextStyle destination) => TextStyleUtilities.CopyCharacterStyle(this, (IRangeSettable)destination);

    /// <summary>
    /// Compares this instance to second instance and returns True if they are equal
    /// </summary>
    /// <param name="second">Second type to compare</param>
    /// <returns>Returns a value indicating whether two instance are equal</returns>
    public bool __n88284b1a1d7e5230e8bcce41(ITextStyle second) => TextStyleUtilities.AreCharacterStylesEqual(this, second);

    /// <summary>
    /// The only way for outside code to set FontIndex.
    /// </summary>
    public void __n6cd066388aa7c374d157efab(int value) => FontIndex = value;

    /// <summary>
    /// Assigns LanguageIndex. It is the only way for outside code to change it.
    /// </summary>
    public void SetMaximum(int value) => LanguageIndex = value;
}
