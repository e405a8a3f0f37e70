/*
 * Holds a document's layout and compatibility options as private fields behind paired getter and
 * setter methods, with value equality and a structural hash built through StructuralHashBase.
 * Every setter except IsFlushed calls ThrowIfHashed before writing, and Materialize calls
 * ComputeHash, so values should be set before an instance is materialized. Equals and
 * AppendHashFields cover the same set of fields, which keeps equal instances' hashes equal. Six
 * flags stay outside both. A few predicates combine several fields, and static helpers read single
 * flags from the object a DocumentNode's bjut() returns.
 */
using ZenbeMex;
using ZenbeMex.Settings;

internal sealed class LayoutSettings : StructuralHashBase
{
    private bool evenAndOddPages;

    private bool titlePage;

    /// <summary>
    /// Starts true. IsPrimaryLayout returns this flag for a node's settings.
    /// </summary>
    private bool allowTextWrap = true;

    /// <summary>
    /// Starts true and is read by IsContinuousSection.
    /// </summary>
    private bool autoHyphenate = true;

    private bool suppressBlankPages;

    /// <summary>
    /// Left out of Equals and AppendHashFields, so two instances that differ only here compare
    /// equal and hash alike. HasHeaderFooter reads it.
    /// </summary>
    private bool allowOverlap;

    private int compatibilityLevel;

    private bool mirrorMargins;

    private bool gutterAtTop;

    private MultiplePagesType multiplePages;

    /// <summary>
    /// Starts true, as do allowTextWrap, autoHyphenate and showPageBorders. Every other field
    /// starts at its type's default.
    /// </summary>
    private bool useSnapToGrid = true;

    private bool useFontSize;

    private bool useWordWrap;

    /// <summary>
    /// Compared with object.Equals, so two null values count as equal.
    /// </summary>
    private LayoutInfo3 themeInfo;

    private bool printBackground;

    private bool printHidden;

    /// <summary>
    /// showBookmarks and showGridLines are excluded from Equals and the hash, like allowOverlap,
    /// isCompact, balanceColumns and showPageBorders.
    /// </summary>
    private bool showBookmarks;

    private bool showGridLines;

    /// <summary>
    /// Compared with string ==, which is ordinal and treats two nulls as equal. It is hashed
    /// through AddHash.
    /// </summary>
    private string documentTitle;

    private string documentSubject;

    /// <summary>
    /// Compared with == in Equals and hashed after a cast to int; extendedPropertyBag is handled
    /// the same way.
    /// </summary>
    private ColorValue3 propertyBag;

    private bool isCompact;

    private bool kerningEnabled;

    private bool autoSpaceDe;

    private bool autoSpaceDn;

    private bool useOpenType;

    private bool forceLinks;

    private bool useUnicodeStyles;

    private bool trackRevisions;

    private bool forceBackCompat;

    private bool showTextBoundaries;

    private bool usesFontMetrics;

    /// <summary>
    /// The only field whose setter does not call ThrowIfHashed.
    /// </summary>
    private bool isFlushed;

    private bool reverseMargins;

    private bool balanceColumns;

    private bool useCustomTabs;

    private bool allowSpaceOnLine;

    private int footnoteStart;

    private int endnoteStart;

    private bool useLegacyTableLayout;

    private bool suppressSpaceBefore;

    private JustificationMode justificationMode;

    /// <summary>
    /// NeedsLegacyLayout tests its numeric value against 14 and IsModernLayout against 15.
    /// </summary>
    private LayoutMode3 layoutMode;

    private bool allowTabOverflow;

    private bool allowSpaceAfter;

    private bool useHangingPunctuation;

    private LoadFormat loadFormat;

    private bool ignoreShapeFlags;

    private bool adjustLineHeight;

    /// <summary>
    /// Starts true, but unlike the other three fields that start true it is left out of Equals and
    /// the hash.
    /// </summary>
    private bool showPageBorders = true;

    private bool continuousBreaks;

    private bool splitPageBreaks;

    private bool forceGridBorders;

    private bool printEmptyPages;

    private bool applyTableBorders;

    private bool useTableGrid;

    private bool useFrameLayout;

    private int lineCountInterval;

    private int lineCountStart;

    private int lineNumberDistance;

    private ColorValue3 extendedPropertyBag;

    /// <summary>
    /// The context goes straight to the base class. Materialize passes null here when it has to
    /// create an instance.
    /// </summary>
    internal LayoutSettings(LayoutContext4 context)
        : base(context)
    {
    }

    /// <summary>
    /// Reference equality returns true at once. Otherwise the base IsEqualTo check must pass before
    /// any field is compared.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        if (!IsEqualTo(obj))
        {
            return false;
        }
        // The direct cast throws InvalidCastException if IsEqualTo accepts an object that is not a
        // LayoutSettings.
        LayoutSettings other = (LayoutSettings)obj;
        // Compares exactly the fields AppendHashFields hashes. ApplyTableBorders is split off as
        // the final comparison and becomes the return value once every earlier field matches.
        if (EvenAndOddPages() == other.EvenAndOddPages() && TitlePage() == other.TitlePage() && AllowTextWrap() == other.AllowTextWrap() && CompatibilityLevel().Equals(other.CompatibilityLevel()) && MirrorMargins() == other.MirrorMargins() && GutterAtTop() == other.GutterAtTop() && MultiplePages() == other.MultiplePages() && AutoHyphenate() == other.AutoHyphenate() && PrintBackground() == other.PrintBackground() && PrintHidden() == other.PrintHidden() && UseSnapToGrid() == other.UseSnapToGrid() && UseFontSize() == other.UseFontSize() && UseWordWrap() == other.UseWordWrap() && object.Equals(ThemeInfo(), other.ThemeInfo()) && SuppressBlankPages() == other.SuppressBlankPages() && KerningEnabled() == other.KerningEnabled() && AutoSpaceDe() == other.AutoSpaceDe() && AutoSpaceDn() == other.AutoSpaceDn() && UseOpenType() == other.UseOpenType() && ForceLinks() == other.ForceLinks() && UseUnicodeStyles() == other.UseUnicodeStyles() && TrackRevisions() == other.TrackRevisions() && ForceBackCompat() == other.ForceBackCompat() && UsesFontMetrics() == other.UsesFontMetrics() && IsFlushed() == other.IsFlushed() && ShowTextBoundaries() == other.ShowTextBoundaries() && ReverseMargins() == other.ReverseMargins() && UseCustomTabs() == other.UseCustomTabs() && AllowSpaceOnLine() == other.AllowSpaceOnLine() && FootnoteStart() == other.FootnoteStart() && EndnoteStart() == other.EndnoteStart() && LayoutMode() == other.LayoutMode() && UseLegacyTableLayout() == other.UseLegacyTableLayout() && SuppressSpaceBefore() == other.SuppressSpaceBefore() && JustificationMode() == other.JustificationMode() && DocumentTitle() == other.DocumentTitle() && DocumentSubject() == other.DocumentSubject() && PropertyBag() == other.PropertyBag() && AllowTabOverflow() == other.AllowTabOverflow() && AllowSpaceAfter() == other.AllowSpaceAfter() && UseHangingPunctuation() == other.UseHangingPunctuation() && LoadFormat() == other.LoadFormat() && IgnoreShapeFlags() == other.IgnoreShapeFlags() && AdjustLineHeight() == other.AdjustLineHeight() && ContinuousBreaks() == other.ContinuousBreaks() && UseTableGrid() == other.UseTableGrid() && UseFrameLayout() == other.UseFrameLayout() && LineCountInterval() == other.LineCountInterval() && LineCountStart() == other.LineCountStart() && LineNumberDistance() == other.LineNumberDistance() && ExtendedPropertyBag() == other.ExtendedPropertyBag() && SplitPageBreaks() == other.SplitPageBreaks() && ForceGridBorders() == other.ForceGridBorders() && PrintEmptyPages() == other.PrintEmptyPages())
        {
            return ApplyTableBorders() == other.ApplyTableBorders();
        }
        return false;
    }

    /// <summary>
    /// Feeds each field that Equals compares into the base hash builder. Enums and ColorValue3
    /// values go in as ints, while ThemeInfo and the two strings go through AddHash. A field added
    /// to Equals must be added here too, and the other way round, or equal instances could hash
    /// differently.
    /// </summary>
    protected override void AppendHashFields()
    {
        AddBoolHash(EvenAndOddPages());
        AddBoolHash(TitlePage());
        AddBoolHash(AllowTextWrap());
        // Equals compares this int with int.Equals, which gives the same result as ==.
        AddIntHash(CompatibilityLevel());
        AddBoolHash(MirrorMargins());
        AddBoolHash(GutterAtTop());
        AddIntHash((int)MultiplePages());
        AddBoolHash(AutoHyphenate());
        AddBoolHash(PrintBackground());
        AddBoolHash(PrintHidden());
        AddBoolHash(UseSnapToGrid());
        AddBoolHash(UseFontSize());
        AddBoolHash(UseWordWrap());
        AddHash(ThemeInfo());
        AddBoolHash(SuppressBlankPages());
        AddBoolHash(KerningEnabled());
        AddBoolHash(AutoSpaceDe());
        AddBoolHash(AutoSpaceDn());
        AddBoolHash(UseOpenType());
        AddBoolHash(ForceLinks());
        AddBoolHash(UseUnicodeStyles());
        AddBoolHash(TrackRevisions());
        AddBoolHash(ForceBackCompat());
        AddBoolHash(ShowTextBoundaries());
        AddBoolHash(UsesFontMetrics());
        AddBoolHash(IsFlushed());
        AddBoolHash(ReverseMargins());
        AddBoolHash(UseCustomTabs());
        AddBoolHash(AllowSpaceOnLine());
        AddIntHash(FootnoteStart());
        AddIntHash(EndnoteStart());
        AddIntHash((int)LayoutMode());
        AddBoolHash(UseLegacyTableLayout());
        AddBoolHash(SuppressSpaceBefore());
        AddIntHash((int)JustificationMode());
        AddHash(DocumentTitle());
        AddHash(DocumentSubject());
        AddIntHash((int)PropertyBag());
        AddBoolHash(AllowTabOverflow());
        AddBoolHash(AllowSpaceAfter());
        AddBoolHash(UseHangingPunctuation());
        AddIntHash((int)LoadFormat());
        AddBoolHash(IgnoreShapeFlags());
        AddBoolHash(AdjustLineHeight());
        AddBoolHash(ContinuousBreaks());
        AddBoolHash(UseTableGrid());
        AddBoolHash(UseFrameLayout());
        AddIntHash(LineCountInterval());
        AddIntHash(LineCountStart());
        AddIntHash(LineNumberDistance());
        AddIntHash((int)ExtendedPropertyBag());
        AddBoolHash(SplitPageBreaks());
        AddBoolHash(ForceGridBorders());
        AddBoolHash(PrintEmptyPages());
        AddBoolHash(ApplyTableBorders());
    }

    internal bool EvenAndOddPages()
    {
        return evenAndOddPages;
    }

    internal void EvenAndOddPages(bool value)
    {
        // Each setter calls ThrowIfHashed before it writes, except IsFlushed.
        ThrowIfHashed();
        evenAndOddPages = value;
    }

    internal bool TitlePage()
    {
        return titlePage;
    }

    internal void TitlePage(bool value)
    {
        ThrowIfHashed();
        titlePage = value;
    }

    internal bool AllowTextWrap()
    {
        return allowTextWrap;
    }

    internal void AllowTextWrap(bool value)
    {
        ThrowIfHashed();
        allowTextWrap = value;
    }

    internal bool AutoHyphenate()
    {
        return autoHyphenate;
    }

    internal void AutoHyphenate(bool value)
    {
        ThrowIfHashed();
        autoHyphenate = value;
    }

    internal bool SuppressBlankPages()
    {
        return suppressBlankPages;
    }

    internal void SuppressBlankPages(bool value)
    {
        ThrowIfHashed();
        suppressBlankPages = value;
    }

    internal bool AllowOverlap()
    {
        return allowOverlap;
    }

    internal void AllowOverlap(bool value)
    {
        ThrowIfHashed();
        allowOverlap = value;
    }

    internal int CompatibilityLevel()
    {
        return compatibilityLevel;
    }

    /// <summary>
    /// Any int is stored as given; no range is enforced here.
    /// </summary>
    internal void CompatibilityLevel(int value)
    {
        ThrowIfHashed();
        compatibilityLevel = value;
    }

    internal bool MirrorMargins()
    {
        return mirrorMargins;
    }

    /// <summary>
    /// NeedsMirroredLayout also returns true when this flag is set, whatever MultiplePages holds.
    /// </summary>
    internal void MirrorMargins(bool value)
    {
        ThrowIfHashed();
        mirrorMargins = value;
    }

    internal bool GutterAtTop()
    {
        return gutterAtTop;
    }

    internal void GutterAtTop(bool value)
    {
        ThrowIfHashed();
        gutterAtTop = value;
    }

    /// <summary>
    /// True for every MultiplePagesType value other than Normal.
    /// </summary>
    internal bool HasMultiplePages()
    {
        return MultiplePages() != MultiplePagesType.Normal;
    }

    /// <summary>
    /// True when MultiplePages is MirrorMargins; otherwise the mirrorMargins flag decides. For
    /// example, Normal with mirrorMargins false gives false, and Normal with it true gives true.
    /// </summary>
    internal bool NeedsMirroredLayout()
    {
        if (MultiplePages() != MultiplePagesType.MirrorMargins)
        {
            return MirrorMargins();
        }
        return true;
    }

    internal MultiplePagesType MultiplePages()
    {
        return multiplePages;
    }

    /// <summary>
    /// The value feeds both HasMultiplePages and NeedsMirroredLayout.
    /// </summary>
    internal void MultiplePages(MultiplePagesType value)
    {
        ThrowIfHashed();
        multiplePages = value;
    }

    internal bool UseSnapToGrid()
    {
        return useSnapToGrid;
    }

    internal void UseSnapToGrid(bool value)
    {
        ThrowIfHashed();
        useSnapToGrid = value;
    }

    internal bool UseFontSize()
    {
        return useFontSize;
    }

    internal void UseFontSize(bool value)
    {
        ThrowIfHashed();
        useFontSize = value;
    }

    internal bool UseWordWrap()
    {
        return useWordWrap;
    }

    internal void UseWordWrap(bool value)
    {
        ThrowIfHashed();
        useWordWrap = value;
    }

    internal bool PrintBackground()
    {
        return printBackground;
    }

    internal void PrintBackground(bool value)
    {
        ThrowIfHashed();
        printBackground = value;
    }

    internal bool PrintHidden()
    {
        return printHidden;
    }

    internal void PrintHidden(bool value)
    {
        ThrowIfHashed();
        printHidden = value;
    }

    internal bool ShowBookmarks()
    {
        return showBookmarks;
    }

    /// <summary>
    /// showBookmarks is not part of Equals or the hash, yet this setter still calls ThrowIfHashed.
    /// </summary>
    internal void ShowBookmarks(bool value)
    {
        ThrowIfHashed();
        showBookmarks = value;
    }

    internal bool ShowGridLines()
    {
        return showGridLines;
    }

    /// <summary>
    /// showGridLines is likewise outside equality and hashing but still guarded.
    /// </summary>
    internal void ShowGridLines(bool value)
    {
        ThrowIfHashed();
        showGridLines = value;
    }

    internal LayoutInfo3 ThemeInfo()
    {
        return themeInfo;
    }

    internal void ThemeInfo(LayoutInfo3 value)
    {
        ThrowIfHashed();
        themeInfo = value;
    }

    internal string DocumentTitle()
    {
        return documentTitle;
    }

    internal void DocumentTitle(string value)
    {
        ThrowIfHashed();
        documentTitle = value;
    }

    internal string DocumentSubject()
    {
        return documentSubject;
    }

    internal void DocumentSubject(string value)
    {
        ThrowIfHashed();
        documentSubject = value;
    }

    internal ColorValue3 PropertyBag()
    {
        return propertyBag;
    }

    internal void PropertyBag(ColorValue3 value)
    {
        ThrowIfHashed();
        propertyBag = value;
    }

    internal bool IsCompact()
    {
        return isCompact;
    }

    /// <summary>
    /// isCompact is excluded from Equals and the hash.
    /// </summary>
    internal void IsCompact(bool value)
    {
        ThrowIfHashed();
        isCompact = value;
    }

    internal bool KerningEnabled()
    {
        return kerningEnabled;
    }

    internal void KerningEnabled(bool value)
    {
        ThrowIfHashed();
        kerningEnabled = value;
    }

    internal bool AutoSpaceDe()
    {
        return autoSpaceDe;
    }

    internal void AutoSpaceDe(bool value)
    {
        ThrowIfHashed();
        autoSpaceDe = value;
    }

    internal bool AutoSpaceDn()
    {
        return autoSpaceDn;
    }

    internal void AutoSpaceDn(bool value)
    {
        ThrowIfHashed();
        autoSpaceDn = value;
    }

    internal bool UseOpenType()
    {
        return useOpenType;
    }

    internal void UseOpenType(bool value)
    {
        ThrowIfHashed();
        useOpenType = value;
    }

    internal bool ForceLinks()
    {
        return forceLinks;
    }

    internal void ForceLinks(bool value)
    {
        ThrowIfHashed();
        forceLinks = value;
    }

    internal bool UseUnicodeStyles()
    {
        return useUnicodeStyles;
    }

    internal void UseUnicodeStyles(bool value)
    {
        ThrowIfHashed();
        useUnicodeStyles = value;
    }

    internal bool TrackRevisions()
    {
        return trackRevisions;
    }

    internal void TrackRevisions(bool value)
    {
        ThrowIfHashed();
        trackRevisions = value;
    }

    internal bool ForceBackCompat()
    {
        return forceBackCompat;
    }

    /// <summary>
    /// When true, NeedsLegacyLayout returns true regardless of LayoutMode.
    /// </summary>
    internal void ForceBackCompat(bool value)
    {
        ThrowIfHashed();
        forceBackCompat = value;
    }

    /// <summary>
    /// True whenever ForceBackCompat is set. Otherwise the numeric LayoutMode decides: 13 gives
    /// false and 14 gives true.
    /// </summary>
    internal bool NeedsLegacyLayout()
    {
        if (!ForceBackCompat())
        {
            return (int)LayoutMode() >= 14;
        }
        return true;
    }

    internal bool ShowTextBoundaries()
    {
        return showTextBoundaries;
    }

    internal void ShowTextBoundaries(bool value)
    {
        ThrowIfHashed();
        showTextBoundaries = value;
    }

    internal bool UsesFontMetrics()
    {
        return usesFontMetrics;
    }

    /// <summary>
    /// HasTrailingPadding depends on this flag together with IsModernLayout.
    /// </summary>
    internal void UsesFontMetrics(bool value)
    {
        ThrowIfHashed();
        usesFontMetrics = value;
    }

    public bool IsFlushed()
    {
        return isFlushed;
    }

    /// <summary>
    /// Writes the field without the ThrowIfHashed call that every other setter makes, although
    /// isFlushed is compared in Equals and hashed.
    /// </summary>
    public void IsFlushed(bool value)
    {
        isFlushed = value;
    }

    internal bool ReverseMargins()
    {
        return reverseMargins;
    }

    internal void ReverseMargins(bool value)
    {
        ThrowIfHashed();
        reverseMargins = value;
    }

    internal bool BalanceColumns()
    {
        return balanceColumns;
    }

    /// <summary>
    /// balanceColumns takes no part in Equals or the hash.
    /// </summary>
    internal void BalanceColumns(bool value)
    {
        ThrowIfHashed();
        balanceColumns = value;
    }

    internal bool UseCustomTabs()
    {
        return useCustomTabs;
    }

    internal void UseCustomTabs(bool value)
    {
        ThrowIfHashed();
        useCustomTabs = value;
    }

    internal bool AllowSpaceOnLine()
    {
        return allowSpaceOnLine;
    }

    internal void AllowSpaceOnLine(bool value)
    {
        ThrowIfHashed();
        allowSpaceOnLine = value;
    }

    /// <summary>
    /// Public, unlike most accessors here. The setter still calls ThrowIfHashed.
    /// </summary>
    public int FootnoteStart()
    {
        return footnoteStart;
    }

    public void FootnoteStart(int value)
    {
        ThrowIfHashed();
        footnoteStart = value;
    }

    public int EndnoteStart()
    {
        return endnoteStart;
    }

    public void EndnoteStart(int value)
    {
        ThrowIfHashed();
        endnoteStart = value;
    }

    internal bool UseLegacyTableLayout()
    {
        return useLegacyTableLayout;
    }

    internal void UseLegacyTableLayout(bool value)
    {
        ThrowIfHashed();
        useLegacyTableLayout = value;
    }

    internal bool SuppressSpaceBefore()
    {
        return suppressSpaceBefore;
    }

    internal void SuppressSpaceBefore(bool value)
    {
        ThrowIfHashed();
        suppressSpaceBefore = value;
    }

    public JustificationMode JustificationMode()
    {
        return justificationMode;
    }

    public void JustificationMode(JustificationMode value)
    {
        ThrowIfHashed();
        justificationMode = value;
    }

    internal LayoutMode3 LayoutMode()
    {
        return layoutMode;
    }

    /// <summary>
    /// Changing this can flip the results of NeedsLegacyLayout, IsModernLayout and therefore
    /// HasTrailingPadding.
    /// </summary>
    internal void LayoutMode(LayoutMode3 value)
    {
        ThrowIfHashed();
        layoutMode = value;
    }

    /// <summary>
    /// Reads the field directly. Values of 15 and up count, so 14 passes NeedsLegacyLayout's
    /// threshold but not this one.
    /// </summary>
    internal bool IsModernLayout()
    {
        return (int)layoutMode >= 15;
    }

    internal bool AllowTabOverflow()
    {
        return allowTabOverflow;
    }

    internal void AllowTabOverflow(bool value)
    {
        ThrowIfHashed();
        allowTabOverflow = value;
    }

    internal bool AllowSpaceAfter()
    {
        return allowSpaceAfter;
    }

    internal void AllowSpaceAfter(bool value)
    {
        ThrowIfHashed();
        allowSpaceAfter = value;
    }

    internal bool UseHangingPunctuation()
    {
        return useHangingPunctuation;
    }

    internal void UseHangingPunctuation(bool value)
    {
        ThrowIfHashed();
        useHangingPunctuation = value;
    }

    internal LoadFormat LoadFormat()
    {
        return loadFormat;
    }

    internal void LoadFormat(LoadFormat value)
    {
        ThrowIfHashed();
        loadFormat = value;
    }

    internal bool IgnoreShapeFlags()
    {
        return ignoreShapeFlags;
    }

    internal void IgnoreShapeFlags(bool value)
    {
        ThrowIfHashed();
        ignoreShapeFlags = value;
    }

    internal bool AdjustLineHeight()
    {
        return adjustLineHeight;
    }

    internal void AdjustLineHeight(bool value)
    {
        ThrowIfHashed();
        adjustLineHeight = value;
    }

    internal bool ShowPageBorders()
    {
        return showPageBorders;
    }

    /// <summary>
    /// showPageBorders starts true and is neither compared nor hashed.
    /// </summary>
    internal void ShowPageBorders(bool value)
    {
        ThrowIfHashed();
        showPageBorders = value;
    }

    internal bool ContinuousBreaks()
    {
        return continuousBreaks;
    }

    internal void ContinuousBreaks(bool value)
    {
        ThrowIfHashed();
        continuousBreaks = value;
    }

    internal bool SplitPageBreaks()
    {
        return splitPageBreaks;
    }

    internal void SplitPageBreaks(bool value)
    {
        ThrowIfHashed();
        splitPageBreaks = value;
    }

    internal bool ForceGridBorders()
    {
        return forceGridBorders;
    }

    internal void ForceGridBorders(bool value)
    {
        ThrowIfHashed();
        forceGridBorders = value;
    }

    public bool PrintEmptyPages()
    {
        return printEmptyPages;
    }

    public void PrintEmptyPages(bool value)
    {
        ThrowIfHashed();
        printEmptyPages = value;
    }

    /// <summary>
    /// Compared last in Equals, as the value returned once all other fields match.
    /// </summary>
    public bool ApplyTableBorders()
    {
        return applyTableBorders;
    }

    public void ApplyTableBorders(bool value)
    {
        ThrowIfHashed();
        applyTableBorders = value;
    }

    internal bool UseTableGrid()
    {
        return useTableGrid;
    }

    internal void UseTableGrid(bool value)
    {
        ThrowIfHashed();
        useTableGrid = value;
    }

    internal bool UseFrameLayout()
    {
        return useFrameLayout;
    }

    internal void UseFrameLayout(bool value)
    {
        ThrowIfHashed();
        useFrameLayout = value;
    }

    internal int LineCountInterval()
    {
        return lineCountInterval;
    }

    /// <summary>
    /// No range check, so zero or negative intervals are stored unchanged. The same holds for
    /// LineCountStart and LineNumberDistance.
    /// </summary>
    internal void LineCountInterval(int value)
    {
        ThrowIfHashed();
        lineCountInterval = value;
    }

    internal int LineCountStart()
    {
        return lineCountStart;
    }

    internal void LineCountStart(int value)
    {
        ThrowIfHashed();
        lineCountStart = value;
    }

    internal int LineNumberDistance()
    {
        return lineNumberDistance;
    }

    internal void LineNumberDistance(int value)
    {
        ThrowIfHashed();
        lineNumberDistance = value;
    }

    internal ColorValue3 ExtendedPropertyBag()
    {
        return extendedPropertyBag;
    }

    internal void ExtendedPropertyBag(ColorValue3 value)
    {
        ThrowIfHashed();
        extendedPropertyBag = value;
    }

    /// <summary>
    /// True only when UsesFontMetrics is set and IsModernLayout is false. With usesFontMetrics
    /// true, a layoutMode of 14 gives true and 15 gives false; with it false the result is always
    /// false.
    /// </summary>
    internal bool HasTrailingPadding()
    {
        if (UsesFontMetrics())
        {
            return !IsModernLayout();
        }
        return false;
    }

    /// <summary>
    /// Reads AllowTextWrap from whatever node.bjut() returns. A null node throws
    /// NullReferenceException.
    /// </summary>
    internal static bool IsPrimaryLayout(DocumentNode node)
    {
        return node.bjut().AllowTextWrap();
    }

    /// <summary>
    /// Returns the AutoHyphenate flag of node.bjut().
    /// </summary>
    internal static bool IsContinuousSection(DocumentNode node)
    {
        return node.bjut().AutoHyphenate();
    }

    /// <summary>
    /// Returns the AllowOverlap flag of node.bjut(), a flag that Equals and the hash ignore.
    /// </summary>
    internal static bool HasHeaderFooter(DocumentNode node)
    {
        return node.bjut().AllowOverlap();
    }

    /// <summary>
    /// Returns the ForceLinks flag of node.bjut().
    /// </summary>
    internal static bool IsLinkedToPrevious(DocumentNode node)
    {
        return node.bjut().ForceLinks();
    }

    /// <summary>
    /// Returns the same instance it was given, after ComputeHash has run on it. A null argument
    /// becomes a new instance with a null context and all default values. After this, later setter
    /// calls go through ThrowIfHashed.
    /// </summary>
    internal static LayoutSettings Materialize(LayoutSettings settings)
    {
        settings = settings ?? new LayoutSettings(null);
        settings.ComputeHash();
        return settings;
    }
}
