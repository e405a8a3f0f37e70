/*
 * Copies PDF viewer preferences from conversion options onto the wrapped PDF document. The
 * constructor fills three lookup tables from option enums to DraneZo enums. Process uses these
 * tables to translate direction, page mode and page layout, and copies the boolean flags as they
 * are. A document or options that are not PDF pass through untouched, and the same document
 * instance is returned in every case.
 */
using System.Collections.Generic;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class PdfOptionsMapper : IConvertProcessor
{
    /// <summary>
    /// Process skips enum values that are absent from these tables instead of throwing, so the
    /// wrapped document keeps its current setting for them.
    /// </summary>
    private readonly Dictionary<PdfDirection, DraneZo.Direction> _directions = new Dictionary<PdfDirection, DraneZo.Direction>();
    private readonly Dictionary<PdfPageMode, DraneZo.PageMode> _pageModes = new Dictionary<PdfPageMode, DraneZo.PageMode>();
    private readonly Dictionary<PdfPageLayout, DraneZo.PageLayout> _pageLayouts = new Dictionary<PdfPageLayout, DraneZo.PageLayout>();

    public PdfOptionsMapper()
    {
        _directions.Add(PdfDirection.L2R, DraneZo.Direction.L2R);
        _directions.Add(PdfDirection.R2L, DraneZo.Direction.R2L);

        // The same page-mode table serves both PageMode and NonFullScreenPageMode.
        _pageModes.Add(PdfPageMode.UseNone, DraneZo.PageMode.UseNone);
        _pageModes.Add(PdfPageMode.UseOutlines, DraneZo.PageMode.UseOutlines);
        _pageModes.Add(PdfPageMode.UseThumbs, DraneZo.PageMode.UseThumbs);
        _pageModes.Add(PdfPageMode.FullScreen, DraneZo.PageMode.FullScreen);
        _pageModes.Add(PdfPageMode.UseOC, DraneZo.PageMode.UseOC);
        _pageModes.Add(PdfPageMode.UseAttachments, DraneZo.PageMode.UseAttachments);

        _pageLayouts.Add(PdfPageLayout.SinglePage, DraneZo.PageLayout.SinglePage);
        _pageLayouts.Add(PdfPageLayout.OneColumn, DraneZo.PageLayout.OneColumn);
        _pageLayouts.Add(PdfPageLayout.TwoColumnLeft, DraneZo.PageLayout.TwoColumnLeft);
        _pageLayouts.Add(PdfPageLayout.TwoColumnRight, DraneZo.PageLayout.TwoColumnRight);
        _pageLayouts.Add(PdfPageLayout.TwoPagesLeft, DraneZo.PageLayout.TwoPageLeft);
        _pageLayouts.Add(PdfPageLayout.TwoPagesRight, DraneZo.PageLayout.TwoPageRight);
        _pageLayouts.Add(PdfPageLayout.Default, DraneZo.PageLayout.Default);
    }

    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions quavaLioptions, CancellationToken cancellationToken = default(CancellationToken))
    {
        PdfDocumentHandler pdfDocument = document as PdfDocumentHandler;
        PdfQuavaLioptions pdfOptions = quavaLioptions as PdfQuavaLioptions;
        // All three conditions must hold; otherwise nothing is changed and the input document is
        // returned.
        if (pdfDocument == null || pdfOptions == null || pdfOptions.Format != PdfFileType.Pdf)
            return document;

        var formatting = pdfOptions.PdfOptions.FormattingOptions;

        // The boolean flags are copied unconditionally and overwrite whatever the wrapped document
        // held.
        pdfDocument.GetWrappedDocument().CenterWindow = formatting.CenterWindow;
        if (_directions.ContainsKey(formatting.Direction))
            pdfDocument.GetWrappedDocument().Direction = _directions[formatting.Direction];

        pdfDocument.GetWrappedDocument().DisplayDocTitle = formatting.DisplayDocTitle;
        pdfDocument.GetWrappedDocument().FitWindow = formatting.FitWindow;
        pdfDocument.GetWrappedDocument().HideMenubar = formatting.HideMenuBar;
        pdfDocument.GetWrappedDocument().HideToolBar = formatting.HideToolBar;
        pdfDocument.GetWrappedDocument().HideWindowUI = formatting.HideWindowUI;

        if (_pageModes.ContainsKey(formatting.NonFullScreenPageMode))
            pdfDocument.GetWrappedDocument().NonFullScreenPageMode = _pageModes[formatting.NonFullScreenPageMode];

        if (_pageModes.ContainsKey(formatting.PageMode))
            pdfDocument.GetWrappedDocument().PageMode = _pageModes[formatting.PageMode];

        if (_pageLayouts.ContainsKey(formatting.PageLayout))
            pdfDocument.GetWrappedDocument().PageLayout = _pageLayouts[formatting.PageLayout];

        // The wrapped document is modified in place, and the return value is the same object that
        // was passed in.
        return document;
    }
}
