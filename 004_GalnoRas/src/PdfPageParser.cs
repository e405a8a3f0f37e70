/*
 * Wraps a PDF input for a document parser and answers page counts, page previews, text, areas,
 * table of contents, containers, metadata, template and form data from it. The constructor copies
 * the input into memory, and every loader afterwards opens its own stream from that copy. Each
 * helper (loaded document, text extractor, container parser, raw page sequence, bookmark reader)
 * is built on first use and cached in a field, and DisposeResources releases three of them.
 * ObjectSequence holds a list of labelled pairs read from an encodable sequence and writes them
 * back as a DER sequence. XmpMetadataHandler reads an XMP packet through a metadata handler,
 * stamps producer fields and saves it back as UTF-8 bytes.
 */
using DraneZo.Annotations;
using DraneZo.Devices;
using DraneZo.Facades;
using DraneZo.Forms;
using GalnoRas.Metadata.Logging;
using GalnoRas.Metadata.Standards.Xmp;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class PdfPageParser : DocumentParserBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PdfExtractor extractor;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ContainerParser containerParser;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DraneZo.Document document;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PageSequence rawPages;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int? pageCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BookmarkTocReader bookmarkTocReader;

    public PdfPageParser(ParserInput doc, ParserContext options) :
        base(doc, options)
    {
        // The input is buffered into a memory stream, which then replaces the parser input, so the
        // lazy loaders below each reopen the in-memory copy.
        var stream = new MemoryStream();
        var docStream = GetDocument().OpenStream();
        // Rewinding first means the copy starts at byte 0, and the full Length is passed along
        // with the source and destination streams.
        docStream.Position = 0;
        AreaFilter.bmuq(docStream, stream, docStream.Length);
        // Rewinds the copy so the next reader starts at its beginning.
        stream.Position = 0;

        // The new input takes its source name and file type from the original input.
        doc.Dispose();
        SetDocument(new ParserInput(stream, doc.GetSourceName(), doc.GetFileType()));
    }

    public TextReader ReadTocSection(ParsedTocItem tocItem)
    {
        // The section is bounded by its own entry and the entry after it in the bookmark list, so
        // the item must be an element of that list.
        var items = GetBookmarkTocReader().GetTocItems();
        var itemIndex = items.IndexOf(tocItem);

        // IndexOf returns -1 when the item is not in the list, and no reader is made for it.
        if (-1 == itemIndex)
        {
            throw new InvalidOperationException();
        }

        // With three items, index 0 pairs with items[1], while index 2 is last and gets null as
        // its following item; a non-ParsedTocItem neighbour also becomes null through the as-cast.
        var nextTocItem = itemIndex == items.Count - 1 ? null : items[itemIndex + 1] as ParsedTocItem;

        return new TocPageTextReader(
            PdfDocument,
            items[itemIndex] as ParsedTocItem,
            nextTocItem);
    }

    public override int GetPageCount()
    {
        // Loads the document on the first call and reuses the cached count afterwards.
        if (!pageCount.HasValue)
        {
            pageCount = PdfDocument.Pages.Count;
        }

        return pageCount.Value;
    }

    public override int CountPages()
    {
        // Counts through the raw page sequence, which reads its own stream, not through the loaded
        // document's Pages.
        return RawPages.Count();
    }

    public override Stream CreatePagePreview(int pageIndex, PagePreviewOptions previewOptions)
    {
        // Valid indexes run from 0 to count minus one; for a 3-page document, 0 to 2 pass and 3
        // throws.
        if ((0 > pageIndex) || (pageIndex >= GetPageCount()))
        {
            throw new ArgumentOutOfRangeException(nameof(pageIndex));
        }

        // Null options give a 72 dpi PNG device.
        var device = CreateImageDevice(previewOptions);

        var stream = new MemoryStream();

        // Page indexes are zero-based here, but the DraneZo Pages collection is one-based, so
        // pageIndex 0 maps to Pages[1].
        device.Process(PdfDocument.Pages[pageIndex + 1], PassThroughStreams.ReturnStreamCopy(stream));

        // Rewinds so the caller reads the rendered image from its first byte.
        stream.Position = 0;

        return stream;
    }

    public override IList<PageInfo> GetPages()
    {
        var pageInfos = new List<PageInfo>();

        // Width and height are truncated by the int cast, so a 595.3 point width becomes 595.
        for (var pageNumber = 0; pageNumber < GetPageCount(); pageNumber++)
        {
            var page = PdfDocument.Pages[pageNumber + 1];

            pageInfos.Add(new PageInfo(
                pageNumber,
                (int)page.Rect.Width,
                (int)page.Rect.Height));
        }

        return pageInfos;
    }

    public override bool SupportsFeature(string area)
    {
        // Matching is exact and case-sensitive, and a null or unlisted name falls to default and
        // returns false.
        switch (area)
        {
            case "Text":
            case "TextPage":
            case "Search":
            case "Highlight":
            case "Container":
            case "Metadata":
            case "TextAreas":
            case "Images":
            case "Hyperlinks":
            case "Barcodes":
            case "Tables":
            case "ParseByTemplate":
            case "ParseForm":
            case "Toc":
            case "Preview":
            case "PagePreview":
            case "Ocr":
                return true;
            default:
                return false;
        }
    }

    public override PagePreviewer CreatePreview(PreviewOptions options)
    {
        return new PreviewRenderer4(options, PdfDocument);
    }

    public override TextReader GetText(int? pageIndex, TextOptions options)
    {
        // OCR takes precedence over the raw mode flag.
        if (options != null && options.UseOcr)
        {
            return ExtractOcrText(pageIndex, options.OcrOptions);
        }

        TextReader result = null;
        if (options != null)
        {
            // If the raw reader returns null, or raw mode isn't asked for, the code falls through
            // to the extractor-based reader below.
            if (options.UseRawModeIfPossible)
            {
                result = RawPages.CreateReader(pageIndex);
            }
        }

        if (result == null)
        {
            // Uses UTF-16 (Encoding.Unicode) when there are no load options or they set no
            // encoding.
            var encoding = GetLoadOptions() == null || GetLoadOptions().Encoding == null ? System.Text.Encoding.Unicode : GetLoadOptions().Encoding;
            result = new PdfPageTextReader(TextExtractor, encoding, pageIndex);
        }

        return result;
    }

    public override IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, PageTextAreaOptions options)
    {
        if (options != null && options.UseOcr)
        {
            return RecognizeTextAreas2(pageIndex, options.OcrOptions);
        }

        // A new area parser is built on the cached document for each call.
        var textAreaParser = new PdfTextAreaParser(PdfDocument);

        return textAreaParser.ExtractTextAreas(pageIndex, options);
    }

    public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PageAreaOptions options)
    {
        var imageAreaFinder = new PdfTextAreaParser(PdfDocument);

        var imageAreas = imageAreaFinder.ExtractImageAreas(pageIndex, options);

        return imageAreas;
    }

    public override IEnumerable<PageHyperlinkArea> __n0e39e90138ceca940a7ed55f(int? pageIndex, PageAreaOptions options)
    {
        var hyperlinkAreaFinder = new PdfTextAreaParser(PdfDocument);

        var hyperlinkAreas = hyperlinkAreaFinder.ExtractHyperlinkAreas(pageIndex, options);

        return hyperlinkAreas;
    }

    public override IEnumerable<TocItem> GetTableOfContents()
    {
        var tocItems = GetBookmarkTocReader().GetTocItems();

        return tocItems;
    }

    public override IEnumerable<ContainerItem> GetContainers()
    {
        // Reading Containers also creates the text extractor, because the container parser is
        // built on it.
        var containerItems = Containers.bjqx();

        return containerItems;
    }

    public override IEnumerable<MetadataItem> GetMetadata()
    {
        // Opens a fresh stream from the input, and the file info object is disposed once the list
        // is built.
        using (var metadata = PdfLoader.CreateFileInfo(GetDocument().OpenStream(), GetLoadOptions()))
        {
            var items = new List<MetadataItem>
                        {
                            new MetadataItem("title", metadata.Title),
                            new MetadataItem("subject", metadata.Subject),
                            new MetadataItem("keywords", metadata.Keywords),
                            new MetadataItem("author", metadata.Author),
                            new MetadataItem("application", metadata.Creator)
                        };

            // Both dates are parsed from their PDF date strings first, then converted before being
            // stored as item values.
            var created = PdfLoader.ParsePdfDate(metadata.CreationDate);
            items.Add(new MetadataItem("created-time", AreaFilter.bmuq(created)));

            var lastSaved = PdfLoader.ParsePdfDate(metadata.ModDate);
            items.Add(new MetadataItem("last-saved-time", AreaFilter.bmuq(lastSaved)));

            return items;
        }
    }

    public override DocumentData GetTemplateData(Template template)
    {
        return TemplateExtractor.Extract(this, template);
    }

    public override IEnumerable<DocumentPageData> __n0e39e90138ceca940a7ed55f(Template template)
    {
        return TemplateExtractor.CreatePageEnumerable(this, template);
    }

    public override DocumentData __ndd1759dd4941aabe636078b2()
    {
        var fields = new List<FieldData>();

        var pdfDocument = PdfDocument;
        // Widget annotations that are not Field instances are passed over.
        foreach (WidgetAnnotation annotationSelector in PdfDocument.Form)
        {
            if (annotationSelector is Field formField)
            {
                // The page's width and height come from its Rect, with the field's own page index
                // used both as the Page number and to look up the page.
                var page = new Page(formField.PageIndex, new Size(pdfDocument.Pages[formField.PageIndex].Rect.Width, pdfDocument.Pages[formField.PageIndex].Rect.Height));

                var rectangle = formField.GetRectangle(true);
                // The field rectangle is converted using the page height and its own height, and
                // the field value becomes the area's text.
                fields.Add(new FieldData(formField.FullName, new PageTextArea(formField.Value, page, PdfLoader.ToDataRectangle(rectangle, page.Size.Height, rectangle.Height))));
            }
        }

        return new DocumentData(fields);
    }

    /// <summary>
    /// Each field is set to null after disposal, so a second call skips what was already released.
    /// </summary>
    protected override void DisposeResources(bool disposing)
    {
        if (extractor != null)
        {
            extractor.Dispose();
            extractor = null;
        }

        if (containerParser != null)
        {
            containerParser.Dispose();
            containerParser = null;
        }

        if (document != null)
        {
            document.Dispose();
            document = null;
        }

        base.DisposeResources(disposing);
    }

    private static ImageDevice CreateImageDevice(PagePreviewOptions options)
    {
        if (options is null)
        {
            return new PngDevice(new Resolution(72));
        }

        ImageDevice device = null;

        switch (options.Format)
        {
            case PagePreviewFormat.Png:
                device = new PngDevice(new Resolution(options.Dpi));
                break;
            case PagePreviewFormat.Jpeg:
                device = new JpegDevice(new Resolution(options.Dpi));
                break;
            case PagePreviewFormat.Bmp:
                device = new BmpDevice(new Resolution(options.Dpi));
                break;
            default:
                // Any format other than PNG, JPEG or BMP throws and names the format.
                throw new NotSupportedException("Export format isn't supported: " + options.Format.ToString());
        }

        return device;
    }

    private DraneZo.Document PdfDocument
    {
        get
        {
            // For this reference type, default is null, so the document is loaded once from a
            // fresh input stream.
            if (default == document)
            {
                document = PdfLoader.LoadDocument(GetDocument().OpenStream(), GetLoadOptions());
            }

            return document;
        }
    }

    private PdfExtractor TextExtractor
    {
        get
        {
            if (default == extractor)
            {
                extractor =
                    PdfLoader.CreateExtractor(GetDocument().OpenStream(), GetLoadOptions());
            }

            return extractor;
        }
    }

    private ContainerParser Containers
    {
        get
        {
            if (containerParser == null)
            {
                containerParser = new ContainerParser(TextExtractor, __n21d72a0e6cb6ceca3930f233());
            }

            return containerParser;
        }
    }

    private PageSequence RawPages
    {
        get
        {
            if (default == rawPages)
            {
                // The raw page sequence reads its own stream opened from the input.
                rawPages = new PdfPageTextReader2(GetDocument().OpenStream(), GetLoadOptions());
            }

            return rawPages;
        }
    }

    private BookmarkTocReader GetBookmarkTocReader()
    {
        if (default == bookmarkTocReader)
        {
            // The reader gets both this parser and the loaded document.
            bookmarkTocReader = new BookmarkTocReader(this, PdfDocument);
        }

        return bookmarkTocReader;
    }
}

/// <summary>
/// Holds items as LabelledPair objects and emits them as a DER sequence.
/// </summary>
internal sealed class ObjectSequence : AsnEncodable
{
    private readonly IList items;

    private ObjectSequence(EncodableSequence obj)
    {
        items = new ArrayList();
        // Each element is first read as an encodable sequence, then turned into a labelled pair.
        foreach (object el in obj)
        {
            var sequence = EncodableSequence.FromObject(el);

            items.Add(LabelledPair.FromObject(sequence));
        }
    }

    public ObjectSequence(IList objs) => items = EnvironmentHelpers.ListFromCollection(objs);

    public static ObjectSequence Create(object obj)
    {
        // Null returns null, and an existing ObjectSequence is returned as the same instance.
        if (default == obj || obj is ObjectSequence)
        {
            return (ObjectSequence)obj;
        }

        if (obj is EncodableSequence)
        {
            return new ObjectSequence((EncodableSequence)obj);
        }

        // Any other type is rejected with its type name in the message.
        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, nameof(obj));
    }

    public override PdfObject GetContent()
    {
        var pairs = new LabelledPair[items.Count];
        for (var count = 0; count < items.Count; count++)
        {
            // Every item is cast to LabelledPair here, so a list given to the public constructor
            // that holds other types throws InvalidCastException at this point.
            pairs[count] = (LabelledPair)items[count];
        }

        return new DerSequence(pairs);
    }

    public IEnumerable GetItems() => new EnumerableWrapper(items);
}

internal sealed class XmpMetadataHandler : IXmpHolder
{
    private readonly PdfMetadataHandler handler;

    public XmpMetadataHandler(PdfMetadataHandler doc) => handler = doc;

    /// <summary>
    /// The same UTF-8 encoding is used to write packets in SetXmpPacket and to decode them in
    /// ReadXmpPacket.
    /// </summary>
    private static readonly System.Text.Encoding encoding = System.Text.Encoding.UTF8;

    /// <summary>
    /// Reads and parses the whole packet on each call.
    /// </summary>
    public bool HasXmpPacket() => ReadXmpPacket() != null;

    /// <summary>
    /// Gets XMP-packet
    /// </summary>
    public XmpPacketWrapper XmpPacket() => ReadXmpPacket();

    /// <summary>
    /// Sets XMP-packet
    /// </summary>
    /// <param name="value">XMP-packet</param>
    public void SetXmpPacket(XmpPacketWrapper value)
    {
        // Producer and creator tool are overwritten with a fixed string only when their schema is
        // present and the field already has a value.
        if (value.ContainsPackage("http://ns.adobe.com/pdf/1.3/") && value.Schemes.Pdf.Producer != null)
        {
            value.Schemes.Pdf.Producer = "Aspose.GalnoRas";
        }

        if (value.ContainsPackage("http://ns.adobe.com/xap/1.0/") && value.Schemes.XmpBasic.CreatorTool != null)
        {
            value.Schemes.XmpBasic.CreatorTool = "Aspose.GalnoRas";
        }

        // The packet is serialized to a string, encoded as UTF-8 and passed to the handler as a
        // stream.
        var xmpString = value.GetXmpRepresentation();
        var stream = new System.IO.MemoryStream(encoding.GetBytes(xmpString));
        handler.SaveXmp(stream);
    }

    /// <summary>
    /// Removes XMP-packet from a file
    /// </summary>
    public bool IsXmpDirty()
    {
        // With no packet present nothing is written and false is returned.
        if (!HasXmpPacket())
        {
            return false;
        }

        // Otherwise an empty stream is saved through the handler and true is returned.
        this.handler.SaveXmp(Stream.Null);

        return true;
    }

    private XmpPacketWrapper ReadXmpPacket()
    {
        using (var stream = new System.IO.MemoryStream())
        {
            try
            {
                // Only a NullReferenceException is caught, logged and turned into null; other
                // exceptions reach the caller.
                this.handler.GetValue().GetXmpMetadata(stream);
            }
            catch (NullReferenceException ex)
            {
                Logging.LogError("Error: ", ex);
                return null;
            }

            var xmpBytes = stream.ToArray();

            // An empty output is treated as meaning no packet exists.
            if (0 == xmpBytes.Length)
            {
                return null;
            }

            var reader = new XmpPacketLoader(encoding.GetString(xmpBytes));

            return reader.GetPacketWrapper();
        }
    }
}
