/*
 * Holds the settings that layout and saving read for one render: display flags, colors, form-field
 * and font options, effect modes and the target save format. ApplyLayoutOptions copies the
 * document's layout and revision options into these fields and into the BalloonState.
 * ApplySaveOptions copies in a SaveOptions. For most settings it compares the stored value with
 * the new one before overwriting, so ResetLayoutIfChanged only acts on a real change. Each
 * comparison must therefore run before its setter. Clone gives a shallow copy without the page
 * layout callback.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Saving;
using ZenbeMex.XAttr;
#nullable disable

internal sealed class RenderingState
{
    /// <summary>
    /// Every color starts as ColorValue2.Auto until a setter replaces it.
    /// </summary>
    private ColorValue2 headerTextColor = ColorValue2.Auto;
    private ColorValue2 footerTextColor = ColorValue2.Auto;
    private ColorValue2 commentTextColor = ColorValue2.Auto;
    private ColorValue2 revisionBarColor = ColorValue2.Auto;
    private ColorValue2 backgroundColor = ColorValue2.Auto;
    private ColorValue2 insertionColor = ColorValue2.Auto;
    private ColorValue2 deletionColor = ColorValue2.Auto;
    private ColorValue2 tableBorderColor = ColorValue2.Auto;
    private ColorValue2 shadingColor = ColorValue2.Auto;
    private ColorValue2 highlightColor = ColorValue2.Auto;
    private ColorValue2 linkColor = ColorValue2.Auto;
    private ColorValue2 defaultColor = ColorValue2.Auto;
    private bool preserveFormFields;
    private bool exportFormFields;
    private bool useSdtTagAsFormFieldName;
    private bool embedFonts;
    private ZenbeMex.Layout.ContinuousSectionRestart continuousSectionRestart;
    private bool useFastRendering;
    private bool showFieldCodes;
    private bool showParagraphMarks;
    private bool showHiddenText;
    private bool showRevisionMarks;
    private bool showOriginalRevision;
    private bool createNoteHyperlinks;
    private bool preserveBookmarks;
    private bool embedAttachments;
    private bool useHighQualityImages;
    private NumeralFormat numeralFormat;
    /// <summary>
    /// Starts as ShowInBalloons; ApplyLayoutOptions can replace it with the document's own mode.
    /// </summary>
    private CommentDisplayMode commentDisplayMode = CommentDisplayMode.ShowInBalloons;
    [LinkAttribute]
    private LayoutCollector layoutCollector;
    private DmlEffectsRenderingMode dmlEffectsRenderingMode;
    private bool optimizeOutput;
    /// <summary>
    /// Null until SetFixedPageOptions or the first FixedPageOptions call, which fills in a new
    /// PdfSaveOptions.
    /// </summary>
    private FixedPageSaveOptions fixedPageOptions;
    private bool exportDocumentStructure;
    private Dml3DEffectsRenderingMode dml3DEffectsRenderingMode;
    private ZenbeMex.Shaping.ITextShaperFactory textShaperFactory;
    private ZenbeMex.Layout.IPageLayoutCallback pageLayoutCallback;
    /// <summary>
    /// Starts true, unlike the other bool flags, which start false.
    /// </summary>
    private bool ignorePrinterMetrics = true;
    private bool useCache;
    private SaveFormat saveFormat;
    /// <summary>
    /// Created once and never reassigned. ApplyLayoutOptions writes revision settings into this
    /// object rather than into fields of this class.
    /// </summary>
    private readonly BalloonState revisionSettings = new BalloonState();

    public RenderingState()
    {
    }

    /// <summary>
    /// MemberwiseClone copies each field, so reference fields such as revisionSettings,
    /// fixedPageOptions and layoutCollector point to the same objects in both copies. Only the page
    /// layout callback is cleared, and the clone has none until SetPageLayoutCallback is called on
    /// it.
    /// </summary>
    internal RenderingState Clone()
    {
        RenderingState clone = (RenderingState) this.MemberwiseClone();
        clone.pageLayoutCallback = (ZenbeMex.Layout.IPageLayoutCallback) null;
        return clone;
    }

    /// <summary>
    /// Sets paragraph marks, revision marks and hidden text through ApplyRenderFlags, then original
    /// revision, all to the same value.
    /// </summary>
    internal void ApplyLayoutFlags(bool d)
    {
        this.ApplyRenderFlags(d);
        this.SetShowOriginalRevision(d);
    }

    internal void ApplyRenderFlags(bool d)
    {
        this.SetShowParagraphMarks(d);
        this.SetShowRevisionMarks(d);
        this.SetShowHiddenText(d);
    }

    /// <summary>
    /// Lazily creates a default PdfSaveOptions. Callers such as ApplySaveOptions and
    /// NeedsFixedPageOptions therefore see a non-null object even if none was stored.
    /// </summary>
    internal FixedPageSaveOptions FixedPageOptions()
    {
        if (this.fixedPageOptions == null)
            this.fixedPageOptions = (FixedPageSaveOptions) new PdfSaveOptions();
        return this.fixedPageOptions;
    }

    internal void SetFixedPageOptions(FixedPageSaveOptions d)
    {
        this.fixedPageOptions = d;
    }

    /// <summary>
    /// True only after SetSaveFormat(SaveFormat.Pdf), which ApplySaveOptions does when the save
    /// options target PDF.
    /// </summary>
    internal bool IsPdfFormat()
    {
        return this.GetSaveFormat() == SaveFormat.Pdf;
    }

    internal bool GetShowParagraphMarks()
    {
        return this.showParagraphMarks;
    }

    internal void SetShowParagraphMarks(bool d)
    {
        this.showParagraphMarks = d;
    }

    internal bool GetShowHiddenText()
    {
        return this.showHiddenText;
    }

    internal void SetShowHiddenText(bool d)
    {
        this.showHiddenText = d;
    }

    internal bool GetShowRevisionMarks()
    {
        return this.showRevisionMarks;
    }

    internal void SetShowRevisionMarks(bool d)
    {
        this.showRevisionMarks = d;
    }

    internal bool GetShowOriginalRevision()
    {
        return this.showOriginalRevision;
    }

    internal void SetShowOriginalRevision(bool d)
    {
        this.showOriginalRevision = d;
    }

    internal CommentDisplayMode GetCommentDisplayMode()
    {
        return this.commentDisplayMode;
    }

    internal void SetCommentDisplayMode(CommentDisplayMode d)
    {
        this.commentDisplayMode = d;
    }

    internal bool GetShowFieldCodes()
    {
        return this.showFieldCodes;
    }

    internal void SetShowFieldCodes(bool d)
    {
        this.showFieldCodes = d;
    }

    internal bool GetPreserveFormFields()
    {
        return this.preserveFormFields;
    }

    internal void SetPreserveFormFields(bool d)
    {
        this.preserveFormFields = d;
    }

    internal bool GetExportFormFields()
    {
        return this.exportFormFields;
    }

    internal void SetExportFormFields(bool d)
    {
        this.exportFormFields = d;
    }

    internal bool GetUseSdtTagAsFormFieldName()
    {
        return this.useSdtTagAsFormFieldName;
    }

    internal void SetUseSdtTagAsFormFieldName(bool d)
    {
        this.useSdtTagAsFormFieldName = d;
    }

    internal bool GetEmbedFonts()
    {
        return this.embedFonts;
    }

    internal void SetEmbedFonts(bool d)
    {
        this.embedFonts = d;
    }

    /// <summary>
    /// True when either flag is set. For example, PdfSaveOptions with PreserveFormFields on makes
    /// this true even if SetCreateNoteHyperlinks was never called.
    /// </summary>
    internal bool NeedsNoteHyperlinks()
    {
        return this.createNoteHyperlinks || this.GetPreserveFormFields();
    }

    internal void SetCreateNoteHyperlinks(bool d)
    {
        this.createNoteHyperlinks = d;
    }

    internal bool GetPreserveBookmarks()
    {
        return this.preserveBookmarks;
    }

    internal void SetPreserveBookmarks(bool d)
    {
        this.preserveBookmarks = d;
    }

    internal bool GetEmbedAttachments()
    {
        return this.embedAttachments;
    }

    internal void SetEmbedAttachments(bool d)
    {
        this.embedAttachments = d;
    }

    internal bool GetUseHighQualityImages()
    {
        return this.useHighQualityImages;
    }

    internal void SetUseHighQualityImages(bool d)
    {
        this.useHighQualityImages = d;
    }

    internal ZenbeMex.Layout.IPageLayoutCallback GetPageLayoutCallback()
    {
        return this.pageLayoutCallback;
    }

    internal void SetPageLayoutCallback(ZenbeMex.Layout.IPageLayoutCallback d)
    {
        this.pageLayoutCallback = d;
    }

    internal bool GetIgnorePrinterMetrics()
    {
        return this.ignorePrinterMetrics;
    }

    internal void SetIgnorePrinterMetrics(bool d)
    {
        this.ignorePrinterMetrics = d;
    }

    internal bool GetUseCache()
    {
        return this.useCache;
    }

    internal void SetUseCache(bool d)
    {
        this.useCache = d;
    }

    internal ZenbeMex.Layout.ContinuousSectionRestart GetContinuousSectionRestart()
    {
        return this.continuousSectionRestart;
    }

    internal void SetContinuousSectionRestart(ZenbeMex.Layout.ContinuousSectionRestart d)
    {
        this.continuousSectionRestart = d;
    }

    internal ColorValue2 GetHeaderTextColor()
    {
        return this.headerTextColor;
    }

    internal void SetHeaderTextColor(ColorValue2 d)
    {
        this.headerTextColor = d;
    }

    internal ColorValue2 GetFooterTextColor()
    {
        return this.footerTextColor;
    }

    /// <summary>
    /// Writes the footer text color that GetFooterTextColor returns.
    /// </summary>
    internal void SetTextColor(ColorValue2 d)
    {
        this.footerTextColor = d;
    }

    internal ColorValue2 GetCommentTextColor()
    {
        return this.commentTextColor;
    }

    internal void SetCommentTextColor(ColorValue2 d)
    {
        this.commentTextColor = d;
    }

    internal ColorValue2 GetRevisionBarColor()
    {
        return this.revisionBarColor;
    }

    internal void SetRevisionBarColor(ColorValue2 d)
    {
        this.revisionBarColor = d;
    }

    internal ColorValue2 GetInsertionColor()
    {
        return this.insertionColor;
    }

    internal void SetInsertionColor(ColorValue2 d)
    {
        this.insertionColor = d;
    }

    public ColorValue2 GetDeletionColor()
    {
        return this.deletionColor;
    }

    public void SetDeletionColor(ColorValue2 d)
    {
        this.deletionColor = d;
    }

    public ColorValue2 GetTableBorderColor()
    {
        return this.tableBorderColor;
    }

    public void SetTableBorderColor(ColorValue2 d)
    {
        this.tableBorderColor = d;
    }

    public ColorValue2 GetShadingColor()
    {
        return this.shadingColor;
    }

    public void SetShadingColor(ColorValue2 d)
    {
        this.shadingColor = d;
    }

    internal ColorValue2 GetHighlightColor()
    {
        return this.highlightColor;
    }

    internal void SetHighlightColor(ColorValue2 d)
    {
        this.highlightColor = d;
    }

    internal ColorValue2 GetBackgroundColor()
    {
        return this.backgroundColor;
    }

    internal void SetBackgroundColor(ColorValue2 d)
    {
        this.backgroundColor = d;
    }

    /// <summary>
    /// Always returns ColorValue2.Auto, no matter what SetDefaultColor has stored.
    /// </summary>
    internal ColorValue2 GetDefaultColor()
    {
        return ColorValue2.Auto;
    }

    internal void SetDefaultColor(ColorValue2 d)
    {
        this.defaultColor = d;
    }

    internal ColorValue2 GetLinkColor()
    {
        return this.linkColor;
    }

    internal void SetLinkColor(ColorValue2 d)
    {
        this.linkColor = d;
    }

    internal BalloonState GetRevisionSettings()
    {
        return this.revisionSettings;
    }

    internal NumeralFormat GetNumeralFormat()
    {
        return this.numeralFormat;
    }

    internal void SetNumeralFormat(NumeralFormat d)
    {
        this.numeralFormat = d;
    }

    internal LayoutCollector GetLayoutCollector()
    {
        return this.layoutCollector;
    }

    internal void SetLayoutCollector(LayoutCollector d)
    {
        this.layoutCollector = d;
    }

    internal DmlEffectsRenderingMode GetDmlEffectsRenderingMode()
    {
        return this.dmlEffectsRenderingMode;
    }

    internal void SetDmlEffectsRenderingMode(DmlEffectsRenderingMode d)
    {
        this.dmlEffectsRenderingMode = d;
    }

    internal SaveFormat GetSaveFormat()
    {
        return this.saveFormat;
    }

    internal void SetSaveFormat(SaveFormat d)
    {
        this.saveFormat = d;
    }

    internal bool GetOptimizeOutput()
    {
        return this.optimizeOutput;
    }

    internal void SetOptimizeOutput(bool d)
    {
        this.optimizeOutput = d;
    }

    internal nty GetDmlEffectsMode()
    {
        return RenderingState.ToDmlEffectsMode(this.GetDmlEffectsRenderingMode());
    }

    /// <summary>
    /// Maps the public enum to nty: Simplified gives 0, None gives 1, Fine gives 2. Any other value
    /// falls back to 0, the same as Simplified.
    /// </summary>
    private static nty ToDmlEffectsMode(DmlEffectsRenderingMode d)
    {
        switch (d)
        {
            case DmlEffectsRenderingMode.Simplified:
                return (nty)0;
            case DmlEffectsRenderingMode.None:
                return (nty)1;
            case DmlEffectsRenderingMode.Fine:
                return (nty)2;
            default:
                return (nty)0;
        }
    }

    internal Dml3DEffectsRenderingMode GetDml3DEffectsRenderingMode()
    {
        return this.dml3DEffectsRenderingMode;
    }

    internal void SetDml3DEffectsRenderingMode(Dml3DEffectsRenderingMode d)
    {
        this.dml3DEffectsRenderingMode = d;
    }

    /// <summary>
    /// Basic gives 0 and Advanced gives 1. Any other value also gives 0.
    /// </summary>
    internal sg Get3DEffectsMode()
    {
        switch (this.GetDml3DEffectsRenderingMode())
        {
            case Dml3DEffectsRenderingMode.Basic:
                return (sg)0;
            case Dml3DEffectsRenderingMode.Advanced:
                return (sg)1;
            default:
                return (sg)0;
        }
    }

    /// <summary>
    /// Copies document options in two independent parts. The layout part is gated by fgbi(true) and
    /// the revision part by fgcg(true), so either part can run without the other.
    /// </summary>
    internal void ApplyLayoutOptions(ZenbeMex.Document d)
    {
        LayoutOptions layoutOptions = d.LayoutOptions;
        if (layoutOptions.fgbi(true))
        {
            this.SetShowHiddenText(layoutOptions.ShowHiddenText);
            this.SetShowParagraphMarks(layoutOptions.ShowParagraphMarks);
            this.SetCommentDisplayMode(layoutOptions.CommentDisplayMode);
            // Showing comments as annotations turns revision balloons off. The check at the
            // balloon step below keeps them off.
            if (this.GetCommentDisplayMode() == CommentDisplayMode.ShowInAnnotations)
                this.GetRevisionSettings().blgj(ShowInBalloons.None);
            this.SetTextShaperFactory(layoutOptions.TextShaperFactory);
            this.SetPageLayoutCallback(layoutOptions.Callback);
            this.SetIgnorePrinterMetrics(layoutOptions.IgnorePrinterMetrics);
            this.SetUseCache(layoutOptions.KeepOriginalFontMetrics);
            this.SetContinuousSectionRestart(layoutOptions.ContinuousSectionPageNumberingRestart);
        }
        RevisionOptions revisionOptions = layoutOptions.RevisionOptions;
        if (revisionOptions.fgcg(true))
        {
            // The options say what to show, while these setters are given the negated flags for
            // revision marks and bars.
            this.GetRevisionSettings().blgj(!revisionOptions.ShowRevisionMarks);
            this.GetRevisionSettings().blgl(revisionOptions.ShowOriginalRevision);
            this.GetRevisionSettings().blgk(!revisionOptions.ShowRevisionBars);
            // A balloon setting from the options is used only when it is not None and comments are
            // not shown as annotations. Otherwise the earlier None stays in place.
            if (revisionOptions.ShowInBalloons != ShowInBalloons.None && this.GetCommentDisplayMode() != CommentDisplayMode.ShowInAnnotations)
                this.GetRevisionSettings().blgj(revisionOptions.ShowInBalloons);
            // The seven entries are passed in this fixed order.
            this.GetRevisionSettings().blgj(new wrz[7]
            {
                revisionOptions.fgch(),
                revisionOptions.fgci(),
                revisionOptions.fgcl(),
                revisionOptions.fgcm(),
                revisionOptions.fgcn(),
                revisionOptions.fgcj(),
                revisionOptions.fgck()
            });
            // An Auto or dibz bar color is replaced by epqs, so the balloon state never receives
            // either of those two values.
            ColorValue2 barColor = ColorConverter3.epqv(revisionOptions.RevisionBarsColor);
            if (barColor == ColorValue2.Auto || barColor == ColorValue2.dibz)
                barColor = ColorConverter3.epqs;
            this.GetRevisionSettings().blgj(barColor);
            // A comment color that converts to Auto or null falls back to epqt.
            ColorValue2 commentColor = ColorConverter3.epqv(revisionOptions.CommentColor);
            if (commentColor == ColorValue2.Auto || commentColor == (ColorValue2) null)
                commentColor = ColorConverter3.epqt;
            this.GetRevisionSettings().blgk(commentColor);
            this.GetRevisionSettings().blgj(revisionOptions.RevisionBarsWidth);
            this.GetRevisionSettings().blgj(revisionOptions.RevisionBarsPosition);
        }
    }

    /// <summary>
    /// The new options are compared with the current state before each setter. The stored values
    /// only reach their final state once every step below has run.
    /// </summary>
    internal void ApplySaveOptions(ZenbeMex.Document d, SaveOptions e)
    {
        // When fhre() is false, e must be a FixedPageSaveOptions or the cast throws.
        if (!e.fhre())
            this.SetFixedPageOptions((FixedPageSaveOptions) e);
        if (this.GetTextShaperFactory() != null)
        {
            // This uses the old save format, so it must run before SetSaveFormat. Moving between a
            // fixed format (Pdf or Xps) and any other triggers a reset, but only when a text
            // shaper factory is set.
            RenderingState.ResetLayoutIfChanged(RenderingState.IsFixedFormat(this.GetSaveFormat()) != RenderingState.IsFixedFormat(e.SaveFormat), d);
            // A non-fixed target with a text shaper factory set adds one warning through the
            // document's callback, if there is one.
            if (!RenderingState.IsFixedFormat(e.SaveFormat) && d.WarningCallback != null)
                d.WarningCallback.Warning(WarningFormatter.CreateWarning(StringTable2.Lookup(-2076982239), (object) null));
        }
        this.SetSaveFormat(e.SaveFormat);
        // Compared against the old mode before the next line overwrites it.
        RenderingState.ResetLayoutIfChanged(this.GetDmlEffectsRenderingMode() != e.DmlEffectsRenderingMode, d);
        this.SetDmlEffectsRenderingMode(e.DmlEffectsRenderingMode);
        // Comes from the stored fixed-page options, or from the default PdfSaveOptions that
        // FixedPageOptions creates.
        this.SetOptimizeOutput(this.FixedPageOptions().OptimizeOutput);
        this.SetDml3DEffectsRenderingMode(e.Dml3DEffectsRenderingMode);
        // Each helper acts only on the SaveOptions subtype it checks for and otherwise returns
        // without changes.
        this.ApplyFormFieldOptions(e, d);
        this.ApplyNumeralFormat(e, d);
        this.ApplyNoteHyperlinks(e, d);
        this.ApplyFontEmbedding(e, d);
        // fgbi and fgcg are called here with false, unlike the true used in ApplyLayoutOptions.
        // Their results decide the last two resets.
        RenderingState.ResetLayoutIfChanged(d.LayoutOptions.fgbi(false), d);
        RenderingState.ResetLayoutIfChanged(d.LayoutOptions.RevisionOptions.fgcg(false), d);
    }

    internal ZenbeMex.Shaping.ITextShaperFactory GetTextShaperFactory()
    {
        return this.textShaperFactory;
    }

    internal void SetTextShaperFactory(ZenbeMex.Shaping.ITextShaperFactory d)
    {
        this.textShaperFactory = d;
    }

    /// <summary>
    /// Only Pdf and Xps count as fixed formats.
    /// </summary>
    private static bool IsFixedFormat(SaveFormat d)
    {
        return d == SaveFormat.Pdf || d == SaveFormat.Xps;
    }

    /// <summary>
    /// Always false without a text shaper factory. With one, it is true when no options are stored
    /// yet or when fhrh() on the stored options holds.
    /// </summary>
    internal bool NeedsFixedPageOptions()
    {
        if (this.GetTextShaperFactory() == null)
            return false;
        return this.fixedPageOptions == null || this.fixedPageOptions.fhrh();
    }

    /// <summary>
    /// Only PdfSaveOptions are considered. A difference from the stored value triggers a reset
    /// before the new value is stored.
    /// </summary>
    private void ApplyNoteHyperlinks(SaveOptions d, ZenbeMex.Document e)
    {
        PdfSaveOptions pdfSaveOptions = d as PdfSaveOptions;
        if (pdfSaveOptions == null)
            return;
        RenderingState.ResetLayoutIfChanged(this.GetPreserveBookmarks() != pdfSaveOptions.CreateNoteHyperlinks, e);
        this.SetPreserveBookmarks(pdfSaveOptions.CreateNoteHyperlinks);
    }

    private void ApplyFormFieldOptions(SaveOptions d, ZenbeMex.Document e)
    {
        if (d is PdfSaveOptions pdfSaveOptions)
        {
            // A reset happens when either the form-field flag or the SDT-tag naming flag changes.
            // Both preserve and export take the same PreserveFormFields value.
            RenderingState.ResetLayoutIfChanged(this.GetPreserveFormFields() != pdfSaveOptions.PreserveFormFields || this.GetUseSdtTagAsFormFieldName() != pdfSaveOptions.UseSdtTagAsFormFieldName, e);
            this.SetPreserveFormFields(pdfSaveOptions.PreserveFormFields);
            this.SetExportFormFields(pdfSaveOptions.PreserveFormFields);
            this.SetUseSdtTagAsFormFieldName(pdfSaveOptions.UseSdtTagAsFormFieldName);
        }
        else
        {
            // For HtmlFixedSaveOptions both form-field flags follow ExportFormFields, and no reset
            // is requested. Every other options type returns here without changes.
            if (!(d is HtmlFixedSaveOptions htmlFixedSaveOptions))
                return;
            this.SetPreserveFormFields(htmlFixedSaveOptions.ExportFormFields);
            this.SetExportFormFields(htmlFixedSaveOptions.ExportFormFields);
        }
    }

    private void ApplyFontEmbedding(SaveOptions d, ZenbeMex.Document e)
    {
        PdfSaveOptions pdfSaveOptions = d as PdfSaveOptions;
        if (pdfSaveOptions == null)
            return;
        // fica() is read twice, once to compare and once to store.
        RenderingState.ResetLayoutIfChanged(this.GetEmbedFonts() != pdfSaveOptions.fica(), e);
        this.SetEmbedFonts(pdfSaveOptions.fica());
    }

    private void ApplyNumeralFormat(SaveOptions d, ZenbeMex.Document e)
    {
        FixedPageSaveOptions fixedPageSaveOptions = d as FixedPageSaveOptions;
        if (fixedPageSaveOptions == null)
            return;
        // Read once, so the compared value and the stored value are the same.
        NumeralFormat numeralFormat = fixedPageSaveOptions.fhrd();
        RenderingState.ResetLayoutIfChanged(this.GetNumeralFormat() != numeralFormat, e);
        this.SetNumeralFormat(numeralFormat);
    }

    internal bool GetExportDocumentStructure()
    {
        return this.exportDocumentStructure;
    }

    internal void SetExportDocumentStructure(bool d)
    {
        this.exportDocumentStructure = d;
    }

    internal bool GetUseFastRendering()
    {
        return this.useFastRendering;
    }

    internal void SetUseFastRendering(bool d)
    {
        this.useFastRendering = d;
    }

    /// <summary>
    /// Does nothing unless a change was reported and the document's fcvx() holds; only then is
    /// fcvw() called.
    /// </summary>
    private static void ResetLayoutIfChanged(bool d, ZenbeMex.Document e)
    {
        if (!d || !e.fcvx())
            return;
        e.fcvw();
    }
}
