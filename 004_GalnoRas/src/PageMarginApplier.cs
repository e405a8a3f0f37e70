/*
 * Applies page size and margin settings from conversion options to a word-processing document.
 * Process reads a PageLayout2 from word-processing or PDF options. It leaves the document
 * untouched when neither a size nor any margin is set; otherwise it resizes pages, sets margins,
 * refits tables and shapes, and flags the document as processed. Each getPageProperties overload
 * picks a preset or custom size in points and converts size and margins to pixels at the options'
 * DPI.
 */
using System.Threading;
using GalnoRas.Conversion.Options.Convert;

internal sealed partial class PageMarginApplier : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions quavaLioptions,
        CancellationToken cancellationToken = default(CancellationToken))
    {
        // Options of neither type keep this default layout.
        PageLayout2 properties = new PageLayout2();
        WordProcessingQuavaLioptions wordQuavaLioptions = quavaLioptions as WordProcessingQuavaLioptions;
        if (wordQuavaLioptions != null)
        {
            properties = getPageProperties(wordQuavaLioptions);
        }
        PdfQuavaLioptions pdfConvert = quavaLioptions as PdfQuavaLioptions;
        if (pdfConvert != null)
        {
            properties = getPageProperties(pdfConvert);
        }
        // Size counts as unset only when both page dimensions in points are zero, while the resize
        // below is given the pixel dimensions.
        bool isPageSizeNotChange = properties.GetPageWidth() == 0 && properties.GetPageHeight() == 0;
        bool isMarginsNotChange = properties.GetMarginTop() == 0 && properties.GetMarginBottom() == 0 && 
                                  properties.GetMarginLeft() == 0 && properties.GetMarginRight() == 0;
        if (isPageSizeNotChange && isMarginsNotChange)
            return document;
        // The document is cast directly, so reaching this point with anything other than a
        // WordDocumentProcessor throws InvalidCastException.
        WordDocumentProcessor processor = (WordDocumentProcessor) document;
        if (!isPageSizeNotChange)
            PageSizeHelper.ResizePages(processor.GetDocument(), properties.GetImageWidth(),
                properties.GetImageHeight(), properties.GetDpi());
        if (!isMarginsNotChange)
            PageSizeHelper.SetDocumentMargins(processor.GetDocument(), properties.GetMarginTop(), properties.GetMarginBottom(),
                properties.GetMarginLeft(), properties.GetMarginRight(), properties.GetDpi());
        // These run after resizing and margins so they work against the final page geometry.
        DocumentPageSetup.AutoFitTables(processor.GetDocument());
        DocumentPageSetup.FitShapesToPage(processor.GetDocument());
        processor.SetProcessedFlag(true);
        return document;
    }

    private PageLayout2 getPageProperties(WordProcessingQuavaLioptions wordQuavaLioptions)
	{
	    // A Custom page size takes the explicit PageWidth and PageHeight, e.g. a custom width of
	    // 300 points is used as given; any preset supplies its own dimensions.
	    double pageWidth = wordQuavaLioptions.PageSize == PageSize.Custom
	        ? wordQuavaLioptions.PageWidth
	        : wordQuavaLioptions.PageSize.GetWidth();
        double pageHeight = wordQuavaLioptions.PageSize == PageSize.Custom
		    ? wordQuavaLioptions.PageHeight
		    : wordQuavaLioptions.PageSize.GetHeight();
		var dpi = wordQuavaLioptions.Dpi;
		var width = UnitConverter.PointsToPixels(pageWidth, dpi);
		var height = UnitConverter.PointsToPixels(pageHeight, dpi);
		// Margins are nullable in the options, and NullablePointsToPixels turns each into the
		// pixel value the layout stores.
		var marginTop = UnitConverter.NullablePointsToPixels(wordQuavaLioptions.MarginTop, dpi);
		var marginBottom = UnitConverter.NullablePointsToPixels(wordQuavaLioptions.MarginBottom, dpi);
		var marginLeft = UnitConverter.NullablePointsToPixels(wordQuavaLioptions.MarginLeft, dpi);
		var marginRight = UnitConverter.NullablePointsToPixels(wordQuavaLioptions.MarginRight, dpi);
		// The constructor takes pixel sizes before point sizes, so argument order matters here and
		// in the PDF overload.
		var returnData = new PageLayout2(dpi, width, height, pageWidth, pageHeight, marginTop,
			marginBottom, marginLeft, marginRight);
		return returnData;
	}

	private PageLayout2 getPageProperties(PdfQuavaLioptions pdfQuavaLioptions)
	{
	    // Same selection as the word-processing overload: Custom uses the explicit width and
	    // height in points, and any preset uses its own.
	    double width = pdfQuavaLioptions.PageSize == PageSize.Custom
	        ? pdfQuavaLioptions.PageWidth
	        : pdfQuavaLioptions.PageSize.GetWidth();
	    double height = pdfQuavaLioptions.PageSize == PageSize.Custom
		    ? pdfQuavaLioptions.PageHeight
		    : pdfQuavaLioptions.PageSize.GetHeight();
		var dpi = pdfQuavaLioptions.Dpi;
		var pixelWidth = UnitConverter.PointsToPixels(width, dpi);
		var pixelHeight = UnitConverter.PointsToPixels(height, dpi);
		var marginTop = UnitConverter.NullablePointsToPixels(pdfQuavaLioptions.MarginTop, dpi);
		var marginBottom = UnitConverter.NullablePointsToPixels(pdfQuavaLioptions.MarginBottom, dpi);
		var marginLeft = UnitConverter.NullablePointsToPixels(pdfQuavaLioptions.MarginLeft, dpi); 
		var marginRight = UnitConverter.NullablePointsToPixels(pdfQuavaLioptions.MarginRight, dpi);
		var returnData = new PageLayout2(dpi, pixelWidth, pixelHeight, width, height, marginTop,
			marginBottom, marginLeft, marginRight);
		return returnData;
	}

	private sealed partial class PageLayout2
	{
		/// <summary>
		/// Immutable snapshot of one conversion's page settings: DPI and pixel image size as ints,
		/// page size in points, and margins already converted to pixels.
		/// </summary>
		private readonly int dpi_;
		private readonly int imageWidth_;
		private readonly int imageHeight_;
		private readonly double pageWidth_;
		private readonly double pageHeight_;
		private readonly double marginTop_;
		private readonly double marginBottom_;
		private readonly double marginLeft_;
		private readonly double marginRight_;
        		public PageLayout2(int dpi, int imageWidth, int imageHeight, double pageWidth, double pageHeight,
            double marginTop, double marginBottom, double marginLeft, double marginRight)
	{
        dpi_ = dpi;
        imageWidth_ = imageWidth;
        imageHeight_ = imageHeight;
        pageWidth_ = pageWidth;
        pageHeight_ = pageHeight;
        marginLeft_ = marginLeft;
        marginRight_ = marginRight;
        marginTop_ = marginTop;
        marginBottom_ = marginBottom;
	}
    }
}
