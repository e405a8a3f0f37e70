/*
 * Splits a text file into pages and renders them as HTML, images or PDF. The constructor reads the
 * whole stream, pretty-prints .xml files, optionally escapes angle brackets and splits the text
 * into lines; Calculate then groups those lines into page ranges using the row and character
 * limits in the render options. GetHtml wraps one page's lines in a fixed HTML template, and the
 * image and PDF paths load that HTML into a document, set margins and save it in the target
 * format. Style is inlined, or linked as a CSS resource once SetResources has supplied all three
 * services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using GalnoRas.Viewer.Interfaces;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using ZenbeMex;

using Document = ZenbeMex.Document;
using Image2DFormat = GalnoRas.Viewer.Drawing.Image2DFormat;

internal class PageBuilder2
{
    /// <summary>
    /// Source lines with carriage returns removed; page ranges index into this array.
    /// </summary>
    private readonly string[] _cachedLines;
    private readonly Encoding fileContentEncoding;
    protected IResourceStreamFactory ResourceStreamFactory;
    protected IResourceProvider ResourceLocator;
    protected IMessageLookup ResourceStore;
    /// <summary>
    /// Inclusive start and end line indices of each page, rebuilt by Calculate.
    /// </summary>
    private List<IntRange2> _pages;
    private RenderOptions2 _txtFormatOptions;
    protected readonly string DocumentName;
    protected readonly GalnoRas.Viewer.FileType DocumentFormat;

    public PageBuilder2(Stream fileStream, string fileName, GalnoRas.Viewer.FileType fileType, RenderOptions2 txtFormatOptions, Encoding fileContentEncoding = null)
    {
        DocumentName = fileName;
        DocumentFormat = fileType;
        this.fileContentEncoding = fileContentEncoding;
        _txtFormatOptions = txtFormatOptions;

        var rawContent = StreamHelpers2.ReadAllText(fileStream, fileContentEncoding);
        // handle xml files
        if (IsXmlFile(DocumentName))
        {
            rawContent = ReformatXmlContent(rawContent);
        }
        // With formatting enabled, < and > become entities before splitting. Carriage returns are
        // dropped and the text is split on line feeds, so the reformatter's CRLF breaks become
        // single line breaks and an empty file still yields one empty line.
        _cachedLines = (txtFormatOptions.IsEnabled() ? rawContent.Replace("<", "&lt;").Replace(">", "&gt;") : rawContent)
            .Replace("\r", string.Empty).Split(new[] { '\n' }, StringSplitOptions.None);

        this.Calculate();
    }

    protected bool HasResources()
    {
        // All three services must be present for linked CSS; otherwise styles are inlined.
        return ResourceStreamFactory != null && ResourceLocator != null && ResourceStore != null;
    }

    public void SetResources(
        IResourceStreamFactory resourceStreamFactory,
        IResourceProvider resourceLocator,
        IMessageLookup resourceStore)
    {
        ResourceStreamFactory = resourceStreamFactory;
        ResourceLocator = resourceLocator;
        ResourceStore = resourceStore;
    }

    private string ReformatXmlContent(string xmlText)
    {
        try
        {
            var xmldoc = new System.Xml.XmlDocument();
            // A null resolver stops external DTDs and entities from being fetched while loading.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(xmlText);
            var sb = new System.Text.StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";
            settings.NewLineChars = "\r\n";
            // Output is indented by two spaces with CRLF breaks and written as a fragment with no
            // XML declaration.
            settings.NewLineHandling = NewLineHandling.Replace;
            settings.Encoding = fileContentEncoding;
            settings.OmitXmlDeclaration = true;
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                xmldoc.Save(writer);
            }
            return sb.ToString();
        }
        catch (Exception)
        {
            // Any parse or write failure falls back to the unformatted text, so malformed XML is
            // still paged as plain text.
            return xmlText;
        }
    }

    private bool IsXmlFile(string fileName)
    {
        // Only the extension is checked, case-insensitively; the content is not inspected.
        return Path.GetExtension(fileName).ToLowerInvariant() == ".xml";
    }

    private void Calculate()
    {
        CleanPages();
        var rowStart = 0;
        var rowsCount = _txtFormatOptions.Text().MaxRowsPerPage;
        var maxCharsAtRow = _txtFormatOptions.Text().MaxCharsPerRow;
        for (var rowIndex = 0; rowIndex < _cachedLines.Length; rowIndex++)
        {
            for (var charIndex = 0; charIndex < _cachedLines[rowIndex].Length; charIndex++)
            {
                // This row's character budget is used up, so the line wraps onto another row.
                if (maxCharsAtRow == 0)
                {
                    maxCharsAtRow = _txtFormatOptions.Text().MaxCharsPerRow;
                    rowsCount--;
                }

                if (rowsCount == 0)
                {
                    // When the wrap happens inside the line that opened the page, no range is
                    // added; the budget is reset and the line stays on that page.
                    if (rowIndex > rowStart)
                    {
                        _pages.Add(new IntRange2(rowStart, rowIndex - 1));
                    }

                    rowStart = rowIndex;
                    rowsCount = _txtFormatOptions.Text().MaxRowsPerPage;
                }

                if (IsValidCharacter(_cachedLines[rowIndex][charIndex]))
                {
                    maxCharsAtRow--;
                }
            }

            // Catches a budget that hit zero at the end of the previous line when the current line
            // is empty and the inner loop did not run.
            if (rowsCount == 0)
            {
                _pages.Add(new IntRange2(rowStart, rowIndex - 1));

                rowStart = rowIndex;
                rowsCount = _txtFormatOptions.Text().MaxRowsPerPage;
            }
            // Every source line uses at least one row, even an empty one.
            rowsCount--;
            maxCharsAtRow = _txtFormatOptions.Text().MaxCharsPerRow;
        }

        // Adds the trailing page unless both budgets are untouched since the last page was closed.
        if (IsLastRow(rowsCount, maxCharsAtRow))
        {
            _pages.Add(new IntRange2(rowStart, _cachedLines.Length - 1));
        }
    }

    private void CleanPages()
    {
        if (_pages != null)
        {
            _pages.Clear();
        }

        _pages = new List<IntRange2>();
    }

    internal void UpdateOptions(RenderOptions2 txtFormatOptions)
    {
        // When the compared fields match, the new options object is not kept, so other differing
        // settings such as IsEnabled are not picked up.
        if (AreNotEqual(txtFormatOptions))
        {
            _txtFormatOptions = txtFormatOptions;
            Calculate();
        }
    }

    private bool AreNotEqual(RenderOptions2 txtFormatOptions)
    {
        // Compares only the row and character limits and the transparency and compression flags.
        return !(_txtFormatOptions.Text().MaxCharsPerRow == txtFormatOptions.Text().MaxCharsPerRow
                 && _txtFormatOptions.Text().MaxRowsPerPage == txtFormatOptions.Text().MaxRowsPerPage
                 && _txtFormatOptions.IsTransparent() == txtFormatOptions.IsTransparent()
                 && _txtFormatOptions.IsCompressed() == txtFormatOptions.IsCompressed());
    }

    private bool IsLastRow(int rowsCount, int maxCharsAtRow)
    {
        // False only when both budgets are still at their full values.
        return !(rowsCount >= _txtFormatOptions.Text().MaxRowsPerPage
                 && maxCharsAtRow >= _txtFormatOptions.Text().MaxCharsPerRow);
    }

    private static bool IsValidCharacter(int i)
    {
        // Leaves carriage return and line feed out of the count; after the constructor's split
        // neither remains, so every character counts.
        return i != 13 && i != 10;
    }

    public void WritePage(int textPageIndex, Stream outputStream, bool needSeoAdjustments, bool needCleanMemoryStreamAtDispose)
    {
        if (!needSeoAdjustments)
        {
            // textPageIndex is 1-based; the last flag is passed through as GetHtml's fullWidth.
            Utf8Writer.WriteUtf8(GetHtml(textPageIndex - 1, true, needCleanMemoryStreamAtDispose), outputStream);
        }
        else
        {
            // This path ignores pagination and writes every line into one page.
            CreateFileWithoutHtmlMarkup(outputStream, needCleanMemoryStreamAtDispose);
        }
    }

    private void CreateFileWithoutHtmlMarkup(Stream outputStream, bool needCleanMemoryStreamAtDispose)
    {
        // The template is filled with a #SEPARATOR# marker where the body belongs and split around
        // it, so the head and tail can be written while the lines are streamed in between. Without
        // a base license, a red notice with the license name is placed above the text.
        var htmlParts = (LicenseLoader2.HasBaseLicense()
            ? string.Format(
                "<!doctype html><html lang='en'><head><meta charset = 'utf-8'><meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'><title>{0}</title></head> {2}<body><div style=\"font-size:10pt;font-family:Times New Roman;\" class='gdv-container'><pre>{1}</pre></div> </body></html>",
                WebUtility.HtmlEncode(DocumentName), "#SEPARATOR#", GetStyleBlock(0, true, needCleanMemoryStreamAtDispose))
            : string.Format(
                "<!doctype html><html lang='en'><head><meta charset = 'utf-8'><meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'><title>{0}</title></head> {3}<body><div style=\"color:red;font-size:10pt;font-family:Times New Roman;\">{1}</div><div class='gdv-container'><pre>{2}</pre></div> </body></html>",
                WebUtility.HtmlEncode(DocumentName), LicenseLoader2.GetLicenseName(), "#SEPARATOR#", GetStyleBlock(0, true, needCleanMemoryStreamAtDispose))).Split(new[] { "#SEPARATOR#" }, StringSplitOptions.None);

        Utf8Writer.WriteUtf8(htmlParts[0], outputStream);
        for (var i = 0; i < _cachedLines.Length; i++)
        {
            Utf8Writer.WriteUtf8(EncodeText(_cachedLines[i]), outputStream);
            // Lines end in <br> when formatting is enabled, otherwise in a platform newline.
            Utf8Writer.WriteUtf8(_txtFormatOptions.IsEnabled() ? "<br>" : Environment.NewLine, outputStream);
        }
        Utf8Writer.WriteUtf8(htmlParts[1], outputStream);
    }

    public void RenderImage(Stream outputStream, RenderOptions2 textOptions)
    {
        // Offset is used directly as a 0-based page index and IsTransparent selects full width; no
        // style is included.
        var rawHtml = SetTextOptions(textOptions);

        using (MemoryStream tempStream = new MemoryStream())
        {
            var doc = LoadHtmlDocument(rawHtml, tempStream);
            var document = doc;

            SetMaxMargin(document);
            var imageOptions = new ImageSaveOptions(GetSaveFormat(textOptions.ImageFormat()));
            if (object.Equals(textOptions.ImageFormat(), Image2DFormat.Jpeg))
            {
                imageOptions.JpegQuality = textOptions.Quality();
            }
            document.Save(outputStream, imageOptions);
        }
    }

    public void RenderPng(Stream outputStream, RenderOptions2 textOptions)
    {
        // The caller's options object is changed in place and keeps the PNG format afterwards.
        textOptions.ImageFormat(Image2DFormat.Png);
        RenderImage(outputStream, textOptions);
    }

    public void RenderJpeg(Stream outputStream, RenderOptions2 textOptions)
    {
        textOptions.ImageFormat(Image2DFormat.Jpeg);
        RenderImage(outputStream, textOptions);
    }

    public void RenderPdf(Stream outputStream, RenderOptions2 textOptions)
    {
        using (var pdfDocument = PdfViewHandler.CreateDocument())
        {
            // Page numbers from the options are 1-based; each page is rendered to its own PDF and
            // its pages are appended in order.
            foreach (var i in textOptions.EnumeratePages())
            {
                var index = i - 1;
                using (var document = LoadPdfDocument(index))
                {
                    pdfDocument.Pages.Add(document.Pages);
                }
            }
            pdfDocument.Save(outputStream);
        }
    }

    private DraneZo.Document LoadPdfDocument(int i)
    {
        var html = string.Empty;
        // With no page ranges, an empty HTML string is loaded instead of indexing into the empty
        // list.
        if (_pages.Count > 0)
        {
            html = GetHtml(i, false, false);
        }

        var pdfOutputStream = new MemoryStream();
        using (var htmlStream = new MemoryStream())
        {
            var htmlData = TextFormats.DefaultEncoding.GetBytes(html);
            htmlStream.Write(htmlData, 0, htmlData.Length);
            htmlStream.Position = 0;
            var loadOptions = new LoadOptions { LoadFormat = LoadFormat.Html };
            var document = WordDocumentLoader.LoadDocumentSimple(htmlStream, loadOptions);

            SetMaxMargin(document);

            document.Save(pdfOutputStream, SaveFormat.Pdf);
        }
        // The PDF written to memory is loaded back so that its pages can be merged into the
        // combined document.
        return PdfViewHandler.LoadDocumentNoPassword(pdfOutputStream);
    }

    private SaveFormat GetSaveFormat(Image2DFormat format)
    {
        if (format.Equals(Image2DFormat.Bmp)) { return SaveFormat.Bmp; }
        else if (format.Equals(Image2DFormat.Jpeg)) { return SaveFormat.Jpeg; }
        // Any format other than BMP or JPEG falls back to PNG.
        return SaveFormat.Png;
    }

    private static void SetMaxMargin(Document doc)
    {
        double marginTop = 56.6929;
        double marginBottom = 56.6929;
        double marginLeft = 56.6929;

        // Only the first section's page setup changes; top, bottom and left margins are equal and
        // the right margin is smaller.
        doc.FirstSection.PageSetup.TopMargin = marginTop;
        doc.FirstSection.PageSetup.BottomMargin = marginBottom;
        doc.FirstSection.PageSetup.LeftMargin = marginLeft;
        doc.FirstSection.PageSetup.RightMargin = 28.3464;
    }

    private static Document LoadHtmlDocument(string html, MemoryStream tempStream)
    {
        // The stream is rewound after writing so the loader reads the HTML from the start.
        var data = TextFormats.DefaultEncoding.GetBytes(html);
        tempStream.Write(data, 0, data.Length);
        tempStream.Position = 0;
        var loadOptions = new LoadOptions { LoadFormat = LoadFormat.Html };
        return WordDocumentLoader.LoadDocumentWithOptions(tempStream, loadOptions);
    }

    internal int UpdatePageCount(RenderOptions2 txtFormatOptions)
    {
        // Compressed output always counts as one page; otherwise pagination is refreshed before
        // counting.
        if (!txtFormatOptions.IsCompressed())
        {
            if (AreNotEqual(txtFormatOptions))
            {
                _txtFormatOptions = txtFormatOptions;
                Calculate();
            }

            return _pages.Count;
        }
        else
        {
            return 1;
        }
    }

    private string SetTextOptions(RenderOptions2 options)
    {
        var page = options.Offset();
        return GetHtml(page, false, options.IsTransparent());
    }

    protected virtual string EncodeText(string s)
    {
        // Hook for subclasses; the base returns the text unchanged, so any escaping comes only
        // from the constructor's bracket replacement.
        var encodedHtmlString = s;
        return encodedHtmlString;
    }

    private string GetHtml(int pageIndex, bool includeStyle, bool fullWidth)
    {
        // pageIndex is 0-based and must be below the page count; the style block receives the
        // 1-based page number.
        var pageRange = _pages[pageIndex];

        var lines = new StringBuilder();
        for (var i = pageRange.GetStart(); i <= pageRange.GetEnd(); i++)
        {
            var line = _cachedLines[i];
            lines.Append(line);
            lines.Append(_txtFormatOptions.IsEnabled() ? "<br>" : Environment.NewLine);
        }
        var html = EncodeText(lines.ToString());

        return LicenseLoader2.HasBaseLicense()
            ? string.Format(
                "<!doctype html><html lang='en'><head><meta charset = 'utf-8'><meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'><title>{0}</title></head> {2}<body><div style=\"font-size:10pt;font-family:Times New Roman;\" class='gdv-container'><pre>{1}</pre></div> </body></html>",
                WebUtility.HtmlEncode(DocumentName), html, GetStyleBlock(pageIndex + 1, includeStyle, fullWidth))
            : string.Format(
                "<!doctype html><html lang='en'><head><meta charset = 'utf-8'><meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'><title>{0}</title></head> {3}<body><div style=\"color:red;font-size:10pt;font-family:Times New Roman;\">{1}</div><div class='gdv-container'><pre>{2}</pre></div> </body></html>",
                WebUtility.HtmlEncode(DocumentName), LicenseLoader2.GetLicenseName(), html, GetStyleBlock(pageIndex + 1, includeStyle, fullWidth));
    }

    protected virtual string GetStyle(bool includeStyle, bool fullWidth)
    {
        if (includeStyle)
        {
            if (fullWidth)
            {
                // Full width lets the preformatted text fill the page with a small offset;
                // otherwise it is fixed at 588px with a larger offset.
                return ".gdv-container pre { width: 95%;  white-space:normal; } .gdv-container { margin-top:10px; margin-left:10px; }";
            }
            else
            {
                return ".gdv-container pre { width:588px; white-space:normal; } .gdv-container { margin-top:60px; margin-left:60px; }";
            }
        }
        return string.Empty;
    }

    protected virtual string GetStyleBlock(int pageNumber, bool includeStyle, bool fullWidth)
    {
        var styleContent = GetStyle(includeStyle, fullWidth);
        if (HasResources())
        {
            // With resources, the CSS is written to a separate per-page resource and linked, even
            // when the style text is empty.
            var resourceUrl = GetUrlToResourceWithFallback(pageNumber, styleContent);
            return $"<link href=\"{resourceUrl}\" rel=\"stylesheet\">";
        }
        return "<style type='text/css'>" + styleContent + "</style>";
    }

    private string GetUrlToResourceWithFallback(int pageNumber, string content)
    {
        var resource = ResourceLocator.CreateResource(".css", false);
        var resourceUrl = ResourceStreamFactory.CreateResourceUrl(pageNumber, resource);

        // The written stream is registered with a holder that carries the factory's release
        // callback and is disposed at the end of this block; the URL was created beforehand and is
        // returned.
        using (ResourceHolder resourceHolder = new ResourceHolder(new ReleaseResourceStream(ResourceStreamFactory.ReleaseResourceStream)))
        {
            var resourceStream = ResourceStreamFactory.CreateResourceStream(pageNumber, resource);
            Utf8Writer.WriteUtf8(content, resourceStream);
            resourceHolder.AddResource(pageNumber, resource, resourceStream);
        }

        return resourceUrl;
    }
}
