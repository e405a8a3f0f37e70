/*
 * Holds document-wide settings as mutable fields with initial values. A few helpers copy
 * font-embedding flags and answer questions about the multiple-pages layout and the print flags.
 * Every field initialized with a new instance is non-null from construction, so callers can reach
 * into those sub-objects on a fresh state without creating them first.
 */
using ZenbeMex.Fonts;
using ZenbeMex.Settings;

internal sealed class DocumentSettingsState
{
    internal FormatState2 ColorSchemeData = new FormatState2();

    internal FontCharset ThemeData;

    internal bool BoolOption1;

    internal bool BoolOption2;

    internal bool BoolOption3;

    internal bool BoolOption4;

    internal bool EmbedTrueTypeFonts;

    internal bool EmbedSystemFonts;

    internal bool SaveSubsetFonts;

    internal bool BoolOption5;

    internal bool BoolOption6;

    internal bool BoolOption7;

    internal bool ForceRtlUserDefined;

    internal bool MultiplePagesEnabled;

    internal string DefaultTableStyle = string.Empty;

    internal PageNumberAlignment TabStops;

    internal PageNumberAlignment SecondaryAlignment;

    internal bool BoolOption8;

    internal FlagSet Flags = new FlagSet();

    internal bool UseSubFontBySize;

    internal bool DisplayBackgroundShape;

    internal MultiplePagesType MultiplePagesType;

    /// <summary>
    /// Initialized explicitly to byae; CompatibilityLevel further down likewise starts at byba.
    /// </summary>
    internal ListKind2 ListKind = ListKind2.byae;

    internal bool HideGrammaticalErrors;

    internal bool HideSpellingErrors;

    internal MailMergeSettings MailMergeOptions = new MailMergeSettings();

    internal DisplayUnit DisplayUnit;

    internal bool MirrorMargins;

    /// <summary>
    /// All five print flags start true, so HasAnyPrintFlag returns true on a new instance until the
    /// flags are cleared one by one or by SetAllPrintFlags(false).
    /// </summary>
    internal bool PrintFlagOne = true;

    internal bool PrintFlagTwo = true;

    internal bool PrintFlagThree = true;

    internal bool PrintFlagFour = true;

    internal bool PrintFlagFive = true;

    internal ProtectionSettings WritingStyleData = new ProtectionSettings();

    internal bool BoolOption9;

    internal bool UseWord2002TableRules;

    internal bool UseLegacyIndent;

    internal int CharacterSpacingControl;

    internal WriteProtection WriteProtection = new WriteProtection();

    internal bool SplitPageBreakAndParagraphMark;

    /// <summary>
    /// Numeric options here and below carry fixed non-zero initial values such as 720, 12287, 180
    /// and 1440; a new instance holds these, not zero.
    /// </summary>
    internal int IntOption1 = 720;

    internal int IntOption2;

    internal bool BoolOption10;

    internal bool UseWordPerfectStyles;

    internal HyphenationOptions HyphenationOptions = new HyphenationOptions();

    internal JustificationMode JustificationMode;

    internal bool BoolOption11;

    internal LanguageId StyleSheetData;

    internal string TitleText;

    internal string StringOption1;

    internal string KeywordsText;

    internal bool ExpandLayoutLines;

    internal cpc AdditionalData;

    internal bool BoolOption12;

    internal bool BoolOption13;

    internal int IntOption3 = 12287;

    internal bool BoolOption14;

    internal bool ShowFieldShading;

    internal bool ShowLineNumbers;

    internal bool ShowBookmarks;

    internal int DefaultLeftIndent = 180;

    internal int IntOption4 = 180;

    internal int IntOption5 = 1;

    internal int IntOption6 = 1;

    internal bool AutoHyphenate = true;

    internal int PageWidthTwips = 1800;

    internal int IntOption7 = 1440;

    /// <summary>
    /// FrameOptions, ShapeOptions, CompatibilityOptions and the other sub-objects are created per
    /// instance, so two states share none of them unless one is reassigned.
    /// </summary>
    internal IntCounter FrameOptions = new IntCounter();

    internal int IntOption8 = 96;

    internal SectionProperties ShapeOptions = new SectionProperties();

    internal NumberingKind CompatibilityLevel = NumberingKind.byba;

    internal bool BoolOption15 = true;

    internal CompatibilityOptions CompatibilityOptions = new CompatibilityOptions();

    internal bool UseAutoSpaceForHan;

    internal bool UseAutoSpaceForAsian;

    internal bool BoolOption16;

    internal bool BoolOption17;

    internal bool WidowControlDefault;

    internal bool SuppressBlankLines;

    internal bool SuppressSpaceBeforeAfter;

    /// <summary>
    /// DefaultLanguageName, like TitleText, KeywordsText and the other string options except
    /// DefaultTableStyle, starts null and needs a null check before use.
    /// </summary>
    internal string DefaultLanguageName;

    internal bool PrintColorsAsBlack;

    internal bool PrintReverseOrder;

    internal bool PrintDrawingObjects;

    internal int DefaultPageCount;

    internal int IntOption9;

    internal ViewOptions ViewOptions = new ViewOptions();

    internal ProofingState ProofingState = new ProofingState();

    internal MathFormatOptions TableOptions = new MathFormatOptions();

    internal dpk FootnoteOptions = new dpk();

    internal EntryCollection2 EndnoteOptions = new EntryCollection2();

    internal bool UseLegacyLineBreaks;

    internal bool UseLegacyPunctuation;

    internal bool UseLegacyNumbering;

    internal bool UseLegacyBorders;

    internal bool BoolOption18;

    internal bool UseLegacyEndnotes;

    internal bool BoolOption19;

    internal string StringOption2;

    internal bool BoolOption20;

    internal int IntOption10;

    internal string StringOption3;

    internal LanguageId DefaultStyleSheet;

    internal int DefaultDecimalPlaces = 9;

    internal bool UseLegacyColumns;

    internal bool UseLegacySpacing;

    internal bool BoolOption21;

    internal bool BoolOption22;

    internal bool BoolOption23 = true;

    internal bool UseLegacyWrap;

    internal bool BoolOption24;

    internal bool UseLegacyBookmarks;

    internal bool BoolOption25;

    internal int IntOption11;

    internal bool BoolOption26;

    /// <summary>
    /// Copies exactly the three embedding flags from the font collection and overwrites the current
    /// values; other settings are untouched.
    /// </summary>
    internal void ApplyFontEmbedding(FontInfoCollection fonts)
    {
        EmbedTrueTypeFonts = fonts.EmbedTrueTypeFonts;
        EmbedSystemFonts = fonts.EmbedSystemFonts;
        SaveSubsetFonts = fonts.SaveSubsetFonts;
    }

    /// <summary>
    /// Returns true whenever MultiplePagesEnabled is false; when it is true, only the four listed
    /// types return true. For example, enabled with a type outside those four yields false.
    /// </summary>
    internal bool IsMultiplePagesLayout()
    {
        if (!MultiplePagesEnabled)
        {
            return true;
        }

        if (MultiplePagesType == MultiplePagesType.MirrorMargins)
        {
            return true;
        }

        if (MultiplePagesType == MultiplePagesType.BookFoldPrinting)
        {
            return true;
        }

        if (MultiplePagesType == MultiplePagesType.BookFoldPrintingReverse)
        {
            return true;
        }

        if (MultiplePagesType == MultiplePagesType.TwoPagesPerSheet)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks only at MultiplePagesType and not at MultiplePagesEnabled, so it can report book-fold
    /// printing while the multiple-pages option is off.
    /// </summary>
    internal bool IsBookFoldPrinting()
    {
        if (MultiplePagesType == MultiplePagesType.BookFoldPrinting)
        {
            return true;
        }
        if (MultiplePagesType == MultiplePagesType.BookFoldPrintingReverse)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// False only when all five flags are false. The first four are tested together, and
    /// PrintFlagFive decides the result only when they are all off.
    /// </summary>
    internal bool HasAnyPrintFlag()
    {
        if (!PrintFlagOne && !PrintFlagTwo && !PrintFlagThree && !PrintFlagFour)
        {
            return PrintFlagFive;
        }

        return true;
    }

    /// <summary>
    /// After this call HasAnyPrintFlag returns value, since all five flags then agree.
    /// </summary>
    internal void SetAllPrintFlags(bool value)
    {
        PrintFlagOne = value;
        PrintFlagTwo = value;
        PrintFlagThree = value;
        PrintFlagFour = value;
        PrintFlagFive = value;
    }
}
