/*
 * Exposes a word-processing document, loaded through the ZenbeMex library, through the
 * DocumentBase reader interface: page count and images, text, tables, text, image and hyperlink
 * areas, table of contents, metadata, embedded objects and template extraction. The document and
 * its helpers (layout collector, layout enumerator, paged text extractor, TOC builder,
 * embedded-object container) are created on first use and cached in fields, and each helper is
 * built from GetDocument, so the document is loaded once and then reused. Sources of file type TXT
 * or TEXT take separate paths: IsValid turns off most features, GetEncoding runs encoding
 * detection and GetDocumentInfo returns text info. Template extraction is handed to
 * ExtractionService with this reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex.Layout;
using ZenbeMex.Tables;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;

internal sealed class WordsDocumentReader : DocumentBase
{
    
    // ZenbeMex
    private ZenbeMex.Document _document;
    /// <summary>
    /// These fields stay null until their getters first run, so code should go through the getters.
    /// The enumerator is one shared instance whose position carries over between calls, so a walk
    /// from the start must Reset it first, as GetPagesInfo does.
    /// </summary>
    private LayoutEnumerator _layoutEnumerator;
    private LayoutCollector _layoutCollector;
    private PagedTextExtractor _pagedTextExtractor;
    private TocBuilder2 _tocExtractor;
    private EmbeddedObjectContainer2 _embeddedObjects;

    public TextReader OpenTocItem(ReaderTocItem item)
    {
        // The item's position in the TOC builder's list is used as a paragraph index. For example,
        // the third item gives index 2 and the text of GetParagraphText(2). An item not in the
        // list gives -1 and throws.
        int index = GetTocBuilder().GetTocItems().IndexOf(item);
        if (index == -1)
        {
            throw new InvalidOperationException();
        }

        return new StringReader(new ParagraphTextExtractor(GetDocument()).GetParagraphText(index));
    }

    public override int GetId()
    {
        // Returns the layout document's page count, for example 5 for a five-page file.
        // GetPageStream and GetTableAreas use this value as their page bound.
        return GetLayoutCollector().Document.PageCount;
    }

    public override Stream GetPageStream(int pageIndex, PagePreviewSettings settings)
    {
        // Valid indexes run from 0 to GetId()-1, so with 5 pages an index of 5 throws.
        if (pageIndex < 0 || pageIndex >= GetId())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844073778));
        }

        var saveOptions = _getImageSaveOptions(settings);
        // Limits rendering to the single requested page.
        saveOptions.PageSet = new ZenbeMex.Saving.PageSet(pageIndex);
        var stream = new MemoryStream();
        // _document is non-null here because GetId above went through GetLayoutCollector, which
        // loads the document. Moving this line before that check would break the method.
        _document.Save(StreamHelpers.PassThroughStream(stream), saveOptions);
        // Rewinds the stream so the caller reads the image from its first byte.
        stream.Position = 0;
        return stream;
    }

    public override IList<PageInfo> GetPagesInfo()
    {
        // When the feature is not supported, as for plain-text sources, the base implementation is
        // used.
        if (!IsValid(ResourceStrings.GetString(844098562)))
        {
            return base.GetPagesInfo();
        }
        var pageInfos = new List<PageInfo>();
        LayoutEnumerator layoutEnumerator = GetLayoutEnumerator();
        // The do-while checks the current entity before calling MoveNext, so the entity reached
        // right after Reset is counted too.
        layoutEnumerator.Reset();
        do
        {
            if (layoutEnumerator.Type == LayoutEntityType.Page)
            {
                System.Drawing.RectangleF pageRect = layoutEnumerator.Rectangle;
                // Each page's number is the count found so far, so pages get 0, 1, 2 in the order
                // met. Width and height are truncated, for example 612.9 becomes 612.
                pageInfos.Add(new PageInfo(pageInfos.Count, (int)pageRect.Width, (int)pageRect.Height));
            }

        } while (layoutEnumerator.MoveNext());

        return pageInfos;
    }

    public override DocumentInfo GetDocumentInfo()
    {
        if (IsPlainText())
        {
            return new TextDocumentInfo(this);
        }

        return base.GetDocumentInfo();
    }

    public override System.Text.Encoding GetEncoding()
    {
        if (IsPlainText())
        {
            // Passes the encoding from the load options to the detector, or Encoding.Unicode when
            // there are no load options or no encoding is set. Detection reads the raw source
            // stream.
            return new EncodingDetector(GetLoadOptions()?.Encoding ?? System.Text.Encoding.Unicode).DetectEncodingWithFallback(GetSource().GetStream(), true);
        }

        return base.GetEncoding();
    }

    public override bool IsValid(string knownId)
    {
        // A null id gives false. Ids in the first group below give true for every source. Ids in
        // the second group give true only for non-plain-text sources. Any other id gives false.
        if (knownId == null)
        {
            return false;
        }

        if (knownId == ResourceStrings.GetString(844097990) ||
            knownId == ResourceStrings.GetString(844098618) ||
            knownId == ResourceStrings.GetString(844098601))
        {
            return true;
        }

        if (knownId == ResourceStrings.GetString(844098582) ||
            knownId == ResourceStrings.GetString(844098219) ||
            knownId == ResourceStrings.GetString(844079002) ||
            knownId == ResourceStrings.GetString(844098777) ||
            knownId == ResourceStrings.GetString(844077331) ||
            knownId == ResourceStrings.GetString(844098235) ||
            knownId == ResourceStrings.GetString(844097995) ||
            knownId == ResourceStrings.GetString(844075296) ||
            knownId == ResourceStrings.GetString(844077410) ||
            knownId == ResourceStrings.GetString(844098562) ||
            knownId == ResourceStrings.GetString(844079033) ||
            knownId == ResourceStrings.GetString(844077315) ||
            knownId == ResourceStrings.GetString(844098040) ||
            knownId == ResourceStrings.GetString(844077436) ||
            knownId == ResourceStrings.GetString(844077826))
        {
            return !IsPlainText();
        }

        return false;
    }

    public override PageRenderer CreateContext(PreviewSettings fragment)
    {
        return new DocumentPageRenderer(fragment, GetDocument());
    }

    public override TextReader GetPageReader(int? pageIndex, FlagsState settings)
    {
        if (!pageIndex.HasValue)
        {
            // With no page index, text is read straight from the source stream by DocumentFactory
            // instead of from the cached document. With a page index, lines come from the paged
            // extractor for that page.
            return new StringReader(DocumentFactory.ReadText(GetSource().GetStream(), GetLoadOptions()));
        }

        return new LineSplitEnumerator(GetPagedTextExtractor(), pageIndex);
    }

    public override TextReader GetPageTextReader(int? pageIndex, FormattedTextOptions2 settings)
    {
        ReadOnlyHandler formatter = CreateFormatter(settings.Mode());
        LayoutCollector layoutCollector = GetLayoutCollector();
        // A LengthTracker is passed only when CapacityLimits reports no license; licensed runs
        // pass null.
        LengthTracker lengthTracker = CapacityLimits.IsLicensed() ? null : new LengthTracker();
        return new StringReader(DocumentTextWriter.ExtractText(pageIndex, formatter, layoutCollector, lengthTracker));
    }

    /// <summary>
    /// Works like GetPageTextReader, except the caller supplies the tracker, so the license check
    /// is skipped.
    /// </summary>
    public TextReader GetLayoutTextWithSettings(int? pageIndex, LengthTracker textExtractionSettings, FormattedTextOptions2 settings)
    {
        return new StringReader(DocumentTextWriter.ExtractText(pageIndex, CreateFormatter(settings.Mode()), GetLayoutCollector(), textExtractionSettings));
    }

    /// <summary>
    /// Returns the cell count of the widest row. Rows of 3, 5 and 2 cells give 5, and a table with
    /// no rows gives 0. The result sets the size of columnWidths.
    /// </summary>
    private static int GetColumnCount(Table table)
    {
        int colCount = 0;
        // Count max number of cells for each row and store it
        for (int rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
        {
            Row row = (Row)table.Rows[rowIndex];
            if (row.Cells.Count > colCount)
            {
                colCount = row.Cells.Count;
            }
        }
        return colCount;
    }

    public override IEnumerable<PageTableArea> GetTableAreas(int? pageIndex, LayoutCell templateExtractionSettings)
    { 
        if (templateExtractionSettings != null && templateExtractionSettings.GetLayout() != null)
        {
            // Iterate through the pages in the provided page range.
            List<PageTableArea> tableAreas = new List<PageTableArea>();
            // A given pageIndex makes the range that single page. Otherwise it runs from 0 to
            // GetId()-1, for example 0 to 3 for a four-page document.
            var pages = new IntRangeEnumerator(
                pageIndex.HasValue ? pageIndex.Value : 0,
                pageIndex.HasValue ? pageIndex.Value : GetId() - 1);
            while (pages.MoveNext())
            {
                var ext = GetPageTableAreas(pages.Current.Value, templateExtractionSettings);
                if (ext != null)
                {
                    tableAreas.AddRange(ext);
                }
            }

            return tableAreas;
        }

        // Without a template layout, a missing page index becomes -1, which
        // GetTableAreasInRectangle reads as no page filter.
        var pg = pageIndex.HasValue ? pageIndex.Value : -1;
        return GetPageTableAreas(pg, templateExtractionSettings);
    }

    public override IEnumerable<PageTableArea> GetPageTableAreas(int pageIndex, LayoutCell templateExtractionSettings)
    {
        var tableAreaList = new List<PageTableArea>();
        // Null settings lead to the rectangle branch with a null rectangle.
        var templateTableLayout = templateExtractionSettings == null
            ? null
            : templateExtractionSettings.GetLayout();
        if (templateTableLayout == null)
        {
            Rectangle rectangle = templateExtractionSettings == null ? null : templateExtractionSettings.GetBounds();
            var tables = GetTableAreasInRectangle(pageIndex, rectangle);
            if (tables != null)
            {
                tableAreaList.AddRange(tables);
            }
        }
        else
        {
            // With a template layout, the page's text areas are passed to TableAreaBuilder, and
            // one table area is added for the page.
            var extractedTables = TableAreaBuilder.BuildTableArea(GetTextAreas(new System.Nullable<int>(pageIndex), null), templateTableLayout);
            tableAreaList.Add(extractedTables);
        }

        return tableAreaList;
    }

    public override IEnumerable<PageTableArea> GetTableAreasInRectangle(int pageIndex, Rectangle extractionArea)
    { 
        // The second argument set to true includes nested tables as well as top-level ones.
        var collectionNodes = GetDocument().GetChildNodes(ZenbeMex.NodeType.Table, true);

        var tableAreas = new List<PageTableArea>();
        foreach (ZenbeMex.Node node in collectionNodes)
        {
            Table table = node as Table;
            if (table == null)
            continue;

            // The collector's start page is reduced by 1 to match the zero-based pageIndex, so a
            // table reported as starting on page 3 matches pageIndex 2. A negative pageIndex skips
            // the lookup and keeps every table.
            int rangeStart = pageIndex < 0 ? -1 : GetLayoutCollector().GetStartPageIndex(table) - 1;
            if (pageIndex >= 0 && rangeStart != pageIndex)
            continue;

            int maxColumnAmount = GetColumnCount(table);

            // Geometry is not computed here. Row heights and column widths stay 0, and every cell
            // shares one zero-sized page and rectangle. Only the cell text and the row and column
            // positions are filled.
            double[] rowHeights = new double[table.Rows.Count];
            double[] columnWidths = new double[maxColumnAmount];
            var cells = new List<PageTableAreaCell>();
            var page = new Page(0, new Size(0, 0));
            var rect = new Rectangle(new Point(0, 0), new Size(0, 0));

            for (int row = 0; row < table.Rows.Count; ++row)
            {
                Row xlRow = table.Rows[row];
                for (int column = 0; column < xlRow.Cells.Count; ++column)
                {
                    var text = new PageTextArea(xlRow.Cells[column].GetText(), page, rect);

                    // Each cell spans one row and one column. The column is the cell's index
                    // within its own row, so a shorter row simply has fewer cells.
                    var cell = new PageTableAreaCell(row, column, text, 1, 1);
                    cells.Add(cell);
                }
            }

            var result = new PageTableArea(rowHeights, columnWidths, cells, page, rect);
            tableAreas.Add(result);
        }

        return tableAreas;
    }

    public override IEnumerable<TocItem> GetToc()
    {
        // The TOC id is in the non-plain-text group of IsValid, so plain-text sources get the base
        // result.
        if (IsValid(ResourceStrings.GetString(844098040)))
        {
            return GetTocBuilder().GetTocItems();
        }

        return base.GetToc();
    }

    public override IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, RegionSearchOptions options)
    {
        LayoutEnumerator layoutEnumerator = GetLayoutEnumerator();
        // The three area methods each build a new LayoutAreaFinder over the shared cached
        // enumerator and collector.
        return new LayoutAreaFinder(layoutEnumerator, GetLayoutCollector())
            .FindTextAreas(pageIndex, options);
    }

    public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds options)
    {
        LayoutEnumerator layoutEnumerator = GetLayoutEnumerator();
        return new LayoutAreaFinder(layoutEnumerator, GetLayoutCollector())
            .FindImageAreas(pageIndex, options);
    }

    public override IEnumerable<PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, PlacedBounds options)
    {
        LayoutEnumerator layoutEnumerator = GetLayoutEnumerator();
        return new LayoutAreaFinder(layoutEnumerator, GetLayoutCollector())
            .FindHyperlinkAreas(pageIndex, options);
    }

    public override IEnumerable<ContainerItem> GetContainerItems()
    {
        return GetEmbeddedObjects().GetItems();
    }

    public override IEnumerable<MetadataItem> GetMetadata()
    {
        // Always returns the same 19 items in a fixed order, whether or not a property is empty.
        // Date values pass through _getDateTime unchanged before formatting, and numeric values
        // are formatted with FormatInt.
        var bdp = GetDocument().BuiltInDocumentProperties;
        return new List<MetadataItem>
        {
            new MetadataItem(ResourceStrings.GetString(844075811), bdp.Title),
            new MetadataItem(ResourceStrings.GetString(844075550), bdp.Subject),
            new MetadataItem(ResourceStrings.GetString(844075020), bdp.Keywords),
            new MetadataItem(ResourceStrings.GetString(844071851), bdp.Comments),
            new MetadataItem(ResourceStrings.GetString(844071512), bdp.ContentStatus),
            new MetadataItem(ResourceStrings.GetString(844071543), bdp.Category),
            new MetadataItem(ResourceStrings.GetString(844071524), bdp.Company),
            new MetadataItem(ResourceStrings.GetString(844071530), bdp.Manager),
            new MetadataItem(ResourceStrings.GetString(844076027), bdp.Author),
            new MetadataItem(ResourceStrings.GetString(844071448), bdp.LastSavedBy),
            new MetadataItem(ResourceStrings.GetString(844071434), bdp.HyperlinkBase),
            new MetadataItem(ResourceStrings.GetString(844079016), bdp.NameOfApplication),
            new MetadataItem(ResourceStrings.GetString(844071457), DocumentUtilities.FormatInt(bdp.Version)),
            new MetadataItem(ResourceStrings.GetString(844072816), bdp.Template),
            new MetadataItem(ResourceStrings.GetString(844078682), DocumentUtilities.FormatDateTime(_getDateTime(bdp.CreatedTime))),
            new MetadataItem(ResourceStrings.GetString(844078711), DocumentUtilities.FormatDateTime(_getDateTime(bdp.LastSavedTime))),
            new MetadataItem(ResourceStrings.GetString(844071643), DocumentUtilities.FormatDateTime(_getDateTime(bdp.LastPrinted))),
            new MetadataItem(ResourceStrings.GetString(844071667), DocumentUtilities.FormatInt(bdp.RevisionNumber)),
            new MetadataItem(ResourceStrings.GetString(844071657), DocumentUtilities.FormatInt(bdp.TotalEditingTime))
        };
    }

    public override IEnumerable<TemplateItem> GetTemplateItems(RecognitionOptions options)
    {
        // The extraction methods here all hand this reader to ExtractionService.
        return ExtractionService.Extract(this, options);
    }

    public override DocumentData ExtractData(Template template, ExtractionOptions options)
    {
        return ExtractionService.Extract(this, template, options);
    }

    public override DocumentData ExtractCollectionData(TemplateCollection templates, ExtractionOptions options)
    {
        return ExtractionService.Extract(this, templates, options);
    }

    public override IEnumerable<DocumentPageData> ExtractPageData(Template template, ExtractionOptions options)
    {
        return ExtractionService.ExtractPages(this, template, options);
    }

    protected override ArchiveEntryBase CreateRootEntry()
    {
        // The root entry walks the cached document together with its layout collector and
        // enumerator.
        return new DocumentElementEnumerator(GetDocument(), GetLayoutCollector(), GetLayoutEnumerator());
    }

    private static ZenbeMex.Saving.ImageSaveOptions _getImageSaveOptions(PagePreviewSettings settings)
    {
        ZenbeMex.Saving.ImageSaveOptions options = null;
        // With no settings, the result is PNG at 72 dpi.
        if (settings == null) {
            options = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png);
            options.Resolution = 72;
            return options;
        }

        switch (settings.GetFormat())
        {
            // Auto gives PNG, the same as Png. Any format not listed throws, with the format's
            // name added to the message.
            case PagePreviewFormat.Auto:
            case PagePreviewFormat.Png:
                options = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png);
                break;
            case PagePreviewFormat.Jpeg:
                options = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Jpeg);
                break;
            case PagePreviewFormat.Bmp:
                options = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Bmp);
                break;
            default:
                throw new NotSupportedException(ResourceStrings.GetString(844077346) + settings.GetFormat().ToString());
        }

        options.Resolution = settings.GetResolution();
        return options;
    }

    private static System.DateTime _getDateTime(System.DateTime dateTime)
    {
        // Returns its argument unchanged.
        return dateTime;
    }

    private bool IsPlainText()
    {
        // Only the TXT and TEXT file types count as plain text.
        if (GetSource().GetFileType() == FileType.TXT ||
            GetSource().GetFileType() == FileType.TEXT)
        {
            return true;
        }
        return false;
    }

    private LayoutCollector GetLayoutCollector()
    {
        if (_layoutCollector == null)
        {
            // Each getter builds its object on the first call and returns the same instance
            // afterwards. The helpers all call GetDocument, so whichever getter runs first loads
            // the document.
            _layoutCollector = DocumentFactory.CreateLayoutCollector(GetDocument());
        }

        return _layoutCollector;
    }

    private LayoutEnumerator GetLayoutEnumerator()
    {
        if (_layoutEnumerator == null)
        {
            _layoutEnumerator = DocumentFactory.CreateLayoutEnumerator(GetDocument());
        }

        return _layoutEnumerator;
    }

    private ZenbeMex.Document GetDocument()
    {
        if (_document == null)
        {
            // The source stream is read and parsed here only once; later calls reuse the result.
            _document = DocumentFactory.LoadDocument(GetSource().GetStream(), GetLoadOptions());
        }

        return _document;
    }

    private PagedTextExtractor GetPagedTextExtractor()
    {
        if (_pagedTextExtractor == null)
        {
            _pagedTextExtractor = new PagedTextExtractor(GetDocument(), GetLayoutCollector());
        }

        return _pagedTextExtractor;
    }

    private TocBuilder2 GetTocBuilder()
    {
        if (_tocExtractor == null)
        {
            // The TOC builder receives this reader as well as the document and the layout
            // collector.
            _tocExtractor = new TocBuilder2(this, GetDocument(), GetLayoutCollector());
        }
        return _tocExtractor;
    }

    private EmbeddedObjectContainer2 GetEmbeddedObjects()
    {
        if (_embeddedObjects == null)
        {
            _embeddedObjects = new EmbeddedObjectContainer2(GetDocument(), GetRoot());
        }

        return _embeddedObjects;
    }
}
