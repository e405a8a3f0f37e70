/// <summary>
/// A mutable set of document-wide settings held in internal fields. Many fields start at type
/// defaults, while some are given explicit starting values or new sub-objects. A few helpers derive
/// layout answers from the page-layout fields, and two helpers read or set the five visibility
/// flags together.
/// </summary>
internal sealed class DocumentSettings
{
    /// <summary>
    /// Fields without an initialiser start as false, zero, null or the enum's zero value until
    /// something assigns them.
    /// </summary>
    internal FootnoteSeparatorFlags document;
    internal bool hasHeaderFooter;
    internal bool useSingleLine;
    internal bool showBookmarks;
    internal bool applyAutoSpacing;
    internal bool embedTrueTypeFonts;
    internal bool embedSystemFonts;
    internal bool saveSubsetFonts;
    internal bool isMirrored;
    internal bool useTableGrid;
    internal bool isLocked;
    internal bool isFinal;
    internal bool isSinglePageLayout;
    internal FlagKind footnoteOptions;
    internal FlagKind endnoteOptions;
    internal bool showHiddenText;
    internal bool wrapTextAroundObjects;
    internal bool showObjectAnchors;
    internal ZenbeMex.Settings.MultiplePagesType multiplePages;
    internal bool printTwoOnOne;
    internal bool viewAsPrintLayout;
    internal LineSpacingKind lineSpacing;
    internal bool showPlaceholders;
    internal bool useAlternateDigits;
    internal bool reverseBorders;
    internal bool mirrorIndents;
    internal int zoomPercent;
    internal bool allowSpaceOfSameStyle;
    internal int tabStopInterval;
    internal bool autoHyphenation;
    internal bool suppressTopSpacing;
    internal ZenbeMex.Settings.JustificationMode justificationMode;
    internal bool doNotExpandShift;
    internal ColorValue3 defaultStyle;
    internal string attachedTemplate;
    internal string templateLink;
    internal string templatePath;
    internal bool displayAlerts;
    internal TextAlignKind proofing;
    internal bool useWordWrap;
    internal bool showSpaces;
    internal bool useFixedWidth;
    internal bool splitPages;
    internal bool allowHyphenationInCaps;
    internal bool lockTheme;
    internal bool protectForms;
    internal bool hidePasswordText;
    internal bool allowSpellCheck;
    internal bool optimizeForBrowser;
    internal bool showXmlTags;
    internal bool useLegacyDateFormat;
    internal bool showTextBoundaries;
    internal string protectionPassword;
    internal bool showFieldShading;
    internal bool mergeFormat;
    internal bool trackRevisions;
    internal int revisionView;
    internal int maxFootnotes;
    internal bool isDraftMode;
    internal bool preserveSpacing;
    internal bool allowShapeOverlap;
    internal bool hasCustomTabs;
    internal bool useMirror;
    internal bool showProof;
    internal bool linkStyles;
    internal string defaultLanguage;
    internal bool isHidden;
    internal int revisionCount;
    internal string documentId;
    internal ColorValue3 fallbackStyle;
    internal bool keepLines;
    internal bool useSplitFonts;
    internal bool showMarkup;
    internal bool allowLineBreak;
    internal bool useCompatibleFlags;
    internal bool snapToGrid;
    internal bool showGridLines;
    internal bool displayPageCount;
    internal int pageCountLimit;
    internal bool autoLink;
    internal FontTable fontTable = new FontTable();
    internal string documentName = string.Empty;
    internal ShapeFlags shapeFlags = new ShapeFlags();
    internal LineStyleKind lineStyle = LineStyleKind.Double;
    internal ZenbeMex.Settings.MailMergeSettings mailMergeSettings = new ZenbeMex.Settings.MailMergeSettings();
    /// <summary>
    /// These five flags start true, so HasAnyNoteFlag on a new instance returns true.
    /// </summary>
    internal bool showHeaders = true;
    internal bool showFooters = true;
    internal bool showFootnotes = true;
    internal bool showEndnotes = true;
    internal bool showComments = true;
    internal EditStatistics pageSetup = new EditStatistics();
    internal ZenbeMex.Settings.WriteProtection writeProtection = new ZenbeMex.Settings.WriteProtection();
    /// <summary>
    /// 720 twips is half an inch, at 1440 twips per inch.
    /// </summary>
    internal int defaultTabStopTwips = 720;
    internal ZenbeMex.Settings.HyphenationOptions hyphenationOptions = new ZenbeMex.Settings.HyphenationOptions();
    internal int defaultLanguageId = 12287;
    /// <summary>
    /// 180 twips is an eighth of an inch; the same value is used for the footer.
    /// </summary>
    internal int headerDistance = 180;
    internal int footerDistance = 180;
    internal int footnoteStart = 1;
    internal int endnoteStart = 1;
    internal bool autoTitle = true;
    /// <summary>
    /// These are 1800 and 1440 twips, which is 1.25 inches wide and 1 inch high.
    /// </summary>
    internal int pageWidthTwips = 1800;
    internal int pageHeightTwips = 1440;
    internal int dotsPerInch = 96;
    internal TableWidthMode splitMode = TableWidthMode.Auto;
    internal bool showLayout = true;
    internal ReferenceCollector features = new ReferenceCollector();
    internal PageSetup2 extraProperties = new PageSetup2();
    internal ZenbeMex.Settings.CompatibilityOptions compatibility = new ZenbeMex.Settings.CompatibilityOptions();
    internal ZenbeMex.Settings.ViewOptions view = new ZenbeMex.Settings.ViewOptions();
    internal ProofingSettings printing = new ProofingSettings();
    internal MathSettings saving = new MathSettings();
    internal SecurityOptions2 security = new SecurityOptions2();
    internal UpdatingOptions updating = new UpdatingOptions();
    internal int defaultSaveFormat = 9;
    /// <summary>
    /// A new instance starts out marked dirty.
    /// </summary>
    internal bool isDirty = true;
    public DocumentSettings()
    {
    }
    /// <summary>
    /// Copies only the three embedding flags. Other font settings are left untouched, and d must
    /// not be null.
    /// </summary>
    internal void ApplyFontInfo(ZenbeMex.Fonts.FontInfoCollection d)
    {
        this.embedTrueTypeFonts = d.EmbedTrueTypeFonts;
        this.embedSystemFonts = d.EmbedSystemFonts;
        this.saveSubsetFonts = d.SaveSubsetFonts;
    }

    /// <summary>
    /// Returns true whenever isSinglePageLayout is false, whatever multiplePages holds. When it is
    /// true, only the four listed modes give true; for example, MirrorMargins gives true and any
    /// other value gives false.
    /// </summary>
    internal bool IsMultiPageLayout()
    {
        return !this.isSinglePageLayout || this.multiplePages == ZenbeMex.Settings.MultiplePagesType.MirrorMargins || this.multiplePages == ZenbeMex.Settings.MultiplePagesType.BookFoldPrinting || this.multiplePages == ZenbeMex.Settings.MultiplePagesType.BookFoldPrintingReverse || this.multiplePages == ZenbeMex.Settings.MultiplePagesType.TwoPagesPerSheet;
    }

    /// <summary>
    /// Covers only the two book-fold modes, so every true result here also makes IsMultiPageLayout
    /// true.
    /// </summary>
    internal bool IsBookFoldLayout()
    {
        return this.multiplePages == ZenbeMex.Settings.MultiplePagesType.BookFoldPrinting || this.multiplePages == ZenbeMex.Settings.MultiplePagesType.BookFoldPrintingReverse;
    }

    /// <summary>
    /// True if at least one of the five visibility flags is set.
    /// </summary>
    internal bool HasAnyNoteFlag()
    {
        return this.showHeaders || this.showFooters || this.showFootnotes || this.showEndnotes || this.showComments;
    }

    /// <summary>
    /// Sets all five flags at once. After SetNoteFlags(false), HasAnyNoteFlag returns false until
    /// one of the flags is set again.
    /// </summary>
    internal void SetNoteFlags(bool d)
    {
        this.showHeaders = d;
        this.showFooters = d;
        this.showFootnotes = d;
        this.showEndnotes = d;
        this.showComments = d;
    }
}
