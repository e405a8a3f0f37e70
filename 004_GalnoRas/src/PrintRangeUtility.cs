/*
 * Loads a spreadsheet into an Aspose.Cells Workbook, reshapes it for viewing, and then lists,
 * sizes and exports its pages. Loading runs through GetLoadOptions and CreateLoadOptions, which
 * pick a load format from the detected file format and the document's file type, and
 * HandleCellsException, which turns library errors into viewer exceptions. ViewDocument must run
 * before the page, view-info and save methods, because it copies the view options into the fields
 * they all read and fills _worksheets. Setup edits the shared Workbook in place, so every later
 * step sees the removed sheets, rows and columns, the unhidden rows, columns and sheets, and the
 * cleared comments and print areas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using Aspose.Cells.Drawing;
using Aspose.Cells.Pivot;
using Aspose.Cells.Properties;
using Aspose.Cells.Charts;
using System.IO;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;

internal sealed partial class PrintRangeUtility : DocumentLoader7<Workbook>
{
    private SpreadsheetOptions _spreadsheetOptions;
    private bool _renderComments;
    private bool _renderHiddenPages;
    private string _defaultFontName;
    private bool _htmlMode;
    /// <summary>
    /// Holds one renderer entry per page, in page order. It starts empty, so GetPageCount returns 0
    /// until ViewDocument replaces the list.
    /// </summary>
    private List<SheetImageRenderer2> _worksheets = new List<SheetImageRenderer2>();

    public PrintRangeUtility(ILogger logger)
        : base(logger)
    { }
     
    #region Properties
     
    private SpreadsheetOptions SpreadsheetOptions
    {
        get
        {
            return _spreadsheetOptions;
        }

        set
        {
            _spreadsheetOptions = value;
        }
    }

    private bool RenderComments
    {
        get
        {
            return _renderComments;
        }
 
        set
        {
            _renderComments = value;
        }
    }
 
    private bool RenderHiddenPages
    {
        get
        {
            return _renderHiddenPages;
        }
 
        set
        {
            _renderHiddenPages = value;
        }
    }
 
    private string DefaultFontName
    {
        get
        {
            return _defaultFontName;
        }
 
        set
        {
            _defaultFontName = value;
        }
    }
 
    /// <summary>
    /// Set from viewOptions.GetCustomFlagFour in Customize. Once a document is loaded it collapses
    /// the page count and the view info to a single page.
    /// </summary>
    private bool HtmlMode
    {
        get
        {
            return _htmlMode;
        }
 
        set
        {
            _htmlMode = value;
        }
    }

    /// <summary>
    /// pageNumber is 1-based, so page 1 maps to index 0. A value of 0, or one above the entry
    /// count, makes the list indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public SheetImageRenderer2 GetPage(int pageNumber)
    {
        return _worksheets[pageNumber - 1];
    }

    /// <summary>
    /// Keeps the caller's order and any repeats. For example, [3, 1, 3] gives the entries at
    /// indexes 2, 0 and 2.
    /// </summary>
    private List<SheetImageRenderer2> GetWorksheetsByPageNumber(int[] pageNumbers)
    {
        List<SheetImageRenderer2> result = new List<SheetImageRenderer2>();
        foreach (var pageNumber in pageNumbers)
        {
            result.Add(GetPage(pageNumber));
        }
        return result;
    }
 
    #endregion
 
    #region Options

    /// <summary>
    /// OnePagePerSheet is false, so a large sheet can split over several images. If both the PNG
    /// and the JPEG checks pass, the later JPEG assignment wins.
    /// </summary>
    private ImageOrPrintOptions GetImageOrPrintOptions()
    {
        ImageOrPrintOptions options = new ImageOrPrintOptions
        {
            OnePagePerSheet = false,
            TextCrossType = ToTextCrossType(SpreadsheetOptions.TextOverflowMode)
        };
        if (IsPngRequested())
        {
            options.ImageType = Aspose.Cells.Drawing.ImageType.Png;
        }
        if (IsJpgRequested())
        {
            options.ImageType = Aspose.Cells.Drawing.ImageType.Jpeg;
        }

        if (!string.IsNullOrEmpty(DefaultFontName))
        {
            options.DefaultFont = DefaultFontName;
            // Once a default font name is given, it replaces the workbook's own default font
            // instead of serving only as a fallback.
            options.CheckWorkbookDefaultFont = false;
        }
        return options;
    }
    #endregion

    #region Loading

    /// <summary>
    /// In HTML mode the whole workbook counts as one page. Otherwise there is one page per entry
    /// built by ViewDocument.
    /// </summary>
    protected override int GetPageCount()
    {
        if (IsLoaded() && HtmlMode)
            return 1;
        return _worksheets.Count;
    }

    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken token)
    {
        // The real loading happens in LoadCore, run inside the InLoadingFile wrapper.
        InLoadingFile(() =>
        {
            LoadCore(loadOptions, viewOptions, token);
        });
    }

    private Aspose.Cells.LoadOptions GetLoadOptions(LoadOptions loadOptions, bool isCalculatingMissingPassword, FileFormatInfo info, char csvSeparatorChar)
    {
        // The options are built before the RMS check, so format detection, which may read and
        // rewind the stream, runs even for a file that is then rejected.
        var options = CreateLoadOptions(loadOptions, info, csvSeparatorChar);

        if (info.IsProtectedByRMS)
        {
            throw new GalnoRasViewerException(ErrorMessages.RmsProtected());
        }
        // The password goes to the loader only when the flag is set and the file is detected as
        // encrypted. In every other case Aspose.Cells opens the file with no password.
        if (isCalculatingMissingPassword && info.IsEncrypted)
        {
            options.Password = loadOptions.Password;
        }

        return options;
    }

    /// <summary>
    /// If the workbook has no worksheets, nothing is reloaded. The original stays as it is and the
    /// stream is not rewound.
    /// </summary>
    private void loadWithIccompleteFormatting(LoadOptions loadOptions, bool isCalculatingMissingPassword, FileFormatInfo info)
    {
        // Reloads the document with a semicolon separator and keeps it if the first worksheet gets more cells.
        if (GetDocument().Worksheets.Count > 0)
        {
            int cellCount = GetDocument().Worksheets[0].Cells.Count;
            Workbook other = null;
            // The first load has consumed the stream, so it must be rewound before the second load
            // can read it again from the start.
            StreamHelpers2.RewindIfSeekable(GetDocumentStream());
            var options = GetLoadOptions(loadOptions, isCalculatingMissingPassword, info, ';');
            other = WorkbookFactory2.CreateWorkbookFromStream(GetDocumentStream(), options, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
            // For example, if the first worksheet held 10 cells after the first load and 40 after
            // the semicolon load, the new workbook replaces the old one. If both loads give 10
            // cells, the first load is kept.
            if (other.Worksheets[0].Cells.Count > cellCount)
            {
                // The old workbook is disposed before being replaced, and the unused copy is
                // disposed in the other branch, so exactly one workbook stays alive.
                GetDocument().Dispose();
                SetDocument(other);
            }
            else
            {
                other.Dispose();
            }
        }
    }

    /// <summary>
    /// Every path throws, so this method never returns normally. Error codes that are not matched
    /// below end as a FileCorrupted error.
    /// </summary>
    private static void HandleCellsException(bool isCalculatingMissingPassword, CellsException e)
    {
        if (e.Code == ExceptionType.IncorrectPassword)
        {
            // The same library error becomes IncorrectPasswordException when the flag is set and
            // PasswordRequiredException when it is not.
            if (isCalculatingMissingPassword)
                throw new IncorrectPasswordException();
            throw new PasswordRequiredException();
        }
        else if (e.Code == ExceptionType.Permission)
        {
            throw new GalnoRasViewerException(ErrorMessages.FileEncrypted());
        }
        else if (e.Code == ExceptionType.FileFormat && e.Message.Equals("Unsupport Numbers 3.5 file format since 2014 by Apple Inc.", StringComparison.InvariantCultureIgnoreCase))
        {
            throw new GalnoRasViewerException(ErrorMessages.OldFormatUnsupported());
        }
        else if (e.Code == ExceptionType.FileFormat)
        {
            throw new GalnoRasViewerException(ErrorMessages.FileTypeUnsupported());
        }
        else if (e.Code == ExceptionType.UnsupportedFeature && e.Message.Equals("This Excel file contains (Excel2.1 or earlier file format) records."))
        {
            throw new GalnoRasViewerException(ErrorMessages.Excel21Unsupported());
        }

        throw new GalnoRasViewerException(ErrorMessages.FileCorrupted());
    }

    /// <summary>
    /// Priority order: the detected CSV or GARVIRA type, then detected SpreadsheetML, then the file
    /// type. Only Excel file types with an Unknown detection get the CSV sniff. Auto is returned
    /// when nothing matches.
    /// </summary>
    private LoadFormat GetLoadFormat(FileFormatInfo info)
    {
        switch (info.FileFormatType)
        {
            case FileFormatType.Csv:
                return LoadFormat.Csv;
            case FileFormatType.TabDelimited:
                return LoadFormat.Garvira;
        }

        if (info.LoadFormat == LoadFormat.SpreadsheetML)
        {
            return LoadFormat.SpreadsheetML;
        }

        // Falls back to the file type of the document.
        if (FileType() == GalnoRas.Viewer.FileType.CSV)
        {
            return LoadFormat.Csv;
        }
        else if (FileType() == GalnoRas.Viewer.FileType.GARVIRA)
        {
            return LoadFormat.Garvira;
        }
        else if (FileType() == GalnoRas.Viewer.FileType.XLS || FileType() == GalnoRas.Viewer.FileType.XLSB || FileType() == GalnoRas.Viewer.FileType.XLSX)
        {
            // Only a file that should be an Excel type but was not recognized by Aspose.Cells gets
            // sniffed. If the sniff finds no delimiter pattern, control falls through to the plain
            // file-type mapping below.
            if (info.FileFormatType == FileFormatType.Unknown)
            {
                GetLogger().Warning("Unknown file format type.");
                // Redetection of the file format as csv
                var format = DetectAlternativeCsvFileFormat();
                if (format != LoadFormat.Unknown)
                    return format;
            }

        }
        if (FileType() == GalnoRas.Viewer.FileType.XLSB)
        {
            return LoadFormat.Xlsb;
        }
        else if (FileType() == GalnoRas.Viewer.FileType.XLSX)
        {
            return LoadFormat.Xlsx;
        }
        else if (FileType() == GalnoRas.Viewer.FileType.XLS)
        {
            return LoadFormat.Excel97To2003;
        }
        else if (FileType() == GalnoRas.Viewer.FileType.ODS)
        {
            return LoadFormat.Ods;
        }
        else if (FileType() == GalnoRas.Viewer.FileType.Excel2003XML)
        {
            return LoadFormat.SpreadsheetML;
        }
        return LoadFormat.Auto;
    }

    /// <summary>
    /// Returns Csv or Unknown only. The stream is rewound on both outcomes when it can seek, so the
    /// loader that follows starts at byte 0.
    /// </summary>
    private LoadFormat DetectAlternativeCsvFileFormat()
    {
        // Resetting previous position if Aspose.Cells detects the file as excel.
        if (GetDocumentStream().CanSeek)
        {
            StreamHelpers2.RewindStream(GetDocumentStream());
        }

        //Reading the lines of the file.
        List<string> previewBytes = new List<string>();
        // The reader is not disposed, because disposing a StreamReader also closes the document
        // stream that later loading still needs.
        StreamReader reader = new StreamReader(GetDocumentStream());
        // Limiting to the first five lines.
        for (int line = 0; !reader.EndOfStream && line < 5; line++)
        {
            string lineOfFile = reader.ReadLine();
            if (!string.IsNullOrEmpty(lineOfFile))
                previewBytes.Add(lineOfFile);
        }

        // Checking the best amount of cells for hypotetical .csv delimiter.
        foreach (string lineOfFile in previewBytes)
        {
            // Split returns one piece more than the separator count, so "a,b,c,d" gives 4. A line
            // therefore needs at least three commas or three semicolons to pass the check below.
            int commaCount = lineOfFile.Split(new[] { "," }, StringSplitOptions.None).Length;
            int semicolonCount = lineOfFile.Split(new[] { ";" }, StringSplitOptions.None).Length;
            // A single line that passes is enough, and the file is classed as CSV right away.
            if (commaCount > 3 || semicolonCount > 3)
            {
                GetLogger().Trace("File format type redetected as CSV.");
                // Resetting the setting again.
                if (GetDocumentStream().CanSeek)
                {
                    StreamHelpers2.RewindStream(GetDocumentStream());
                }

                return LoadFormat.Csv;
            }
        }

        // Resetting the setting again.
        if (GetDocumentStream().CanSeek)
        {
            StreamHelpers2.RewindStream(GetDocumentStream());
        }
        return LoadFormat.Unknown;
    }

    /// <summary>
    /// For CSV and GARVIRA, the encoding is detected from the document stream before loading.
    /// </summary>
    private Aspose.Cells.LoadOptions CreateLoadOptions(LoadOptions loadOptions, FileFormatInfo info, char csvSeparatorChar)
    {
        var format = GetLoadFormat(info);

        // CSV and GARVIRA get text load options, and every other format gets plain load options
        // with the same relaxed restriction check.
        if (format == LoadFormat.Csv || format == LoadFormat.Garvira)
        {
            var csvLoadOptions = new Aspose.Cells.TxtLoadOptions(format)
            {
                CheckExcelRestriction = false,
                Encoding = EncodingDetector2.DetectEncoding(GetDocumentStream(), loadOptions, GetLogger())
            };
            // Only CSV takes the separator argument; GARVIRA keeps the tab separator of its load
            // format.
            if (format == LoadFormat.Csv)
                csvLoadOptions.Separator = csvSeparatorChar;
            return csvLoadOptions;
        }
        else
        {
            // Keeps the HTML format detected by Aspose.Cells.
            if (info.LoadFormat == LoadFormat.Html)
                format = LoadFormat.Html;
            // Keeps the MHTML format detected by Aspose.Cells.
            if (info.LoadFormat == LoadFormat.MHtml)
                format = LoadFormat.MHtml;
            return new Aspose.Cells.LoadOptions(format)
            {
                CheckExcelRestriction = false
            };
        }
    }

    #endregion

    #region Viewing

    /// <summary>
    /// The order matters. Options are stored first, empty sheets are removed before Setup reshapes
    /// the rest, and the page entries are built last, from the final workbook.
    /// </summary>
    public override void ViewDocument(BaseViewOptions viewOptions)
    {
        Customize(viewOptions);

        // Empty sheets are removed before Setup runs, so hidden sheets that RenderHiddenWorksheets
        // would show can also be removed here if they are empty.
        FilterWorksheets();

        Setup();

        _worksheets = GetRelevantWorksheets();
    }

    private void Customize(BaseViewOptions viewOptions)
    {
        SpreadsheetOptions = viewOptions.SpreadsheetOptions;
        RenderComments = viewOptions.RenderComments;
        RenderHiddenPages = viewOptions.RenderHiddenPages;
        DefaultFontName = viewOptions.DefaultFontName;
        HtmlMode = viewOptions.GetCustomFlagFour();
    }

    private void FilterWorksheets()
    {
        Worksheet worksheetToDelete;

        // Accept all revisions before deleting empty worksheets.
        GetDocument().AcceptAllRevisions();

        // Remove custom properties.
        GetDocument().CustomDocumentProperties.Clear();

        List<Worksheet> toDelete = new List<Worksheet>();

        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            worksheetToDelete = worksheet;

            if (!IsEmptyWorksheet(worksheetToDelete))
                continue;

            toDelete.Add(worksheetToDelete);
            continue;
        }

        // Removing of empty worksheets isn't stable if we do it in the foreach iteration: some sheets are skipped sometimes.
        // So let's move this step out of the iteration step.
        foreach (Worksheet worksheet in toDelete)
        {
            // Sheets are removed by name, after the scan, so the collection being scanned does not
            // change while it is being enumerated.
            GetDocument().Worksheets.RemoveAt(worksheet.Name);
        }
    }

    /// <summary>
    /// A sheet counts as empty only if it has no rows of cells (MaxRow is -1) and no shapes. A
    /// sheet with only a shape is kept.
    /// </summary>
    private bool IsEmptyWorksheet(Worksheet ws)
    {
        return ws.Cells.MaxRow == -1 && ws.Shapes.Count == 0;
    }

    /// <summary>
    /// Before the view is generated
    /// </summary>
    private void Setup()
    {
        // Hide comments
        if (!RenderComments)
        {
            ClearComments();
        }

        // Render hidden rows
        if (SpreadsheetOptions.RenderHiddenRows)
        {
            UnhideHiddenRows();
        }

        // Render hidden columns
        if (SpreadsheetOptions.RenderHiddenColumns)
        {
            UnhideHiddenColumns();
        }

        // Text overflow mode
        AutofitColumns();

        // Skip empty rows
        if (SpreadsheetOptions.SkipEmptyRows)
        {
            RemoveEmptyRows();
        }

        // Skip empty columns
        if (SpreadsheetOptions.SkipEmptyColumns)
        {
            RemoveEmptyColumns();
        }

        // Render hidden worksheets
        if (RenderHiddenPages)
        {
            RenderHiddenWorksheets();
        }

        // Headers and footers are not rendered.
        ClearHeadersAndFooters(GetDocument());

        // If print areas are not rendered
        if (!SpreadsheetOptions.GetRenderPrintArea() && !SpreadsheetOptions.GetRenderPrintAreaAndPageBreaks())
            ClearPrintAreas(); // Then clear all print areas

        ApplyHeadingsVisibility();
    }

    private void ClearPrintAreas()
    {
        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            worksheet.PageSetup.PrintArea = null;
        }
    }

    private void AutofitColumns()
    {
        // The mode does not change between sheets, so this loop does nothing at all unless the
        // mode is AutoFitColumn.
        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            if (SpreadsheetOptions.TextOverflowMode != TextOverflowMode.AutoFitColumn)
                continue;

            AutofitWorksheetColumns(worksheet);
        }
    }

    private void AutofitWorksheetColumns(Worksheet worksheet)
    {
        AutoFitterOptions af = new AutoFitterOptions();
        // For merged cells only the first line of text counts toward the width, and hidden rows
        // and columns are left out of the fit.
        af.AutoFitMergedCellsType = AutoFitMergedCellsType.FirstLine;
        af.IgnoreHidden = true;
        worksheet.AutoFitColumns(af);
    }

    /// <summary>
    /// Render hidden worksheets
    /// </summary>
    private void RenderHiddenWorksheets()
    {
        // Only sheets that are not visible are changed. Each one is set fully visible, whatever
        // hidden state it had before.
        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            if (worksheet.IsVisible)
                continue;

            worksheet.VisibilityType = VisibilityType.Visible;
        }
    }

    private void RemoveEmptyColumns()
    {
        Worksheet worksheetToRemoveEmptyColumns;

        // UpdateReference keeps formulas and other references pointing at the same data after
        // columns shift left.
        DeleteBlankOptions options = new DeleteBlankOptions
        {
            UpdateReference = true,
            MergedCellsShrinkType = MergedCellsShrinkType.Default
        };

        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            worksheetToRemoveEmptyColumns = worksheet;

            // Pivot table worksheets support
            if (worksheetToRemoveEmptyColumns.PivotTables.Count != 0)
                continue;

            // Remove empty columns from worksheet's cell list
            worksheetToRemoveEmptyColumns.Cells.DeleteBlankColumns(options);
        }
    }

    private void RemoveEmptyRows()
    {
        Worksheet worksheetToRemoveEmptyRows;

        DeleteBlankOptions options = new DeleteBlankOptions
        {
            UpdateReference = true,
            MergedCellsShrinkType = MergedCellsShrinkType.Default
        };

        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            worksheetToRemoveEmptyRows = worksheet;

            // Pivot table worksheets support
            if (worksheetToRemoveEmptyRows.PivotTables.Count != 0)
                continue;

            // Remove empty rows from worksheet's cell list
            worksheetToRemoveEmptyRows.Cells.DeleteBlankRows(options);
        }
    }

    private void ClearComments()
    {
        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            worksheet.ClearComments();
        }
    }

    private void UnhideHiddenRows()
    {
        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            // Rows are read through a non-generic enumerator, so each item is cast to Row. The
            // finally block disposes the enumerator only if it implements IDisposable.
            System.Collections.IEnumerator iter = worksheet.Cells.Rows.GetEnumerator();

            try
            {
                while (iter.MoveNext())
                {
                    Row currentRow = (Row)iter.Current;
                    if (currentRow.IsHidden)
                    {
                        // Each hidden row is unhidden by its own index. Rows that are not hidden
                        // keep their height.
                        worksheet.Cells.UnhideRow(currentRow.Index, -1);
                    }
                }
            }
            finally
            {
                IDisposable disposable = iter as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
    }

    private void UnhideHiddenColumns()
    {
        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            System.Collections.Generic.IEnumerator<Column> iter = worksheet.Cells.Columns.GetEnumerator();

            try
            {
                while (iter.MoveNext())
                {
                    Column currentColumn = iter.Current;
                    if (currentColumn.IsHidden)
                    {
                        // Each hidden column is unhidden by its own index. Columns that are not
                        // hidden keep their width.
                        worksheet.Cells.UnhideColumn(currentColumn.Index, -1);
                    }
                }
            }
            finally
            {
                if (iter != null)
                {
                    iter.Dispose();
                }
            }
        }
    }

    private void ClearHeadersAndFooters(Workbook workbook)
    {
        foreach (Worksheet worksheet in workbook.Worksheets)
        {
            // Runs on every sheet without a condition, so headers and footers never reach any
            // rendered page.
            worksheet.PageSetup.ClearHeaderFooter();
        }
    }

    protected override ViewInfo CreateViewInfo(CancellationToken token)
    {
        // HTML mode reports one fixed page, 1920 by 1080, without checking the size of any sheet.
        if (IsLoaded() && HtmlMode)
        {
            return new ViewInfo(FileType(), new List<Page>()
            {
                new Page(1, true, 1920, 1080)
            });
        }

        // With page-break rendering, each entry's own pixel size is used. Otherwise sizes are
        // computed and may be shared between entries of the same sheet.
        List<Page> pages = SpreadsheetOptions.GetRenderByPageBreaks() ? RenderPageWithWorksheets(_worksheets, token) : RenderPageWithWorksheet(_worksheets, token);
        return new ViewInfo(FileType(), pages);
    }

    private List<Page> RenderPageWithWorksheet(List<SheetImageRenderer2> worksheets, CancellationToken token)
    {
        var result = new List<Page>();

        // Aspose.Cells page indexation starts from 0, we are starting from 1 for public api.
        Pair7<int> plateSize = new Pair7<int>(0, 0);
        for (int i = 0; i < worksheets.Count; i++)
        {
            CancellationHelper.ThrowIfCancellationRequested(token, GetLogger());

            SheetImageRenderer2 worksheet = worksheets[i];
            SheetImageRenderer2 next = null, previous = null;

            if (i + 1 < worksheets.Count)
            {
                next = worksheets[i + 1];
            }
            if (i > 0)
            {
                previous = worksheets[i - 1];
            }

            // A size is computed again only at the first entry of a sheet, at the last entry
            // before a different sheet, or when the next entry's range differs in rows or columns.
            // Otherwise the previous size is reused. For example, three same-sized entries of one
            // sheet compute the size once, at index 0.
            bool isStartingNestedSheet = previous == null || !ReferenceEquals(worksheet.GetSheet(), previous.GetSheet());
            bool isEndingNestedSheet = next != null && !ReferenceEquals(worksheet.GetSheet(), next.GetSheet());
            bool isSizeChanged = next != null && next.GetRange() != null && (worksheet.GetRange().ColumnCount != next.GetRange().ColumnCount || !(worksheet.GetRange().RowCount == next.GetRange().RowCount));
            if (isStartingNestedSheet || isEndingNestedSheet || isSizeChanged)
            {
                plateSize = worksheet.GetPageDimensions(SpreadsheetOptions, DefaultFontName);
            }

            Page page;
            // A default size, 0 by 0, means no size was found, so the page is built without
            // dimensions.
            if (plateSize.IsDefault())
            {
                // Page numbers come from the sheet index plus one, so several entries of one sheet
                // share the same number.
                page = new Page(worksheet.GetSheetIndex() + 1, worksheet.GetSheet().Name, worksheet.GetSheet().IsVisible);
            }
            else
            {
                page = new Page(worksheet.GetSheetIndex() + 1, worksheet.GetSheet().Name, worksheet.GetSheet().IsVisible, plateSize.First(), plateSize.Second());
            }
            result.Add(page);
        }
        return result;
    }

    private List<Page> RenderPageWithWorksheets(List<SheetImageRenderer2> worksheets, CancellationToken token)
    {
        var results = new List<Page>();

        foreach (var worksheet in worksheets)
        {
            CancellationHelper.ThrowIfCancellationRequested(token, GetLogger());

            // Each entry asks for its own size, with no sharing between entries as in
            // RenderPageWithWorksheet.
            Pair7<int> plateSize = worksheet.GetPageSizePixels();
            if (!plateSize.IsDefault())
            {
                var page = new Page(worksheet.GetSheetIndex() + 1, worksheet.GetSheet().Name, worksheet.GetSheet().IsVisible, plateSize.First(), plateSize.Second());
                results.Add(page);
            }
            else
            {
                var page = new Page(worksheet.GetSheetIndex() + 1, worksheet.GetSheet().Name, worksheet.GetSheet().IsVisible);
                results.Add(page);
            }
        }
        return results;
    }

    public void SavePdf(Stream stream, int[] pageNumbers, PdfSaveOptions saveOptions)
    {
        // The headings, gridlines and comments flags are applied again before export, so the
        // output follows the current options.
        ApplyHeadingsVisibility();

        // This lookup runs before the exporter is chosen, so a page number out of range throws
        // even when the chosen exporter does not use this list.
        var worksheets = GetWorksheetsByPageNumber(pageNumbers);

        IPdfExporter handler;
        // Ascending and non-ascending requests use different exporters only in one-page-per-sheet
        // mode. Otherwise both use WorksheetPdfExporter with the list of entries.
        if (ArrayHelpers.IsSortedAscending(pageNumbers))
        {
            if (SpreadsheetOptions.GetOnePagePerSheet())
            {
                int[] countOfWorksheets = ArrayHelpers.DecrementEach(pageNumbers);
                handler = new WorkbookPdfSaver(GetDocument(), countOfWorksheets);
            }
            else
            {
                handler = new WorksheetPdfExporter(GetDocument(), worksheets);
            }
        }
        else
        {
            if (SpreadsheetOptions.GetOnePagePerSheet())
            {
                int[] countOfWorksheets = ArrayHelpers.DecrementEach(pageNumbers);
                handler = new WorksheetPdfExporter2(GetDocument(), countOfWorksheets);
            }
            else
            {
                handler = new WorksheetPdfExporter(GetDocument(), worksheets);
            }
        }

        handler.Export(stream, saveOptions);
    }

    public void SaveHtml(Stream stream, HtmlSaveOptions saveOptions)
    {
        ApplyHeadingsVisibility();

        // The whole workbook is saved, and any page selection is left to the given save options.
        GetDocument().Save(stream, saveOptions);
    }

    public static TextCrossType ToTextCrossType(TextOverflowMode textOverflowMode)
    {
        switch (textOverflowMode)
        {
            case TextOverflowMode.Overlay:
            // AutoFitColumn shares the Overlay mapping. Columns are already widened in Setup, and
            // text that is still too wide may spill into the next cells.
            case TextOverflowMode.AutoFitColumn:
                return TextCrossType.CrossOverride;
            case TextOverflowMode.HideText:
                return TextCrossType.StrictInCell;

            default:
                return TextCrossType.Default;
        }
    }
    /// <summary>
    /// Unlike ToTextCrossType, AutoFitColumn is not mapped here, so it falls to
    /// HtmlCrossType.Default.
    /// </summary>
    public static HtmlCrossType ToHtmlCrossType(TextOverflowMode textOverflowMode)
    {
        switch (textOverflowMode)
        {
            case TextOverflowMode.Overlay:
                {
                    return HtmlCrossType.Cross;
                }

            case TextOverflowMode.HideText:
                {
                    return HtmlCrossType.FitToCell;
                }
        }

        return HtmlCrossType.Default;
    }

    private void ApplyHeadingsVisibility()
    {
        foreach (Worksheet worksheet in GetDocument().Worksheets)
        {
            worksheet.PageSetup.PrintGridlines = SpreadsheetOptions.RenderGridLines;
            worksheet.PageSetup.PrintHeadings = SpreadsheetOptions.RenderHeadings;
            // Comments print in place only when they are rendered. Otherwise they are left out of
            // printing too, so the result matches ClearComments.
            worksheet.PageSetup.PrintComments = RenderComments ? PrintCommentsType.PrintInPlace : PrintCommentsType.PrintNoComments;
        }
    }

    /// <summary>
    /// A range is treated as not blank as soon as all six page margins are positive. Only when one
    /// of them is zero or less are the row heights checked.
    /// </summary>
    public static bool IsBlankPrintRange(Worksheet worksheet, Aspose.Cells.Range range)
    {
        PageSetup pageSetup = worksheet.PageSetup;

        // First, check the margins: if all of them are set, the range is not blank
        bool isHorizontalAndVerticalMarginEmpty = pageSetup.TopMargin > 0 && pageSetup.RightMargin > 0 && pageSetup.BottomMargin > 0 && pageSetup.LeftMargin > 0 && pageSetup.HeaderMargin > 0 && pageSetup.FooterMargin > 0;
        if (isHorizontalAndVerticalMarginEmpty)
        {
            return false;
        }

        // Scans rows FirstRow through FirstRow + RowCount - 1. For example, FirstRow 2 and
        // RowCount 3 check rows 2, 3 and 4, and the first row with positive height returns false.
        for (int i = range.FirstRow, j = range.FirstRow + range.RowCount; i < j; i++)
        {
            // If any of cells has non-zero height = range is not empty
            if (worksheet.Cells.Rows[i].Height > 0)
            {
                return false;
            }
        }

        return true;
    }

    public static bool HasContent(Worksheet worksheet)
    {
        // A null display range always means no content. Otherwise a first cell, a range wider and
        // taller than one cell, a chart or a picture is enough. For example, a 1-by-5 range with
        // no cells, charts or pictures gives false.
        return worksheet.Cells.MaxDisplayRange != null && (worksheet.Cells.FirstCell != null || (worksheet.Cells.MaxDisplayRange.ColumnCount > 1 && worksheet.Cells.MaxDisplayRange.RowCount > 1) || worksheet.Charts.Count > 0 || worksheet.Pictures.Count > 0);
    }
    #endregion
}
