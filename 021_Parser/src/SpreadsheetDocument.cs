/*
 * Wraps a spreadsheet workbook opened through Aspose.Cells and answers the document queries for
 * pages, text, tables, images, hyperlinks, metadata, worksheet cells and data extraction. The
 * workbook, a separate page document and an OLE object container are each created on first use and
 * then cached in fields; the container is built on top of the workbook. IsValid decides, for each
 * requested type string, whether an operation applies to the source file type, and GetPages uses
 * it to fall back to the base page list. Table areas come either from a template layout applied to
 * text areas or from the worksheets' list objects, and a negative page index means every sheet.
 * ReleaseResources disposes the workbook and drops the page document.
 */
using Aspose.Cells;
using Aspose.Cells.Properties;
using Aspose.Cells.Rendering;
using Aspose.Cells.Tables;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SpreadsheetDocument : DocumentBase
{
    /// <summary>
    /// Cached workbook that GetWorkbook opens on first access; ReleaseResources disposes it and
    /// sets it to null, so a later GetWorkbook call would open it again.
    /// </summary>
    private Workbook workbook;

    /// <summary>
    /// Cached page document built by GetPageDocument; it supplies the page count and the page text
    /// read when options report visibility.
    /// </summary>
    private PageDocument pageDocument;

    /// <summary>
    /// Cached container created on the first GetContainer call; building it also opens the
    /// workbook.
    /// </summary>
    private OleObjectContainer container;

    /// <inheritdoc/>
    public override int GetId()
    {
        // Worksheet count of the workbook; GetTableAreas takes it as the end of its scan and the
        // worksheet accessors use it as the exclusive upper bound.
        return GetWorkbook().Worksheets.Count;
    }

    /// <inheritdoc/>
    public override int GetEncoding()
    {
        // Page count reported by the page document, which is created here if it has not been built
        // yet.
        return GetPageDocument().PageCount();
    }

    /// <inheritdoc/>
    public override IList<PageInfo> GetPages()
    {
        // If this type check fails for the source file type, the base class page list is returned
        // instead of measuring the sheets.
        if (!IsValid(ResourceStrings.GetString(844098562)))
        {
            return base.GetPages();
        }

        // The bitmap setting only configures the renderer; no image is drawn, only the page sizes
        // are read.
        ImageOrPrintOptions imageOptions = new ImageOrPrintOptions();
        imageOptions.ImageType = Aspose.Cells.Drawing.ImageType.Bmp;
        List<PageInfo> result = new List<PageInfo>();
        // g numbers pages across the whole workbook, so indices keep counting from one sheet to
        // the next: sheets with 2 and 3 pages give indices 0 through 4.
        int g = 0;
        foreach (Worksheet worksheet in GetWorkbook().Worksheets)
        {
            SheetRender render = new SheetRender(worksheet, imageOptions);
            for (int i = 0; i < render.PageCount; i++)
            {
                float[] pageSizeInches = render.GetPageSizeInch(i);
                // The cast truncates the inch sizes to whole numbers, so a size of 8.5 becomes 8.
                result.Add(new PageInfo(g, (int)pageSizeInches[0], (int)pageSizeInches[1]));
                g++;
            }
        }

        return result;
    }

    /// <inheritdoc/>
    public override bool IsValid(string mimeType)
    {
        // File types rejected by the one check that consults this array; the other groups below
        // test the file type directly.
        var invalidForMimeTypes = new[] { FileType.NUMBERS, FileType.CSV, FileType.ODS, FileType.OTS, FileType.XLSB };

        // These four types are accepted for every file type.
        if (mimeType == ResourceStrings.GetString(844097990)
            || mimeType == ResourceStrings.GetString(844098618)
            || mimeType == ResourceStrings.GetString(844098601)
            || mimeType == ResourceStrings.GetString(844072768))
        {
            return true;
        }

        if (mimeType == ResourceStrings.GetString(844098777))
        {
            return Array.IndexOf(invalidForMimeTypes, GetSource().GetFileType()) == -1;
        }

        // This group is accepted for any file type except CSV.
        if (mimeType == ResourceStrings.GetString(844098219)
            || mimeType == ResourceStrings.GetString(844079002)
            || mimeType == ResourceStrings.GetString(844098582)
            || mimeType == ResourceStrings.GetString(844098562)
            || mimeType == ResourceStrings.GetString(844079033)
            || mimeType == ResourceStrings.GetString(844077315)
            || mimeType == ResourceStrings.GetString(844077436)
            || mimeType == ResourceStrings.GetString(844077331)
            || mimeType == ResourceStrings.GetString(844097995))
        {
            return GetSource().GetFileType() != FileType.CSV;
        }

        // These two types exclude both CSV and Numbers sources.
        if (mimeType == ResourceStrings.GetString(844098235)
            || mimeType == ResourceStrings.GetString(844075296))
        {
            return GetSource().GetFileType() != FileType.CSV && GetSource().GetFileType() != FileType.NUMBERS;
        }

        // Any type string not listed above is rejected.
        return false;
    }

    /// <inheritdoc/>
    public override PageRenderer CreateContext(PreviewSettings previewSettings)
    {
        // The renderer gets the cached workbook, so creating a context opens it if needed.
        PageRenderer renderer = new WorkbookImageRenderer(previewSettings, GetWorkbook());
        return renderer;
    }

    /// <inheritdoc/>
    public override TextReader GetPageReader(int? pageIndex, FlagsState options)
    {
        // A specific page of a CSV source yields null; a null index for CSV still falls through to
        // the workbook reader.
        if (pageIndex != null && GetSource().GetFileType() == FileType.CSV)
        {
            return null;
        }

        TextReader result = null;
        if (options != null)
        {
            // Page text comes from the page document only when options exist and report
            // visibility; with no options, no visibility, or a null page from OpenPage, the text
            // is read from the workbook instead.
            if (options.IsVisible())
            {
                result = GetPageDocument().OpenPage(pageIndex);
            }
        }

        if (result == null)
        {
            result = new WorkbookTextReader(GetWorkbook(), pageIndex);
        }

        return result;
    }

    /// <inheritdoc/>
    public override TextReader GetPageTextReader(int? pageIndex, FormattedTextOptions2 options)
    {
        // options is dereferenced without a check, so callers must pass a non-null value.
        return new WorkbookTextEnumerator(GetWorkbook(), pageIndex, CreateFormatter(options.Mode()));
    }

    /// <inheritdoc/>
    public override IEnumerable<PageTableArea> GetTableAreas(int? pageIndex, LayoutCell options)
    {
        if (options != null)
        {
            if (options.GetLayout() != null)
            {
                var areas = new List<PageTableArea>();
                // With an index both bounds are that index; without one the bounds are 0 and the
                // last worksheet index.
                var pageNumbers = new IntRangeEnumerator(pageIndex.HasValue ? pageIndex.Value : 0, pageIndex.HasValue ? pageIndex.Value : GetId() - 1);
                while (pageNumbers.MoveNext())
                {
                    int? currentPageIndex = pageNumbers.Current;
                    var pageAreas = this.GetPageTableAreas(currentPageIndex.Value, options);
                    if (pageAreas != null)
                    {
                        areas.AddRange(pageAreas);
                    }
                }

                return areas;
            }
        }

        // Without a template layout, a missing index becomes -1, which GetTableAreasInRectangle
        // treats as all sheets.
        int pageNumber = pageIndex.HasValue ? pageIndex.Value : -1;
        return this.GetPageTableAreas(pageNumber, options);
    }

    /// <inheritdoc/>
    public override IEnumerable<PageTableArea> GetPageTableAreas(int pageIndex, LayoutCell options)
    {
        List<PageTableArea> areas = new List<PageTableArea>();
        // With no options or no layout, areas are searched in the given bounds; with a layout, a
        // single area is built from the page's text areas.
        var templateLayout = options == null ? null : options.GetLayout();
        if (templateLayout == null)
        {
            // The bounds stay null when no options were given.
            GalnoRas.Parser.Data.Rectangle rectangle = options == null ? null : options.GetBounds();
            IEnumerable<PageTableArea> resultPageAreas = this.GetTableAreasInRectangle(pageIndex, rectangle);
            if (resultPageAreas != null)
            {
                areas.AddRange(resultPageAreas);
            }
        }
        else
        {
            // The text areas are requested without search options, so the template layout is
            // applied to everything on the page and yields exactly one area.
            PageTableArea resultPageArea = TableAreaBuilder.BuildTableArea(this.GetTextAreas(pageIndex, null), templateLayout);
            areas.Add(resultPageArea);
        }

        return areas;
    }

    /// <inheritdoc/>
    public override IEnumerable<PageTableArea> GetTableAreasInRectangle(int pageIndex, GalnoRas.Parser.Data.Rectangle rectangle)
    {
        Workbook workbook = GetWorkbook();

        // A negative index gathers areas from every sheet in workbook order; otherwise the index
        // selects a single worksheet.
        if (pageIndex < 0)
        {
            // Use all sheets
            List<PageTableArea> result = new List<PageTableArea>();
            for (int i = 0; i < workbook.Worksheets.Count; i++)
            {
                Worksheet ws = workbook.Worksheets[i];
                IEnumerable<PageTableArea> pagePartTableAreas = this.ConvertCellsToTableAreas(ws, rectangle);
                result.AddRange(pagePartTableAreas);
            }

            return result;
        }

        Worksheet usedSheet = workbook.Worksheets[pageIndex];
        return this.ConvertCellsToTableAreas(usedSheet, rectangle);
    }

    /// <inheritdoc/>
    public override IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, RegionSearchOptions options)
    {
        // A new extractor is built on each call over the cached workbook; nothing from it is kept
        // between calls.
        PageLayoutExtractor extractor = new PageLayoutExtractor(GetWorkbook());
        return extractor.GetPageTextAreas(pageIndex, options);
    }

    /// <inheritdoc/>
    public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds options)
    {
        PageLayoutExtractor extractor = new PageLayoutExtractor(GetWorkbook());
        return extractor.GetPageImageAreas(pageIndex, options);
    }

    /// <inheritdoc/>
    public override IEnumerable<PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, PlacedBounds options)
    {
        PageLayoutExtractor extractor = new PageLayoutExtractor(GetWorkbook());
        return extractor.GetPageHyperlinkAreas(pageIndex, options);
    }

    /// <inheritdoc/>
    public override IEnumerable<ContainerItem> GetContainerItems()
    {
        // Getting the container may also open the workbook, since the container is built from it.
        return GetContainer().GetItems();
    }

    /// <inheritdoc/>
    public override IEnumerable<MetadataItem> GetMetadata()
    {
        // The eighteen entries keep a fixed order; the three dates are converted to universal time
        // before formatting, and the editing time is cast to int, dropping any fraction.
        BuiltInDocumentPropertyCollection properties = GetWorkbook().BuiltInDocumentProperties;

        return new List<MetadataItem>
        {
            new MetadataItem(ResourceStrings.GetString(844075811), properties.Title),
            new MetadataItem(ResourceStrings.GetString(844075550), properties.Subject),
            new MetadataItem(ResourceStrings.GetString(844075020), properties.Keywords),
            new MetadataItem(ResourceStrings.GetString(844071851), properties.Comments),
            new MetadataItem(ResourceStrings.GetString(844071512), properties.ContentStatus),
            new MetadataItem(ResourceStrings.GetString(844071543), properties.Category),
            new MetadataItem(ResourceStrings.GetString(844071524), properties.Company),
            new MetadataItem(ResourceStrings.GetString(844071530), properties.Manager),
            new MetadataItem(ResourceStrings.GetString(844076027), properties.Author),
            new MetadataItem(ResourceStrings.GetString(844071448), properties.LastSavedBy),
            new MetadataItem(ResourceStrings.GetString(844071434), properties.HyperlinkBase),
            new MetadataItem(ResourceStrings.GetString(844079016), properties.NameOfApplication),
            new MetadataItem(ResourceStrings.GetString(844071457), properties.Version.ToString()),
            new MetadataItem(ResourceStrings.GetString(844072816), properties.Template),
            new MetadataItem(ResourceStrings.GetString(844078682), DocumentUtilities.FormatDateTime(ConvertTimeFormatFromCells(properties.CreatedTime))),
            new MetadataItem(ResourceStrings.GetString(844078711), DocumentUtilities.FormatDateTime(ConvertTimeFormatFromCells(properties.LastSavedTime))),
            new MetadataItem(ResourceStrings.GetString(844071643), DocumentUtilities.FormatDateTime(ConvertTimeFormatFromCells(properties.LastPrinted))),
            new MetadataItem(ResourceStrings.GetString(844071657), DocumentUtilities.FormatInt((int)properties.TotalEditingTime))
        };
    }

    /// <inheritdoc/>
    public override WorksheetInfo GetWorksheetInfo(int worksheetIndex)
    {
        // Valid indices run from 0 to worksheet count minus one; with three sheets, index 3
        // throws.
        if (worksheetIndex < 0 || worksheetIndex >= GetId())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844072801));
        }

        var ws = GetWorkbook().Worksheets[worksheetIndex];
        // The range uses the minimum and maximum data row and column of the sheet's cells
        // collection.
        var range = new WorksheetRange(ws.Cells.MinDataRow, ws.Cells.MaxDataRow, ws.Cells.MinDataColumn, ws.Cells.MaxDataColumn);
        return new WorksheetInfo(worksheetIndex, ws.Name, range);
    }

    /// <inheritdoc/>
    public override IEnumerable<WorksheetCell> GetWorksheetCells(int worksheetIndex, WorksheetOptions options)
    {
        if (worksheetIndex < 0 || worksheetIndex >= GetId())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844072810));
        }

        return new WorksheetCellEnumerator.WorksheetCellEnumerable(this.GetWorkbook().Worksheets[worksheetIndex], options);
    }

    /// <inheritdoc/>
    public override IEnumerable<TemplateItem> GetTemplateItems(RecognitionOptions options)
    {
        // This method and the three extraction methods below pass this document itself to
        // ExtractionService together with the template or options.
        return ExtractionService.CreateTemplateItems(this, options);
    }

    /// <inheritdoc/>
    public override DocumentData ExtractData(Template template, ExtractionOptions options)
    {
        return ExtractionService.ExtractData(this, template, options);
    }

    /// <inheritdoc/>
    public override DocumentData ExtractCollectionData(TemplateCollection templates, ExtractionOptions options)
    {
        return ExtractionService.ExtractData(this, templates, options);
    }

    /// <inheritdoc/>
    public override IEnumerable<DocumentPageData> ExtractPageData(Template template, ExtractionOptions options)
    {
        return ExtractionService.ExtractPages(this, template, options);
    }

    /// <summary>
    /// Only when disposing is managed cleanup done: the workbook is disposed and cleared, the page
    /// document is dropped without disposal, and base cleanup runs last.
    /// </summary>
    protected override void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            if (this.workbook != null)
            {
                this.workbook.Dispose();
                this.workbook = null;
            }

            this.pageDocument = null;
        }

        base.ReleaseResources(disposing);
    }

    /// <inheritdoc/>
    protected override ArchiveEntryBase CreateMetadataReader()
    {
        // The reader is created over the cached workbook, opening it if needed.
        return new WorkbookMetadataReader(GetWorkbook());
    }

    /// <summary>
    /// Sums the widths of all columns before columnIndex: widths 1.0, 0.5, 2.0 and index 2 give
    /// 1.5, and index 0 gives 0. columnIndex must not exceed the array length.
    /// </summary>
    private static double GetColumnOffset(int columnIndex, double[] columnWidths)
    {
        double offset = 0d;
        int index = 0;
        while (index < columnIndex)
        {
            offset += columnWidths[index];
            index++;
        }

        return offset;
    }

    /// <summary>
    /// Sums the heights of all rows before rowIndex: heights 0.2 and 0.3 with index 2 give 0.5, and
    /// index 0 gives 0.
    /// </summary>
    private static double GetRowOffset(int rowIndex, double[] rowHeights)
    {
        double offset = 0d;
        int index = 0;
        while (index < rowIndex)
        {
            offset += rowHeights[index];
            index++;
        }

        return offset;
    }

    /// <summary>
    /// Workbook times pass through DocumentUtilities.ToUniversal so the metadata dates are in
    /// universal time before formatting.
    /// </summary>
    private static DateTime ConvertTimeFormatFromCells(DateTime value)
    {
        return DocumentUtilities.ToUniversal(value);
    }

    private IEnumerable<PageTableArea> ConvertCellsToTableAreas(Worksheet worksheet, GalnoRas.Parser.Data.Rectangle rectangle)
    {
        // Every area from this sheet shares one page keyed by the worksheet index, with a zero
        // size.
        GalnoRas.Parser.Data.Page page = new GalnoRas.Parser.Data.Page(worksheet.Index, new GalnoRas.Parser.Data.Size(0d, 0d));
        Cells cells = worksheet.Cells;
        List<PageTableArea> result = new List<PageTableArea>();
        // Each list object on the sheet yields one table area, so a sheet without list objects
        // yields an empty list.
        foreach (ListObject table in worksheet.ListObjects)
        {
            Range dataRange = table.DataRange;
            double[] rowHeights = new double[dataRange.RowCount];
            for (int row = 0; row < dataRange.RowCount; row++)
            {
                // Indexed relative to the first row of the data range.
                rowHeights[row] = cells.GetRowHeight(dataRange.FirstRow + row, true, CellsUnitType.Inch);
            }

            // Column widths are indexed relative to the first column of the data range, matching
            // the row heights above.
            double[] columnWidths = new double[dataRange.ColumnCount];
            for (int column = 0; column < dataRange.ColumnCount; column++)
            {
                columnWidths[column] = cells.GetColumnWidth(dataRange.FirstColumn + column, true, CellsUnitType.Inch);
            }

            List<PageTableAreaCell> tableCells = new List<PageTableAreaCell>();
            CalculationOptions calculationOptions = new CalculationOptions();
            for (int i = 0; i < dataRange.RowCount; i++)
            {
                for (int j = 0; j < dataRange.ColumnCount; j++)
                {
                    Cell cell = dataRange[i, j];
                    // Each cell is calculated before its text is read so formula cells give
                    // computed values, and the value is read without number formatting.
                    cell.Calculate(calculationOptions);
                    string text = cell.GetStringValue(CellValueFormatStrategy.None);
                    // A cell's position is the data range origin plus the sizes of the columns and
                    // rows before it; with a first column 1.0 wide, the second column starts at
                    // Left + 1.0.
                    double left = dataRange.Left + GetColumnOffset(j, columnWidths);
                    double top = dataRange.Top + GetRowOffset(i, rowHeights);
                    // Width and height are read again for the cell's own column and row, in the
                    // same inch unit as the arrays.
                    double width = cells.GetColumnWidth(cell.Column, true, CellsUnitType.Inch);
                    double height = cells.GetRowHeight(cell.Row, true, CellsUnitType.Inch);
                    GalnoRas.Parser.Data.Rectangle cellRectangle = new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(left, top), new GalnoRas.Parser.Data.Size(width, height));
                    PageTextArea textArea = new PageTextArea(text, page, cellRectangle);
                    // Cells keep their absolute sheet row and column, and each spans one row and
                    // one column.
                    PageTableAreaCell tableCell = new PageTableAreaCell(cell.Row, cell.Column, textArea, 1, 1);
                    tableCells.Add(tableCell);
                }
            }

            // The table bounds use the data range's own position and size, not the sums of the
            // arrays.
            GalnoRas.Parser.Data.Rectangle tableRectangle = new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(dataRange.Left, dataRange.Top), new GalnoRas.Parser.Data.Size(dataRange.Width, dataRange.Height));
            PageTableArea tableArea = new PageTableArea(rowHeights, columnWidths, tableCells, page, tableRectangle);
            result.Add(tableArea);
        }

        return result;
    }

    /// <summary>
    /// The workbook is opened on the first call through CellsFormatProbe from the source stream,
    /// file type and load options; later calls reuse it.
    /// </summary>
    private Workbook GetWorkbook()
    {
        if (this.workbook == null)
        {
            this.workbook = CellsFormatProbe.OpenWorkbook(GetSource().GetStream(), GetSource().GetFileType(), GetLoadOptions());
        }

        return this.workbook;
    }

    private PageDocument GetPageDocument()
    {
        if (this.pageDocument == null)
        {
            // The page document is built from the source's stream, file type and load options, the
            // same inputs the workbook uses.
            this.pageDocument = new PageDocument(GetSource().GetStream(), GetSource().GetFileType(), GetLoadOptions());
        }

        return this.pageDocument;
    }

    private OleObjectContainer GetContainer()
    {
        if (this.container == null)
        {
            // The container receives the workbook and the result of GetRoot.
            this.container = new OleObjectContainer(GetWorkbook(), GetRoot());
        }

        return this.container;
    }
}
