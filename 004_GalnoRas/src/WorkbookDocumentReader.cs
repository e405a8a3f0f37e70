/*
 * Reads spreadsheet documents through Aspose.Cells and exposes their text, pages, areas, metadata,
 * worksheet cells and containers to the parser. The workbook, a page text extractor and a
 * container view are created lazily on first use and then reused; the container loads the workbook
 * itself. SupportsFeature turns features on or off by file type. CSV loses most page-based
 * features, and NUMBERS also loses container and metadata access. Area queries build a new page
 * extractor around the workbook on each call. Disposal releases the workbook and drops the cached
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Properties;
using Aspose.Cells.Rendering;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;

internal sealed class WorkbookDocumentReader : DocumentParserBase
{
    /// <summary>
    /// Cache filled by GetWorkbook. DisposeResources disposes it and sets it back to null.
    /// </summary>
    private Workbook workbook;
    private PageTextExtractor textExtractor;
    private WorkbookContainer container;

    /// <summary>
    /// Gets the number of worksheets in the document.
    /// </summary>
    public override int GetPageCount()
    {
        return this.GetWorkbook().Worksheets.Count;
    }

    /// <summary>
    /// Unlike GetPageCount, which counts worksheets, this asks the text extractor, so the two
    /// counts can differ.
    /// </summary>
    public override int CountPages()
    {
        return this.GetTextExtractor().PageCount();
    }

    public override IList<GalnoRas.Parser.Options.PageInfo> GetPages()
    {
        // Only CSV turns this feature off, so CSV documents use the base class page list.
        if (!SupportsFeature("FormattedTextPage"))
        {
            return base.GetPages();
        }
        List<GalnoRas.Parser.Options.PageInfo> result = new List<GalnoRas.Parser.Options.PageInfo>();
        ImageOrPrintOptions options = new ImageOrPrintOptions();
        options.ImageType = ImageType.Emf;
        // Page numbers run on across worksheets. If the first sheet renders 2 pages and the second
        // 3, they are numbered 0 to 4.
        int j = 0;
        foreach (Worksheet worksheet in this.GetWorkbook().Worksheets)
        {
            using (SheetRender sr = new SheetRender(worksheet, options))
            for (int i = 0; i < sr.PageCount; i++)
            {
                // Sizes are in inches and cast to int, so an 8.5 by 11 inch page is recorded as 8
                // by 11.
                float[] size = sr.GetPageSizeInch(i);
                result.Add(new GalnoRas.Parser.Options.PageInfo(j, (int)size[0], (int)size[1]));
                j++;
            }
        }
        return result;
    }

    public override bool SupportsFeature(string feature)
    {
        FileType[] compositeFileTypes = new FileType[]
        {
            FileType.NUMBERS, FileType.CSV, FileType.ODS, FileType.OTS, FileType.XLSB
        };
        switch (feature)
        {
            case "Search":
            case "Text":
            case "Highlight":
            case "Worksheet":
                return true;
            case "Structure":
                // Structure is reported only for file types outside the listed composite types.
                return Array.IndexOf(compositeFileTypes, this.GetDocument().GetFileType()) == -1;
            case "TextPage":
            case "TextAreas":
            case "Images":
            case "Hyperlinks":
            case "Tables":
            case "ParseByTemplate":
            case "Preview":
            case "FormattedText":
            case "FormattedTextPage":
                return this.GetDocument().GetFileType() != FileType.CSV;
            case "Container":
            case "Metadata":
                // Container and metadata access need a real workbook structure, so both CSV and
                // NUMBERS are excluded here.
                return this.GetDocument().GetFileType() != FileType.CSV && this.GetDocument().GetFileType() != FileType.NUMBERS;
            case "Toc":
            case "ParseForm":
            // Toc, ParseForm and any feature not named here are unsupported.
            default:
                return false;
        }
    }

    public override PagePreviewer CreatePreview(PreviewOptions options)
    {
        return new SpreadsheetPreviewGenerator(options, this.GetWorkbook());
    }

    public override TextReader GetText(int? worksheetIndex, TextOptions options)
    {
        // CSV text is only available for the whole document; asking for one worksheet gives null.
        if (worksheetIndex.HasValue && this.GetDocument().GetFileType() == FileType.CSV)
        {
            return null;
        }
        TextReader result = null;
        if (options != null && options.UseRawModeIfPossible)
        {
            result = this.GetTextExtractor().OpenPage(worksheetIndex);
        }
        // The row reader is used when raw mode was not requested or when the extractor returned
        // null for the page.
        if (result == null)
        {
            result = new WorkbookRowReader(this.GetWorkbook(), worksheetIndex);
        }
        return result;
    }

    public override TextReader GetFormattedText(int? worksheetIndex, FormattedTextOptions options)
    {
        // options.Mode is read directly, so options must not be null here.
        return new WorkbookPager(this.GetWorkbook(), worksheetIndex, this.CreateFormatter(options.Mode));
    }

    public override IEnumerable<PageTextArea> GetTextAreas(int? worksheetIndex, PageTextAreaOptions options)
    {
        return new WorkbookPageExtractor(this.GetWorkbook()).GetTextAreas(worksheetIndex, options);
    }

    public override IEnumerable<PageImageArea> GetImageAreas(int? worksheetIndex, PageAreaOptions options)
    {
        return new WorkbookPageExtractor(this.GetWorkbook()).GetImageAreas(worksheetIndex, options);
    }

    public override IEnumerable<PageHyperlinkArea> GetHyperlinkAreas(int? worksheetIndex, PageAreaOptions options)
    {
        return new WorkbookPageExtractor(this.GetWorkbook()).GetHyperlinkAreas(worksheetIndex, options);
    }

    public override IEnumerable<ContainerItem> GetContainers()
    {
        return this.GetContainer().GetItems();
    }

    public override IEnumerable<MetadataItem> GetMetadata()
    {
        // Dates are converted to universal time before formatting. Total editing time is cast to
        // int, which drops any fractional part.
        BuiltInDocumentPropertyCollection d = this.GetWorkbook().BuiltInDocumentProperties;
        return new List<MetadataItem>
                   {
                       new MetadataItem("title", d.Title),
                       new MetadataItem("subject", d.Subject),
                       new MetadataItem("keywords", d.Keywords),
                       new MetadataItem("comments", d.Comments),
                       new MetadataItem("content-status", d.ContentStatus),
                       new MetadataItem("category", d.Category),
                       new MetadataItem("company", d.Company),
                       new MetadataItem("manager", d.Manager),
                       new MetadataItem("author", d.Author),
                       new MetadataItem("last-author", d.LastSavedBy),
                       new MetadataItem("hyperlink-base", d.HyperlinkBase),
                       new MetadataItem("application", d.NameOfApplication),
                       new MetadataItem("application-version", d.Version.ToString()),
                       new MetadataItem("template", d.Template),
                       new MetadataItem("created-time", AreaFilter.ToMetadataValue(ConvertDateTimeValue(d.CreatedTime))),
                       new MetadataItem("last-saved-time", AreaFilter.ToMetadataValue(ConvertDateTimeValue(d.LastSavedTime))),
                       new MetadataItem("last-printed-time", AreaFilter.ToMetadataValue(ConvertDateTimeValue(d.LastPrinted))),
                       new MetadataItem("total-editing-time", AreaFilter.ToMetadataValue((int)d.TotalEditingTime))
                   };
    }

    /// <summary>
    /// Valid indexes run from 0 to the worksheet count minus one; any other value throws.
    /// </summary>
    public override WorksheetInfo GetWorksheetInfo(int worksheetIndex)
    {
        //test index
        if (worksheetIndex < 0 || worksheetIndex >= this.GetPageCount())
        {
            throw new ArgumentOutOfRangeException("worksheetIndex");
        }

        Worksheet s = this.GetWorkbook().Worksheets[worksheetIndex];

        // The range covers only cells that hold data, taken from the library's minimum and maximum
        // data row and column.
        WorksheetRange range = new WorksheetRange(s.Cells.MinDataRow, s.Cells.MaxDataRow, s.Cells.MinDataColumn, s.Cells.MaxDataColumn);
        WorksheetInfo result = new WorksheetInfo(worksheetIndex, s.Name, range);
        return result;
    }

    public override IEnumerable<WorksheetCell> GetWorksheetCells(int worksheetIndex, WorksheetOptions options)
    {
        if (worksheetIndex < 0 || worksheetIndex >= this.GetPageCount())
        {
            throw new ArgumentOutOfRangeException("worksheetIndex");
        }
        return new WorksheetCellEnumerator.WorksheetCellEnumerable(this.GetWorkbook().Worksheets[worksheetIndex], options);
    }

    public override DocumentData GetTemplateData(Template template)
    {
        return TemplateExtractor.Extract(this, template);
    }

    public override IEnumerable<DocumentPageData> GetTemplatePages(Template template)
    {
        return TemplateExtractor.CreatePageEnumerable(this, template);
    }

    /// <summary>
    /// Only the workbook is disposed. The text extractor and container are just released so that
    /// they do not keep references to it.
    /// </summary>
    protected override void DisposeResources(Boolean disposing)
    {
        if (disposing)
        {
            if (this.workbook != null)
            {
                this.workbook.Dispose();
                this.workbook = null;
            }
            this.textExtractor = null;
            this.container = null;
        }
        base.DisposeResources(disposing);
    }

    protected override IChangeSession CreateChangeSession()
    {
        return new WorkbookNodeEnumerator(this.GetWorkbook());
    }

    private static DateTime ConvertDateTimeValue(DateTime value)
    {
        return AreaFilter.ToUniversalTime(value);
    }

    /// <summary>
    /// Opened on first use from the document content, file type and load options. Every
    /// workbook-based member goes through this method.
    /// </summary>
    private Workbook GetWorkbook()
    {
        if (this.workbook == null)
        {
            this.workbook = SpreadsheetLoader.OpenWorkbook(this.GetDocument().GetContent(), this.GetDocument().GetFileType(), this.GetLoadOptions());
        }
        return this.workbook;
    }

    private PageTextExtractor GetTextExtractor()
    {
        if (this.textExtractor == null)
        {
            this.textExtractor = new PageTextExtractor(this.GetDocument().GetContent(), this.GetDocument().GetFileType(), this.GetLoadOptions());
        }
        return this.textExtractor;
    }

    private WorkbookContainer GetContainer()
    {
        if (this.container == null)
        {
            this.container = new WorkbookContainer(this.GetWorkbook(), this.GetContainerOptions());
        }
        return this.container;
    }
}
