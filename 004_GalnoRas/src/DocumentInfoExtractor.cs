/*
 * Reads an input document and fills in its page count, byte size, file type, and each page's size
 * and positioned text lines. ExtractInfo switches on the document type given to the constructor
 * and calls one reader per document family. HTML and email are first converted to a
 * word-processing document and then go through the same reader as Words files. The readers write
 * into the properties of this instance and append to PagesInfo, and ExtractInfo returns the
 * instance itself. The slides, diagram and spreadsheet readers log failures without rethrowing,
 * while the PDF reader logs and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using ZenbeMex.Layout;
using ZenbeMex.Loading;

using GalnoRas.Annotation;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;

/// <summary>
/// Holds the results of one extraction. Nothing is read until ExtractInfo is called. PagesInfo is
/// never cleared, so each further call appends another full set of pages.
/// </summary>
internal sealed class DocumentInfoExtractor : IDocumentInfo
{
	#region Private Members

    private readonly Document sourceDocument;

    private readonly DocumentType documentType;

    private FileType fileType;

    private int pageCount;

    /// <summary>
    /// Starts as an empty list so the readers can append to it without any setup step.
    /// </summary>
    private List<PageInfo> pagesInfo = new List<PageInfo>();

    /// <summary>
    /// Culture used for every localized trace message, fixed to en-US whatever the thread culture
    /// is.
    /// </summary>
    private readonly CultureInfo culture = new CultureInfo("en-US");

    private readonly ICultureFormatter messages = new MessageSource();

    private readonly ConstantSingleton logger = ConstantSingleton.GetInstance();

    private long size;
	#endregion

	#region Constructors

    /// <summary>
    /// Only stores the inputs and logs a trace. The stream and password on the document are read
    /// later, by the reader that ExtractInfo picks.
    /// </summary>
    public DocumentInfoExtractor(Document document, DocumentType documentType)
    {
        this.sourceDocument = document;
        this.documentType = documentType;

        this.logger.Log(string.Format("{0} {1}(Document, DocumentType)",
                   this.GetType(),
                   this.messages.LocalizeWithCulture("CONSTRUCTOR.WITH.PARAMETERS.STARTED", this.culture)), LogLevel2.Trace, null);
    }

	#endregion

    #region Public Properties

    public FileType FileType { get => this.fileType; set => this.fileType = value; }

    public int PageCount { get => this.pageCount; set => this.pageCount = value; }

    public List<PageInfo> PagesInfo { get => this.pagesInfo; set => this.pagesInfo = value; }

    public long Size { get => this.size; set => this.size = value; }
    #endregion
    #region Public Methods

    /// <summary>
    /// An Undefined type throws. An enum value that matches no case leaves all properties at their
    /// current values and still returns this.
    /// </summary>
    public IDocumentInfo ExtractInfo()
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);
        switch (this.documentType)
        {
            case DocumentType.Undefined:
                throw new CorruptedOrDamagedFileException(this.messages.LocalizeWithCulture("UNDEFINED.TYPE", this.culture));
            case DocumentType.Cells:
                this.ExtractCellsInfo();
                break;
            case DocumentType.Diagram:
                this.ExtractDiagramInfo();
                break;
            case DocumentType.Email:
                this.ExtractEmailInfo();
                break;
            case DocumentType.Html:
                this.ExtractHtmlInfo();
                break;
            case DocumentType.Images:
                this.ExtractImagesInfo();
                break;
            case DocumentType.Pdf:
                this.ExtractPdfInfo();
                break;
            case DocumentType.Slides:
                this.ExtractSlidesInfo();
                break;
            case DocumentType.Words:
                // Words files are loaded here with the document's password. HTML and email instead
                // reach ExtractWordsInfo through a converted document that is loaded with an empty
                // password.
                var loadOptions = new LoadOptions(this.sourceDocument.Password);
                var wordsDocument = DocumentLoader6.LoadFromStream(this.sourceDocument.Stream, loadOptions);
                this.ExtractWordsInfo(wordsDocument);
                break;
        }
        return this;
    }
	#endregion

	#region Private Methods
    /// <summary>
    /// Gets the page count from the layout collector and the page sizes from the loaded document.
    /// Text comes from one recursive layout walk that fills a dictionary keyed by page index. Size
    /// is always taken from the original input stream, even when the document passed in is a
    /// converted copy.
    /// </summary>
    private void ExtractWordsInfo(ZenbeMex.Document document)
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.WORDS.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);
        var collector = new LayoutCollector(document);
        this.PageCount = collector.Document.PageCount;
        this.Size = this.sourceDocument.Stream.Length;
        var enumerator = new LayoutEnumerator(document);
        // Moves the enumerator to page level and then resets it, so that CollectTextLines starts
        // its walk from the enumerator's starting entity.
        enumerator.MoveParent(LayoutEntityType.Page);
        enumerator.Reset();

        var textLineDictionary = new System.Collections.Generic.Dictionary<int, List<TextLineInfo>>();
        CollectTextLines(ref enumerator, ref textLineDictionary);

        // Page numbers are 1-based (i + 1), so the text-line lookup only matches dictionary keys
        // that equal i + 1. A page with no entry keeps its TextLines unset. Widths and heights in
        // points are truncated by the int casts, so 595.3 becomes 595.
        for (int i = 0; i < this.PageCount; i++)
        {
            var pageInfo = document.GetPageInfo(i);
            var annotationPageData = new PageInfo
            {
                Width = ((int)pageInfo.WidthInPoints),
                Height = (int)pageInfo.HeightInPoints,
                PageNumber = i + 1
            };
            if (textLineDictionary.ContainsKey(annotationPageData.PageNumber))
            {
                annotationPageData.TextLines = textLineDictionary[annotationPageData.PageNumber];
            }

            this.PagesInfo.Add(annotationPageData);
        }

        this.FileType = DocumentTypeDetector.DetectFileType(this.sourceDocument);
    }

    /// <summary>
    /// Builds one page per slide, all with the same slide size. Text is collected only from auto
    /// shapes that have a text frame, as one entry per non-empty portion. Any exception is logged
    /// and swallowed, so pages added before the failure stay in PagesInfo.
    /// </summary>
    private void ExtractSlidesInfo()
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.SLIDES.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);
        try
        {
            using (var pres = PresentationLoader.OpenPresentation(this.sourceDocument.Stream, this.sourceDocument.Password))
            {
                for (int i = 0; i < pres.Slides.Count; i++)
                {
                    var pageInfo = new PageInfo
                    {
                        Width = ((int)pres.SlideSize.Size.Width),
                        Height = (int)pres.SlideSize.Size.Height,
                        PageNumber = i + 1
                    };
                    var textLines = new List<TextLineInfo>();
                    foreach (var shape in pres.Slides[i].Shapes)
                    {
                        var shape1 = shape as Aspose.Slides.IAutoShape;
                        if (shape1 == null)
                        {
                            continue;
                        }

                        var textFrame = shape1.TextFrame;
                        if (textFrame == null)
                        {
                            continue;
                        }

                        foreach (var paragraph in textFrame.Paragraphs)
                        {
                            foreach (var portion in paragraph.Portions)
                            {
                                if (string.IsNullOrEmpty(portion.Text))
                                {
                                    continue;
                                }

                                // Each portion's position is relative to its shape, so the shape's
                                // X and Y are added. The box is moved up and left by 1 and made 2
                                // larger in each dimension, which pads it by 1 on every side. The
                                // width and height come from the whole paragraph, not from the
                                // portion.
                                textLines.Add(new TextLineInfo
                                {
                                    TopIndent = shape.Y + portion.GetCoordinates().Y - 1,
                                    LeftIndent = shape.X + portion.GetCoordinates().X - 1,
                                    Width = (float)(paragraph.GetRect().Width + 2),
                                    Height = (float)(paragraph.GetRect().Height + 2),
                                    Text = portion.Text
                                });
                            }
                        }
                    }

                    pageInfo.TextLines = textLines;
                    this.PagesInfo.Add(pageInfo);
                }

                // FileType, Size and PageCount are set only after every slide has been read, so
                // they stay unset if reading fails partway.
                this.FileType = DocumentTypeDetector.DetectFileType(this.sourceDocument);
                this.Size = this.sourceDocument.Stream.Length;
                this.PageCount = pres.Slides.Count;
            }
        }
        catch (Exception e)
        {
            this.logger.Log(this.messages.Localize("CANNOT.OPEN.SLIDES"), LogLevel2.Error, e);
        }
    }

    /// <summary>
    /// Walks pages by 1-based index and reuses one text absorber, which is reset after each page so
    /// fragments do not carry over to the next page. Unlike the other readers, failures are logged
    /// and then rethrown to the caller.
    /// </summary>
    private void ExtractPdfInfo()
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.PDF.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);
        try
        {
            using (var document = PdfDocumentLoader4.LoadDocumentFromStream(this.sourceDocument.Stream, this.sourceDocument.Password))
            {
                int i = 1;

                var textFragmentAbsorber = new DraneZo.Text.TextFragmentAbsorber
                {
                    ExtractionOptions = new DraneZo.Text.TextExtractionOptions(DraneZo.Text.TextExtractionOptions.TextFormattingMode.Pure)
                };

                while (i <= document.Pages.Count)
                {
                    var pdffileInfo = new DraneZo.Facades.PdfFileInfo(document);
                    var pageInfo = new PageInfo
                    {
                        PageNumber = i,
                        Width = ((int)pdffileInfo.GetPageWidth(i)),
                        Height = (int)pdffileInfo.GetPageHeight(i)
                    };

                    var textLines = new List<TextLineInfo>();
                    document.Pages[i].Accept(textFragmentAbsorber);
                    foreach (var fragment in textFragmentAbsorber.TextFragments)
                    {
                        // Bullet-like characters and spaces are trimmed from both ends. A fragment
                        // made only of these characters is dropped.
                        string trimmedText = fragment.Text.Trim(new char[] { '●', ' ', '�', '•' });
                        if (!string.IsNullOrEmpty(trimmedText))
                        {
                            // Fragment positions count upward from the bottom of the page, so they
                            // are turned into a top-down offset. For example, a page height of
                            // 842, a YIndent of 700 and a fragment height of 12 give 842 − 700 −
                            // 12 = 130.
                            textLines.Add(new TextLineInfo
                            {
                                TopIndent = (pageInfo.Height - fragment.Position.YIndent) - fragment.Rectangle.Height,
                                LeftIndent = fragment.Position.XIndent,
                                Width = fragment.Rectangle.Width,
                                Height = fragment.Rectangle.Height,
                                Text = trimmedText
                            });
                        }
                    }

                    pageInfo.TextLines = textLines;
                    this.PagesInfo.Add(pageInfo);
                    textFragmentAbsorber.Reset();
                    i++;
                }

                // FileType is fixed to Pdf here rather than detected, unlike the other readers.
                this.FileType = FileType.Pdf;
                this.Size = this.sourceDocument.Stream.Length;
                this.PageCount = document.Pages.Count;
            }
        }
        catch (Exception e)
        {
            this.logger.Log(this.messages.Localize("CANNOT.OPEN.PDF"), LogLevel2.Error, e);
            throw;
        }
    }

    /// <summary>
    /// FileType is detected first because it chooses between the multi-frame TIFF path and the
    /// single-page path.
    /// </summary>
    private void ExtractImagesInfo()
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.IMAGES.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);
        this.FileType = DocumentTypeDetector.DetectFileType(this.sourceDocument);

        if (this.FileType == FileType.Tif || this.FileType == FileType.Tiff)
        {
            using (var tiff = (SelneNo.FileFormats.Tiff.TiffImage)ImageLoader9.LoadImage(this.sourceDocument.Stream))
            {
                // Each TIFF frame counts as a page, and the loop below adds one page entry per
                // frame.
                this.PageCount = tiff.Frames.Length;

                for (var i = 1; i <= tiff.Frames.Length; i++)
                {
                    PagesInfo.Add(new PageInfo((tiff.Frames[0]).Width, (tiff.Frames[0]).Height));
                }
            }

            Size = this.sourceDocument.Stream.Length;
        }
        else
        {
            // PageCount and Size are set before loading, so both are already set if the raster
            // loader fails and the CAD fallback also throws.
            PageCount = 1;
            Size = this.sourceDocument.Stream.Length;
            try
            {
                using (var img = ImageLoader9.LoadImage(this.sourceDocument.Stream))
                {
                    PagesInfo.Add(new PageInfo(img.Width, img.Height));
                }
            }
            catch
            {
                using (var cad = EldeTixLoader2.Load(this.sourceDocument.Stream))
                {
                    double divider = 1.0;

                    var measurement = UnitConverter2.GetUnitDivider(cad.UnitType);
                    var dividerMeasurementSystem = measurement.Value;
                    divider = dividerMeasurementSystem;
                    // The Key flag of the unit lookup chooses the branch, and its Value is used as
                    // the divider. With a divider of 0.001 in the first branch, the scale is 1 and
                    // the page is (int)(210 × 3.7795275591) = 793 by (int)(297 × 3.7795275591) =
                    // 1122.
                    if (measurement.Key)
                    {
                        var scale = 0.001 / divider;
                        var widthMillimeters = 210 * scale;
                        var heightMillimeters = 297 * scale;
                        PagesInfo.Add(new PageInfo((int)(widthMillimeters * 3.7795275591), (int)(heightMillimeters * 3.7795275591)));
                    }
                    else
                    {
                        // With a divider of 1, this gives (int)(8.27 × 96) = 793 by (int)(11.69 ×
                        // 96) = 1122.
                        var c_widthInch = 8.27f / divider;
                        var c_heightInch = 11.69f / divider;
                        PagesInfo.Add(new PageInfo((int)(c_widthInch * 96), (int)(c_heightInch * 96)));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The format is detected from the stream, and the stream is then converted and loaded as a
    /// Words document. FileType is detected again afterwards, so it reflects the original input and
    /// not the converted copy.
    /// </summary>
    private void ExtractHtmlInfo()
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.HTML.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);
        var loadedWordFile = MailConverter.ConvertFormat(this.sourceDocument.Stream, DocumentTypeDetector.DetectFormat(this.sourceDocument.Stream, this.sourceDocument.Password));
        var documentStorage = DocumentLoader6.LoadDocument(loadedWordFile, string.Empty);
        this.ExtractWordsInfo(documentStorage);
        this.FileType = DocumentTypeDetector.DetectFileType(this.sourceDocument);
    }
    /// <summary>
    /// Uses the same steps as ExtractHtmlInfo: convert, load with an empty password, read the Words
    /// layout, then set FileType from the original document.
    /// </summary>
    private void ExtractEmailInfo()
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.EMAIL.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);
        var loadedWordFile = MailConverter.ConvertFormat(this.sourceDocument.Stream, DocumentTypeDetector.DetectFormat(this.sourceDocument.Stream, this.sourceDocument.Password));
        var documentStorage = DocumentLoader6.LoadDocument(loadedWordFile, string.Empty);
        this.ExtractWordsInfo(documentStorage);
        this.FileType = DocumentTypeDetector.DetectFileType(this.sourceDocument);
    }

    /// <summary>
    /// The diagram is loaded outside the try block, so load errors reach the caller. Errors while
    /// reading pages are only logged.
    /// </summary>
    private void ExtractDiagramInfo()
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.DIAGRAM.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);

        var diagram = VisioDiagramLoader.LoadDiagram(this.sourceDocument.Stream);
        try
        {
            FileType = DocumentTypeDetector.DetectFileType(this.sourceDocument);
            PageCount = diagram.Pages.Count;
            Size = this.sourceDocument.Stream.Length;
            for (int i = 0; i < diagram.Pages.Count; i++)
            {
                var pageInfo = new PageInfo();
                var textLines = new List<TextLineInfo>();

                // Page height and width are converted from each cell's own unit through
                // UnitConverter3, then truncated to int.
                pageInfo.Height = (int)UnitConverter3.InchesToPixels(diagram.Pages[i].PageSheet.PageProps.PageHeight.Ufe.Unit, diagram.Pages[i].PageSheet.PageProps.PageHeight.Value);
                pageInfo.Width = (int)UnitConverter3.InchesToPixels(diagram.Pages[i].PageSheet.PageProps.PageWidth.Ufe.Unit, diagram.Pages[i].PageSheet.PageProps.PageWidth.Value);

                foreach (Aspose.Diagram.Shape shape in diagram.Pages[i].Shapes)
                {
                    if (shape.IsTextEmpty)
                    {
                        continue;
                    }

                    // The pin is treated as the centre of the shape. Half the height is added to
                    // PinY, and the result is subtracted from the page height to get a top-down
                    // offset. For example, a page height of 1056, a PinY of 500 and a height of
                    // 100 give 1056 − (500 + 50) = 506. LeftIndent likewise subtracts half the
                    // width from PinX.
                    var topIndent = pageInfo.Height - ((UnitConverter3.InchesToPixels(shape.XForm.PinY.Ufe.Unit, shape.XForm.PinY.Value)) + (UnitConverter3.InchesToPixels(shape.XForm.Height.Ufe.Unit, shape.XForm.Height.Value) * 0.5));
                    var leftIndent = (UnitConverter3.InchesToPixels(shape.XForm.PinX.Ufe.Unit, shape.XForm.PinX.Value)) - (UnitConverter3.InchesToPixels(shape.XForm.Width.Ufe.Unit, shape.XForm.Width.Value) * 0.5);
                    var height = UnitConverter3.InchesToPixels(shape.XForm.Height.Ufe.Unit, shape.XForm.Height.Value);
                    var width = UnitConverter3.InchesToPixels(shape.XForm.Width.Ufe.Unit, shape.XForm.Width.Value);
                    var text = ReadShapeText(shape);

                    textLines.Add(new TextLineInfo
                    {
                        TopIndent = topIndent,
                        LeftIndent = leftIndent,
                        Height = height,
                        Width = width,
                        Text = text
                    });
                }

                pageInfo.PageNumber = i + 1;
                pageInfo.TextLines = textLines;
                PagesInfo.Add(pageInfo);
            }
        }
        catch (Exception e)
        {
            this.logger.Log(this.messages.Localize("CANNOT.OPEN.DIAGRAM"), LogLevel2.Error, e);
        }
    }

    /// <summary>
    /// Produces one page per worksheet. Text positions come from running totals of row heights and
    /// column widths, and page size comes from rendering the sheet. Errors are logged and not
    /// rethrown.
    /// </summary>
    private void ExtractCellsInfo()
    {
        this.logger.Log(this.messages.LocalizeWithCulture("COMMON.CELLS.DOCUMENT.INFO.RECEIVED", this.culture), LogLevel2.Trace, null);

        var loadOptions = new Aspose.Cells.LoadOptions
        {
            Password = this.sourceDocument.Password
        };

        // Rewinds the stream so the workbook is read from its start, whatever earlier reads did to
        // the position.
        this.sourceDocument.Stream.Position = 0;

        try
        {
            var workbook = WorkbookLoader2.LoadWorkbook(this.sourceDocument.Stream, loadOptions);

            this.FileType = DocumentTypeDetector.DetectFileType(this.sourceDocument);
            this.PageCount = workbook.Worksheets.Count;
            this.Size = this.sourceDocument.Stream.Length;

            var options = new Aspose.Cells.Rendering.ImageOrPrintOptions();

            // These render options decide the page sizes measured below. Blank pages are skipped,
            // and all columns are fitted into the width of one page.
            options.PrintingPage = Aspose.Cells.PrintingPageType.IgnoreBlank;
            options.OnePagePerSheet = false;
            options.AllColumnsInOnePagePerSheet = true;
            options.OnlyArea = true;

            foreach (var worksheet in workbook.Worksheets)
            {
                var pageInfo = new PageInfo { PageNumber = worksheet.Index + 1 };
                var textLines = new List<TextLineInfo>();
                double offsetY = 0;
                double offsetX = 0;

                // The loops include MaxDataRow and MaxDataColumn. On an empty sheet these are
                // negative, so no cells are visited and both offsets stay 0. offsetX restarts on
                // every row, so after the loops it holds the total width of the used columns. For
                // example, three columns of 64 px give 192.
                for (int i = 0; i <= worksheet.Cells.MaxDataRow; i++)
                {

                    offsetX = 0;

                    for (int j = 0; j <= worksheet.Cells.MaxDataColumn; j++)
                    {
                        var cell = worksheet.Cells[i, j];
                        // Empty cells add no text line, but their column width still moves offsetX
                        // forward so later cells keep their true positions.
                        if (cell.Value != null)
                        {
                            textLines.Add(new TextLineInfo
                            {
                                LeftIndent = offsetX,
                                TopIndent = offsetY,
                                Width = cell.GetWidthOfValue(),
                                Height = cell.GetHeightOfValue(),
                                Text = cell.Value.ToString()
                            });
                        }
                        offsetX += worksheet.Cells.GetColumnWidthPixel(j);
                    }
                    offsetY += worksheet.Cells.GetRowHeightPixel(i);
                }

                var sheetRender = new Aspose.Cells.Rendering.SheetRender(worksheet, options);

                // When rendering produces pages, each one overwrites the same pageInfo, so the
                // size of the last rendered page is the one kept. When there are no rendered
                // pages, the size is set to 0 × 0.
                if (sheetRender.PageCount > 0)
                {

                    //Set width and height
                    foreach (int pageIndex in IntegerRanges.CreateRange(0, sheetRender.PageCount))
                    {

                        float[] size = sheetRender.GetPageSizeInch(pageIndex); //Unit = inches;

                        //Get page size and convert to pixels
                        int currentPageWidth = (int)(size[0] * 72);
                        // Each cast applies after the multiply, so 8.27 in gives 595, not
                        // 8 × 72 = 576.
                        int currentPageHeight = (int)(size[1] * 72);

                        //Use the larger of the rendered size and the size covered by the cells.
                        currentPageWidth = currentPageWidth > offsetX ? currentPageWidth : (int)offsetX;
                        currentPageHeight = currentPageHeight > offsetY ? currentPageHeight : (int)offsetY;

                        pageInfo.Width = currentPageWidth;
                        pageInfo.Height = currentPageHeight;
                    }
                }
                else
                {
                    pageInfo.Width = 0;
                    pageInfo.Height = 0;
                }

                pageInfo.TextLines = textLines;
                PagesInfo.Add(pageInfo);
            }
        }
        catch (Exception e)
        {
            this.logger.Log(this.messages.Localize("CANNOT.OPEN.CELLS"), LogLevel2.Error, e);
        }
    }

    #endregion

    #region Private Static Methods

    /// <summary>
    /// Walks the layout tree depth-first. On each sibling level it joins the text of TEXT and
    /// SPACES entities into one line and recurses into every child level. Top, left and height are
    /// taken only from the first entity at the level, if that entity is text, and otherwise stay at
    /// −1, −1 and 0. Width is the sum of the joined widths.
    /// </summary>
    private static void CollectTextLines(ref LayoutEnumerator thi, ref Dictionary<int, List<TextLineInfo>> _pageTextLineInfo)
    {
        string text = string.Empty;
        float width = 0;
        float left = -1;
        float top = -1;
        var height = 0.0f;

        if (thi.Kind.Equals("TEXT") || thi.Kind.Equals("SPACES"))
        {
            top = thi.Rectangle.Top;
            left = thi.Rectangle.Left;
            height = thi.Rectangle.Height;
        }

        do
        {
            if (thi.Kind.Equals("TEXT") || thi.Kind.Equals("SPACES"))
            {
                text += thi.Text;
                width += thi .Rectangle.Width;
            }
            if (thi.MoveFirstChild())
            {
                CollectTextLines(ref thi, ref _pageTextLineInfo);
                // Returns to the parent after the child level has been walked, so MoveNext carries
                // on along the siblings at this level.
                thi.MoveParent();
            }
        }
        while (thi.MoveNext());
        // The line is stored under the enumerator's page index after the last sibling, and the
        // list for that index is created on first use. Levels with no text add nothing.
        if (!string.IsNullOrEmpty(text))
        {
            if (!_pageTextLineInfo.ContainsKey(thi.PageIndex))
            {
                _pageTextLineInfo.Add(thi.PageIndex, new List<TextLineInfo>());
            }

            _pageTextLineInfo[thi.PageIndex].Add(
                new TextLineInfo
                {
                    Height = height,
                    Width = width,
                    TopIndent = top,
                    LeftIndent = left,
                    Text = text
                }
            );
        }
    }
    /// <summary>
    /// Removes every non-greedy &lt;…&gt; span, tab, newline and carriage return from the shape's
    /// text. For example, "&lt;b&gt;Hi&lt;/b&gt;\tthere" becomes "Hithere". Guide shapes then have
    /// their name appended. Group shapes have the text of every sub-shape appended, found
    /// recursively and joined with no separator.
    /// </summary>
    internal static string ReadShapeText(Aspose.Diagram.Shape DiagramShape)
    {
        var text = string.Empty;

        if (DiagramShape.Text.Value.Text != "")
        {

            text = System.Text.RegularExpressions.Regex.Replace(DiagramShape.Text.Value.Text, @"\<.*?>|\t|\n|\r", "");
        }

        if (DiagramShape.Type == Aspose.Diagram.TypeValue.Guide)
        {
            text += DiagramShape.Name;
        }

        if (DiagramShape.Type == Aspose.Diagram.TypeValue.Group)
        {
            foreach (Aspose.Diagram.Shape shape in DiagramShape.Shapes)
            {
                text += ReadShapeText(shape);
            }
        }

        return text;
    }
    #endregion 
}
