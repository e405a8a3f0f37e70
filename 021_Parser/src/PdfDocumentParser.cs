/*
 * Wraps a PDF source so the parsing framework can read its pages, text, tables, images, links,
 * table of contents, attachments, metadata and form fields. The constructor first copies the
 * source into an in-memory stream, so every later read reopens that copy. The DraneZo document,
 * the extractor, the text lines, the attachment container and the TOC reader are each built lazily
 * on first use and then cached in fields. Template-based extraction is handed to ExtractionService
 * with this parser as the source. ReleaseResources disposes the cached extractor, attachment
 * container and document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime;
using System.Text;
using Aspose;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Devices;
using DraneZo.Facades;
using DraneZo.Forms;
using DraneZo.Text;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;
using Page = GalnoRas.Parser.Data.Page;
using Rectangle = GalnoRas.Parser.Data.Rectangle;
using Resolution = DraneZo.Devices.Resolution;
using Size = GalnoRas.Parser.Data.Size;

internal sealed class PdfDocumentParser : DocumentBase
{
    /// <summary>
    /// Each of these caches is filled by its private getter at the end of the class, which opens a
    /// fresh stream from the source and stores the result, so repeated calls share one instance.
    /// </summary>
    private PdfExtractor extractor;
    private AttachmentContainer attachmentContainer;
    private Document document;
	private TextLines textLines;
    /// <summary>
    /// Caches the page count so the document's page collection is counted once; it stays null until
    /// GetId first runs.
    /// </summary>
    private int? pageCount;
    private PdfTocReader tocReader;
    public PdfDocumentParser(SourceInfo dataInfo, ConversionContext loadOptions) :
        base(dataInfo, loadOptions)
    {
		// The source is copied into memory up to its full length, and the original SourceInfo is
		// disposed and replaced, so the lazy getters reopen the memory copy rather than the
		// caller's stream.
		var stream = new MemoryStream(); 
		var originalStream = GetSource().OpenStream();
		originalStream.Position = 0;
		DocumentUtilities.CopyStreamLimited(originalStream, stream, originalStream.Length);
		stream.Position = 0;
		dataInfo.Dispose();
		SetSource(new SourceInfo(stream, dataInfo.Name(), dataInfo.Format()));
    }

    /// <summary>
    /// Builds a reader for one TOC entry's text, bounded by the entry itself and the entry that
    /// follows it in the reader's flat list.
    /// </summary>
    public TextReader CreateTocItemReader(TocEntry tocItem)
    {
        IList<TocItem> items = GetTocReader().GetTocItems();
        var index = items.IndexOf(tocItem);
        // IndexOf returns -1 when the entry is not in the TOC list, so a foreign entry is rejected
        // rather than read.
        if (index == -1)
            throw new InvalidOperationException();
        // The last entry has no successor, so a null end bound is passed; for example, with 3
        // items, index 2 reads to the end.
        if (index == items.Count - 1)
            return new PdfPageTextReader(GetDocument(), items[index] as TocEntry, null);
        return new PdfPageTextReader(GetDocument(), items[index] as TocEntry, items[index + 1] as TocEntry);
    }

    /// <summary>
    /// Returns the page count, loading the document if needed and caching the count in pageCount.
    /// </summary>
    public override int GetId()
    {
        if (!pageCount.HasValue)
        {
            pageCount = GetDocument().Pages.Count;
        }
        return pageCount.Value;
    }

    /// <summary>
    /// Returns the number of lines reported by the lazily built text lines object.
    /// </summary>
    public override int GetEncoding()
    {
        return GetTextLines().GetCount();
    }

    public override Stream GetPageStream(int pageIndex, PagePreviewSettings options)
    {
        // The index is zero-based and must be below the page count from GetId; for 5 pages, 0 to 4
        // are accepted.
        if (pageIndex < 0 || pageIndex >= GetId())
            throw new ArgumentOutOfRangeException("pageIndex");

        ImageDevice device = CreateImageDevice(options);
        MemoryStream stream = new MemoryStream();
        // Document pages are indexed from 1, hence pageIndex + 1; the device writes into the
        // memory stream, which is rewound before it is returned.
        device.Process(GetDocument().Pages[pageIndex + 1], StreamHelpers.PassThroughStream(stream));
        stream.Position = 0;
        return stream;
    }

    public override IList<PageInfo> GetPageInfo()
    {
        // Collects each page's zero-based index and its width and height, truncated to integers by
        // the casts.
        List<PageInfo> pageInfo = new List<PageInfo>();
        for (int pageIndex = 0; pageIndex < GetId(); ++pageIndex)
        {
            DraneZo.Page page = GetDocument().Pages[pageIndex + 1];
            pageInfo.Add(new PageInfo(pageIndex, (int)page.Rect.Width, (int)page.Rect.Height));
        }
        return pageInfo;
    }

    /// <summary>
    /// Keys are resolved to strings through ResourceStrings at comparison time, so the feature
    /// names themselves live outside this table.
    /// </summary>
    private static readonly int[] SupportedFeatureKeys =
    {
        844097990, 844079033, 844077315, 844077436, 844097995, 844075296,
        844077410, 844098618, 844098219, 844079002, 844098601, 844098235,
        844077331, 844078985, 844098040, 844077848, 844077826
    };

    /// <summary>
    /// A null name is never supported. Otherwise the loop resolves keys in order and stops at the
    /// first exact, case-sensitive match.
    /// </summary>
    public override bool IsValid(string featureName)
    {
        if (featureName == null)
        {
            return false;
        }
        foreach (int key in SupportedFeatureKeys)
        {
            if (featureName == ResourceStrings.GetString(key))
            {
                return true;
            }
        }
        return false;
    }

    public override PageRenderer CreateContext(PreviewSettings settings)
    {
        return new ImagePageRenderer(settings, GetDocument());
    }

    public override TextReader GetPageReader(int? pageIndex, FlagsState options)
    {
        // A locked options object takes precedence and routes to text recognition with its
        // context, skipping both readers below.
        if (options != null && options.IsLocked())
        {
            return RecognizeText2(pageIndex, options.GetContext());
        }
        else
        {
            TextReader result = null;
            
            // The prebuilt text lines are used only when the options mark them visible;
            // CreateReader may still return null, which falls through to the extractor.
            if (options != null && options.IsVisible())
            {
                result = GetTextLines().CreateReader(pageIndex);
            }
            
            if (result == null)
            {
                // Without load options or a configured encoding, the extractor's text is read as
                // Unicode.
                Encoding encoding = GetLoadOptions() == null || GetLoadOptions().Encoding == null ? Encoding.Unicode : GetLoadOptions().Encoding;
                result = new PdfTextReader(GetExtractor(), encoding, pageIndex);
            }
            
            return result;
        }
    }

    public override IEnumerable<PageTableArea> GetPageTableAreas(int pageIndex, LayoutCell options)
    {
        List<PageTableArea> result = new List<PageTableArea>();
        // A missing options object is treated the same as one with no layout, so tables are
        // detected automatically across the whole page.
        TemplateTableLayout layout = options == null ? null : options.GetLayout();
        if (layout == null)
        {
            var bounds = options == null ? null : options.GetBounds();
            var pageTableAreas = GetTableAreasInRectangle(pageIndex, bounds);
            if (pageTableAreas != null)
            {
                result.AddRange(pageTableAreas);
            }
        }
        else
        {
            // With a layout, exactly one table is built from all of the page's text areas, so the
            // result always holds a single entry.
            var table = TableAreaBuilder.BuildTableArea(GetTextAreas(pageIndex, null), layout);
            result.Add(table);
        }
        return result;
    }
    
    public override IEnumerable<PageTableArea> GetTableAreasInRectangle(int pageIndex, Rectangle bounds)
    {
        // The absorber visits a single page and reports every table it detects there; the loop
        // below turns each one into a PageTableArea.
        TableAbsorber absorber = new TableAbsorber();
        // The document is read through GetDocument, so it is loaded on first use if needed.
        var page = GetDocument().Pages[pageIndex + 1];
        // The page rectangle's height is later passed to ConvertRectangle to map PDF rectangles
        // into the Page coordinates used by the returned areas.
        var pageRect = page.GetPageRect(true);
        var docPage = new Page(pageIndex, new Size(pageRect.Width, pageRect.Height));

        absorber.Visit(page);
        List<PageTableArea> tables = new List<PageTableArea>();
        foreach (DraneZo.Text.AbsorbedTable absorbed in absorber.TableList)
        {
            var tableBounds = absorbed.Rectangle;
            var tableBoundsInRect = PdfLoader.ConvertRectangle(tableBounds, pageRect.Height, tableBounds.Height);
            // When bounds are given, tables that do not intersect them are skipped; a null bounds
            // value keeps every table.
            if (bounds != null && !Intersects(bounds, tableBoundsInRect))
            {
                continue;
            }
            // The column count is the widest row's cell count, and each row fills a 1-by-1 cell
            // for every absorbed cell it contains.
            int columnCount = GetColumnCount(absorbed);
            double[] columnWidths = new double[absorbed.RowList.Count];
            double[] rowHeights = new double[columnCount];

            // Each of the columnCount entries gets an even share of the table width; a table 300
            // wide with 3 columns gives 100 apiece.
            var defaultWidth = absorbed.Rectangle.Width / columnCount;
            for (int i = 0; i < rowHeights.Length; i++)
            {
                rowHeights[i] = defaultWidth;
            }
            List<PageTableAreaCell> cells = new List<PageTableAreaCell>();
            for (int i = 0; i < absorbed.RowList.Count; i++)
            {
                var row = absorbed.RowList[i];
                // Each row contributes its rectangle's height to the array that was sized by the
                // row count.
                columnWidths[i] = row.Rectangle.Height;
                for (int j = 0; j < row.CellList.Count; j++)
                {
                    var cell = row.CellList[j];
                    var cellText = new StringBuilder();
                    // Cell text is the segments' text joined in order with no separators.
                    foreach (TextFragment fragment in cell.TextFragments)
                    {
                        foreach (TextSegment segment in fragment.Segments)
                        {
                            cellText.Append(segment.Text);
                        }
                    }
                    var cellRect = PdfLoader.ConvertRectangle(cell.Rectangle, pageRect.Height, cell.Rectangle.Height);
                    PageTextArea textArea = new PageTextArea(cellText.ToString(), docPage, cellRect);
                    PageTableAreaCell cellArea = new PageTableAreaCell(i, j, textArea, 1, 1);
                    cells.Add(cellArea);
                }
            }
            PageTableArea table = new PageTableArea(columnWidths, rowHeights, cells, docPage, tableBoundsInRect);
            tables.Add(table);
        }
        return tables;
    }
    
    /// <summary>
    /// Rectangles that only touch at an edge do not count as intersecting; equal edges inside
    /// the bounds do.
    /// </summary>
    private static bool Intersects(Rectangle a, Rectangle s)
    {
        return (a.Left <= s.Left && s.Left < a.Right
            || s.Left < a.Right && a.Right <= s.Right)
            && (a.Top <= s.Top && s.Top < a.Bottom || s.Top < a.Bottom && a.Bottom <= s.Bottom);
    }

    /// <summary>
    /// Scans the rows for the largest cell count; rows with 2, 4 and 3 cells give 4, and a table
    /// with no rows gives 0.
    /// </summary>
    private static int GetColumnCount(AbsorbedTable table)
    {
        int cellAmountMax = default(int);
        int result = 0;
        foreach (AbsorbedRow row in table.RowList)
        {
            var cellCount = row.CellList.Count;
            if (cellCount > cellAmountMax) result = cellAmountMax = cellCount;
        }
        return result;
    }
    
    public override IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, RegionSearchOptions options)
    {
        // A recursive search is handed to text recognition with the options' scope instead of
        // reading the PDF text layer.
        if (options != null && options.GetRecursive())
        {
            return RecognizeTextAreas2(pageIndex, options.GetScope());
        }
        // A new content extractor is made over the cached document on each call; the image and
        // hyperlink searches below work the same way.
        var pdfSearch = new PageContentExtractor(GetDocument());
        return pdfSearch.GetTextAreas(pageIndex, options);
    }
    
    public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds options)
    {
        var pdfSearch = new PageContentExtractor(GetDocument());
        return pdfSearch.GetImageAreas(pageIndex, options);
    }

    public override IEnumerable<PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, PlacedBounds options)
    {
        var pdfSearch = new PageContentExtractor(GetDocument());
        return pdfSearch.GetHyperlinkAreas(pageIndex, options);
    }
    
    public override IEnumerable<TocItem> GetTocItems()
    {
        IList<TocItem> items = GetTocReader().GetTocItems();
        return items;
    }

    public override IEnumerable<ContainerItem> GetContainerItems()
    {
        return GetAttachmentContainer().GetItems();
    }
    
    public override IEnumerable<MetadataItem> GetMetadata()
    {
        // Opens its own file-info reader on a fresh source stream each call, and the using block
        // disposes it once the list is built.
        using (PdfFileInfo info = PdfLoader.OpenFileInfo(this.GetSource().OpenStream(), this.GetLoadOptions()))
        {
            List<MetadataItem> metadataItems = new List<MetadataItem>()
            {
                new MetadataItem("Title", info.Title),
                new MetadataItem("Subject", info.Subject),
                new MetadataItem("Keywords", info.Keywords),
                new MetadataItem("Author", info.Author),
                new MetadataItem("Creator", info.Creator)
            };
            // Creation and modification dates are parsed from their PDF strings and reformatted by
            // DocumentUtilities before being added after the five text fields.
            DateTime dateTime = PdfLoader.ParseTimestamp(info.CreationDate);
            metadataItems.Add(new MetadataItem("CreationDate", DocumentUtilities.FormatDateTime(dateTime)));
            DateTime result = PdfLoader.ParseTimestamp(info.ModDate);
            metadataItems.Add(new MetadataItem("ModificationDate", DocumentUtilities.FormatDateTime(result)));
            return metadataItems;
        }
    }

    public override IEnumerable<TemplateItem> GetTemplateItems(RecognitionOptions templateCollection)
    {
        return ExtractionService.Extract(this, templateCollection);
    }

    public override DocumentData ExtractData(Template template, ExtractionOptions dataExtractionMode)
    {
        return ExtractionService.Extract(this, template, dataExtractionMode);
    }

    public override DocumentData ExtractCollectionData(TemplateCollection templateCollection, ExtractionOptions dataExtractionMode)
    {
        return ExtractionService.Extract(this, templateCollection, dataExtractionMode);
    }

    public override IEnumerable<DocumentPageData> ExtractPageData(Template template, ExtractionOptions dataExtractionMode)
    {
        return ExtractionService.ExtractPages(this, template, dataExtractionMode);
    }
    
    public override DocumentData GetFormData()
    {
        List<FieldData> fieldDatas = new List<FieldData>();
        Document doc = this.GetDocument();
        // Only form annotations that are fields are reported; others are ignored.
        foreach (Annotation annotation in this.GetDocument().Form)
        {
            var field = annotation as Field;
            if (field != null)
            {
                // Field page indexes start at 1, so the page is looked up directly but recorded as
                // PageIndex - 1 in the zero-based Page.
                Page page = new Page(field.PageIndex - 1, new Size(doc.Pages[field.PageIndex].Rect.Width, doc.Pages[field.PageIndex].Rect.Height));
                var pdfRect = field.GetRectangle(true);
                PageTextArea area = new PageTextArea(field.Value, page, PdfLoader.ConvertRectangle(pdfRect, page.Size.Height, pdfRect.Height));
                fieldDatas.Add(new FieldData(field.FullName, area));
            }
        }
        // Form data carries only fields, so the first argument is null.
        return new DocumentData(null, fieldDatas);
    }

    /// <summary>
    /// Each cached object is disposed and its field cleared, so a getter called afterwards would
    /// open a new instance from the source.
    /// </summary>
    protected override void ReleaseResources(bool disposing)
    {
        if (this.extractor != null)
        {
            this.extractor.Dispose();
            this.extractor = null;
        }
        if (this.attachmentContainer != null)
        {
            this.attachmentContainer.Dispose();
            this.attachmentContainer = null;
        }
        if (document != null)
        {
            document.Dispose();
            document = null;
        }
        base.ReleaseResources(disposing);
    }
    
    private static ImageDevice CreateImageDevice(PagePreviewSettings pageGetOptions)
    {
        if (pageGetOptions == null)
        {
            // Without options a PNG device at 72 dpi is used; Auto also maps to PNG but takes its
            // resolution from the options.
            return new PngDevice(new Resolution(72));
        }
        ImageDevice device = null;
        switch (pageGetOptions.GetFormat())
        {
            case PagePreviewFormat.Auto:
            case PagePreviewFormat.Png:
                device = new PngDevice(new Resolution(pageGetOptions.GetResolution()));
                break;
            case PagePreviewFormat.Jpeg:
                device = new JpegDevice(new Resolution(pageGetOptions.GetResolution()));
                break;
            case PagePreviewFormat.Bmp:
                device = new BmpDevice(new Resolution(pageGetOptions.GetResolution()));
                break;
            default:
                // Formats other than Auto, Png, Jpeg and Bmp raise NotSupportedException with the
                // format appended to the resource message.
                throw new NotSupportedException(ResourceStrings.GetString(844077346) + pageGetOptions.GetFormat());
        }
        return device;
    }

    private Document GetDocument()
    {
        // Opens the document from a fresh source stream on first use and caches it; every page,
        // table and form method goes through here.
        return document ?? (document = PdfLoader.OpenDocument(this.GetSource().OpenStream(), GetLoadOptions()));
    }

    private PdfExtractor GetExtractor()
    {
        return extractor ?? (extractor = PdfLoader.OpenExtractor(this.GetSource().OpenStream(), GetLoadOptions()));
    }

    private AttachmentContainer GetAttachmentContainer()
    {
        // Building the attachment container also opens the extractor if it is not yet cached, and
        // both then share that extractor.
        return attachmentContainer ?? (attachmentContainer = new AttachmentContainer(GetExtractor(), GetRoot()));
    }

    private TextLines GetTextLines()
    {
        return textLines ?? (textLines = new PdfTextExtractor(this.GetSource().OpenStream(), GetLoadOptions()));
    }

    private PdfTocReader GetTocReader()
    {
        // The TOC reader is given this parser and the loaded document, so creating it also loads
        // the document.
        return tocReader ?? (tocReader = new PdfTocReader(this, this.GetDocument()));
    }
}
