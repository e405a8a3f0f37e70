/*
 * Prepares a loaded workbook for viewing and exports it. Loading settles the parse format from
 * detected file info and the declared file type, sniffs CSV content, and maps library load errors
 * to viewer exceptions. Load then sanitizes hyperlinks for HTML output and copies view options
 * into fields. It edits the workbook (empty sheets, comments, hidden rows and columns, blank
 * cells, print areas, page setup) and finally assigns the job list that page counting, page
 * description and PDF export index by 1-based page number. SavePdf and SaveHtml reapply page setup
 * before writing, so Load must run before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Pivot;
using Aspose.Cells.Rendering;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed partial class SpreadsheetRenderer : DocumentViewerBase<Workbook>
{
	public SpreadsheetRenderer(ILogger logger)
		:base(logger)
	{
	}

	/// <summary>
	/// Copied from the view options by Load; every option-dependent method below reads these
	/// fields, so none of them gives meaningful results before Load runs.
	/// </summary>
	private SpreadsheetOptions spreadsheetOptions;
	private bool renderComments;
	private bool renderHiddenPages;
	private string defaultFontName;
	private bool renderSinglePage;

	/// <summary>
	/// Render jobs addressed by 1-based page number; the list starts empty and is replaced at the
	/// end of Load, so GetSheet throws until then.
	/// </summary>
	private List<SheetRenderJob> wrappers = new List<SheetRenderJob>();

	private SpreadsheetOptions GetSpreadsheetOptions()
	{
		return this.spreadsheetOptions;
	}

	private void SetSpreadsheetOptions(SpreadsheetOptions value)
	{
		this.spreadsheetOptions = value;
	}

	private bool GetRenderComments()
	{
		return this.renderComments;
	}

	private void SetRenderComments(bool value)
	{
		this.renderComments = value;
	}

	private bool GetRenderHiddenPages()
	{
		return this.renderHiddenPages;
	}

	private void SetRenderHiddenPages(bool value)
	{
		this.renderHiddenPages = value;
	}

	private string GetDefaultFontName()
	{
		return this.defaultFontName;
	}

	private void SetDefaultFontName(string value)
	{
		this.defaultFontName = value;
	}

	private bool GetRenderSinglePage()
	{
		return this.renderSinglePage;
	}

	private void SetRenderSinglePage(bool value)
	{
		this.renderSinglePage = value;
	}

	/// <summary>
	/// Page numbers are 1-based: page 1 maps to index 0, and 0 or a number above the job count
	/// makes the List indexer throw ArgumentOutOfRangeException.
	/// </summary>
	public SheetRenderJob GetSheet(int worksheetIndex)
	{
		return this.wrappers[worksheetIndex - 1];
	}

	/// <summary>
	/// Keeps the caller's order and duplicates, so pages {3, 1, 3} give three jobs in that order;
	/// one invalid number fails the whole call.
	/// </summary>
	private List<SheetRenderJob> GetSheets(int[] pages)
	{
		List<SheetRenderJob> wrappers = new List<SheetRenderJob>();
		foreach (int page in pages)
		{
			wrappers.Add(this.GetSheet(page));
		}

		return wrappers;
	}

	/// <summary>
	/// Builds rendering options from the current output type and spreadsheet options. If both
	/// output checks were true, the JPEG assignment runs last and wins; a non-empty default font
	/// also turns off the workbook-default-font check so the given font is used instead.
	/// </summary>
	private ImageOrPrintOptions CreateImageOrPrintOptions()
	{
		ImageOrPrintOptions imageOrPrintOptions = new ImageOrPrintOptions();
		imageOrPrintOptions.OnePagePerSheet = false;
		imageOrPrintOptions.TextCrossType = ToTextCrossType(this.GetSpreadsheetOptions().TextOverflowMode);
		if (this.IsPngOutput())
		{
			imageOrPrintOptions.ImageType = ImageType.Png;
		}

		if (this.IsJpgOutput())
		{
			imageOrPrintOptions.ImageType = ImageType.Jpeg;
		}

		if (!string.IsNullOrEmpty(this.GetDefaultFontName()))
		{
			imageOrPrintOptions.DefaultFont = this.GetDefaultFontName();
			imageOrPrintOptions.CheckWorkbookDefaultFont = false;
		}

		return imageOrPrintOptions;
	}

	/// <summary>
	/// Single-page HTML collapses every sheet job into one page; all other outputs, and HTML
	/// without that flag, count one page per job.
	/// </summary>
	protected override int CountPages()
	{
		if (this.IsHtmlOutput())
		{
			if (!this.GetRenderSinglePage())
			{
				return this.wrappers.Count;
			}
			else
			{
				return 1;
			}
		}

		return this.wrappers.Count;
	}

	private static void SanitizeHyperlinks(Workbook workbook)
	{
		// Walks every hyperlink of every sheet; links with a null address are left untouched.
		foreach (Worksheet ws in workbook.Worksheets)
		{
			foreach (Hyperlink link in ws.Hyperlinks)
			{
				if (link.Address == null)
				{
					continue;
				}

				// Whitespace and control characters are stripped before the prefix test, so "
				// Java\tScript:x" reduces to "JavaScript:x" and matches case-insensitively; only
				// the comparison uses the stripped copy, and a matching address is replaced by an
				// empty string.
				string scheme = new string(link.Address.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());
				if (scheme.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
				{
					link.Address = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// Builds the base options first, so format detection and, for text formats, encoding detection
	/// run before the RMS check. An RMS-protected file always throws; the password is copied only
	/// when the protectedByRms argument is true and the file is encrypted, otherwise it is never
	/// set here.
	/// </summary>
	private Aspose.Cells.LoadOptions CreateLoadOptions(GalnoRas.Viewer.Options.LoadOptions loadOptions, bool protectedByRms, FileFormatInfo info, char separator)
	{
		Aspose.Cells.LoadOptions loadOptions2 = this.CreateLoadOptions(loadOptions, info, separator);
		if (info.IsProtectedByRMS)
		{
			throw new GalnoRasViewerException(ErrorMessages.GetMessage());
		}

		if (protectedByRms && info.IsEncrypted)
		{
			loadOptions2.Password = loadOptions.Password;
		}

		return loadOptions2;
	}

	/// <summary>
	/// Retries a parse with ';' as separator and keeps whichever workbook has more cells in its
	/// first sheet. Example: if the current first sheet has 12 cells and the semicolon parse yields
	/// 48, the current workbook is disposed and replaced; on a tie or fewer the current one stays.
	/// Does nothing when the workbook has no sheets.
	/// </summary>
	private void ReloadWithSemicolonSeparator(GalnoRas.Viewer.Options.LoadOptions loadOptions, bool protectedByRms, FileFormatInfo info)
	{
		if (this.Payload().Worksheets.Count > 0)
		{
			int cellCount = this.Payload().Worksheets[0].Cells.Count;
			Workbook workbook = null;
			StreamExtensions.RewindIfSeekable(this.SourceStream());
			Aspose.Cells.LoadOptions semicolonLoadOptions = this.CreateLoadOptions(loadOptions, protectedByRms, info, ';');
			// Loads from the rewound source stream; any load failure here propagates to the caller
			// unchanged.
			workbook = WorkbookLoader.LoadWorkbook(this.SourceStream(), semicolonLoadOptions, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
			if (workbook.Worksheets[0].Cells.Count > cellCount)
			{
				// Disposed before the swap so the replaced workbook releases its resources.
				this.Payload().Dispose();
				this.Payload(workbook);
			}
		}
	}

	/// <summary>
	/// Always throws, translating a library load error into a viewer exception. The checks run in
	/// order, so the CSV-specific File case must stay before the general File case or it would
	/// never be reached; the CSV message match ignores case, the no-worksheets match is exact. The
	/// protectedByRms flag only decides between the incorrect-password and password-required
	/// exceptions.
	/// </summary>
	private static void ThrowLoadError(bool protectedByRms, CellsException e)
	{
		if (e.Code == ExceptionType.IncorrectPassword)
		{
			if (protectedByRms)
			{
				throw new GalnoRas.Viewer.Exceptions.IncorrectPasswordException();
			}

			throw new GalnoRas.Viewer.Exceptions.PasswordRequiredException();
		}

		if (e.Code == ExceptionType.Permission)
		{
			throw new GalnoRasViewerException(ErrorMessages.GetNote());
		}

		if (e.Code == ExceptionType.File && e.Message.Equals("Invalid csv file.", StringComparison.InvariantCultureIgnoreCase))
		{
			throw new GalnoRasViewerException(ErrorMessages.GetPrompt());
		}

		if (e.Code == ExceptionType.File)
		{
			throw new GalnoRasViewerException(ErrorMessages.GetWarning());
		}

		if (e.Code == ExceptionType.UnsupportedFeature && e.Message.Equals("File does not contain any workSheets."))
		{
			throw new GalnoRasViewerException(ErrorMessages.GetPrefix());
		}

		throw new GalnoRasViewerException("Error while loading spreadsheet file. See logs for details.");
	}

	/// <summary>
	/// Picks the parse format by priority: formats detected from content (CSV, Garvira,
	/// SpreadsheetML) win over the declared file type; then the declared type is mapped; anything
	/// unmatched falls back to Auto.
	/// </summary>
	private LoadFormat GetLoadFormat(FileFormatInfo formatInfo)
	{
		if (formatInfo.FileFormatType == FileFormatType.Csv)
		{
			return LoadFormat.Csv;
		}

		if (formatInfo.FileFormatType == FileFormatType.Garvira)
		{
			return LoadFormat.Garvira;
		}

		if (formatInfo.LoadFormat == LoadFormat.SpreadsheetML)
		{
			return LoadFormat.SpreadsheetML;
		}

		if (this.GetFileType() == GalnoRas.Viewer.FileType.CSV)
		{
			return LoadFormat.Csv;
		}

		if (this.GetFileType() == GalnoRas.Viewer.FileType.GARVIRA)
		{
			return LoadFormat.Garvira;
		}

		// A file declared as XLS, XLSB or XLSX whose content was not recognized is sniffed as CSV;
		// if sniffing finds nothing, the declared type decides below.
		if (this.GetFileType() == GalnoRas.Viewer.FileType.XLS || this.GetFileType() == GalnoRas.Viewer.FileType.XLSB || this.GetFileType() == GalnoRas.Viewer.FileType.XLSX)
		{
			if (formatInfo.FileFormatType == FileFormatType.Unknown)
			{
				this.Logger().Warning("Spreadsheet info. DetectDelimiter deprecated.");
				LoadFormat detectedFormat = this.DetectCsvFormat();
				if (detectedFormat != LoadFormat.Unknown)
				{
					return detectedFormat;
				}
			}
		}

		if (this.GetFileType() == GalnoRas.Viewer.FileType.XLSB)
		{
			return LoadFormat.Xlsb;
		}

		if (this.GetFileType() == GalnoRas.Viewer.FileType.XLSX)
		{
			return LoadFormat.Xlsx;
		}

		if (this.GetFileType() == GalnoRas.Viewer.FileType.XLS)
		{
			return LoadFormat.Excel97To2003;
		}

		if (this.GetFileType() == GalnoRas.Viewer.FileType.ODS)
		{
			return LoadFormat.Ods;
		}

		if (this.GetFileType() == GalnoRas.Viewer.FileType.Excel2003XML)
		{
			return LoadFormat.SpreadsheetML;
		}

		return LoadFormat.Auto;
	}

	/// <summary>
	/// Samples up to five read attempts from the start of the stream; empty lines use up attempts
	/// but are not kept, so five blank lines leave nothing to test.
	/// </summary>
	private LoadFormat DetectCsvFormat()
	{
		if (this.SourceStream().CanSeek)
		{
			StreamExtensions.Rewind(this.SourceStream());
		}

		List<string> lines = new List<string>();

		System.IO.StreamReader reader = new System.IO.StreamReader(this.SourceStream());
		for (int i = 0; !reader.EndOfStream && i < 5; i++)
		{
			string line = reader.ReadLine();
			if (!string.IsNullOrEmpty(line))
			{
				lines.Add(line);
			}
		}

		foreach (string line in lines)
		{
			// Split yields separator count plus one, so "> 3" needs at least three separators:
			// "a,b,c,d" gives 4 and is CSV, "a;b;c" gives 3 and is not. One qualifying line is
			// enough.
			int commaCount = line.Split(new string[] { "," }, StringSplitOptions.None).Length;
			int semicolonCount = line.Split(new string[] { ";" }, StringSplitOptions.None).Length;
			if (commaCount > 3 || semicolonCount > 3)
			{
				this.Logger().Trace("Detected Csv loading format");
				// The reader buffers ahead, so the stream is rewound on both exits to leave it at
				// the start for the actual load; a non-seekable stream stays wherever the reader
				// left it.
				if (this.SourceStream().CanSeek)
				{
					StreamExtensions.Rewind(this.SourceStream());
				}
				return LoadFormat.Csv;
			}
		}

		if (this.SourceStream().CanSeek)
		{
			StreamExtensions.Rewind(this.SourceStream());
		}

		return LoadFormat.Unknown;
	}

	/// <summary>
	/// Text formats get TxtLoadOptions with a detected encoding, and the separator is applied only
	/// for CSV, so Garvira ignores it. For other formats, content detected as HTML or MHTML
	/// overrides whatever GetLoadFormat chose.
	/// </summary>
	private Aspose.Cells.LoadOptions CreateLoadOptions(GalnoRas.Viewer.Options.LoadOptions loadOptions, FileFormatInfo formatInfo, char separator)
	{
		LoadFormat fmt = this.GetLoadFormat(formatInfo);

		if (fmt == LoadFormat.Csv || fmt == LoadFormat.Garvira)
		{
			TxtLoadOptions txtLoadOptions = new TxtLoadOptions(fmt);
			txtLoadOptions.CheckExcelRestriction = false;
			txtLoadOptions.Encoding = EncodingDetector.DetectEncoding(this.SourceStream(), loadOptions, this.Logger());
			if (fmt == LoadFormat.Csv)
			{
				txtLoadOptions.Separator = separator;
			}

			return txtLoadOptions;
		}

		if (formatInfo.LoadFormat == LoadFormat.Html)
		{
			fmt = LoadFormat.Html;
		}
		if (formatInfo.LoadFormat == LoadFormat.MHtml)
		{
			fmt = LoadFormat.MHtml;
		}

		return new Aspose.Cells.LoadOptions(fmt) { CheckExcelRestriction = false };
	}

	/// <summary>
	/// Sequence matters: options are stored before the workbook edits that read them, empty sheets
	/// are removed before the sheet-wide edits, and the job list is assigned last, after every
	/// change to the workbook.
	/// </summary>
	public override void Load(BaseViewOptions viewOptions)
	{
		HtmlViewOptions htmlViewOptions = viewOptions as HtmlViewOptions;
		// Hyperlink sanitizing runs only for HTML output with RemoveJavaScript set; other outputs
		// keep link addresses as loaded.
		if (htmlViewOptions != null && htmlViewOptions.RemoveJavaScript)
		{
			SanitizeHyperlinks(this.Payload());
		}

		this.ApplyViewOptions(viewOptions);
		this.RemoveEmptySheets();
		this.ApplySpreadsheetOptions();
		this.wrappers = this.mup();
	}

	private void ApplyViewOptions(BaseViewOptions viewOptions)
	{
		this.SetSpreadsheetOptions(viewOptions.SpreadsheetOptions);
		this.SetRenderComments(viewOptions.RenderComments);
		this.SetRenderHiddenPages(viewOptions.RenderHiddenPages);
		this.SetDefaultFontName(viewOptions.DefaultFontName);
		this.SetRenderSinglePage(viewOptions.ktb());
	}

	private void RemoveEmptySheets()
	{
		// Tracked revisions are accepted and custom document properties cleared before empty
		// sheets are dropped.
		this.Payload().AcceptAllRevisions();
		this.Payload().CustomDocumentProperties.Clear();

		// Empty sheets are collected first and removed afterwards, because removing during the
		// foreach would change the collection being enumerated.
		List<Worksheet> emptyWorksheets = new List<Worksheet>();
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			if (this.IsEmpty(worksheet))
			{
				emptyWorksheets.Add(worksheet);
			}
		}

		foreach (Worksheet worksheet in emptyWorksheets)
		{
			// Removes by name; sheet names are unique within a workbook, so each call hits the
			// collected sheet.
			this.Payload().Worksheets.RemoveAt(worksheet.Name);
		}
	}

	/// <summary>
	/// A sheet counts as empty only with no populated rows (MaxRow is -1) and no shapes, so a sheet
	/// holding only a chart or picture is kept.
	/// </summary>
	private bool IsEmpty(Worksheet worksheet)
	{
		return worksheet.Cells.MaxRow == -1 && worksheet.Shapes.Count == 0;
	}

	/// <summary>
	/// Order matters: hidden rows and columns are unhidden before auto-fit, which ignores hidden
	/// cells, so they get fitted too; blank rows and columns are deleted after fitting; page setup
	/// is applied last over the final sheets.
	/// </summary>
	private void ApplySpreadsheetOptions()
	{
		if (!this.GetRenderComments())
		{
			this.ClearComments();
		}

		if (this.GetSpreadsheetOptions().RenderHiddenRows)
		{
			this.UnhideRows();
		}

		if (this.GetSpreadsheetOptions().RenderHiddenColumns)
		{
			this.UnhideColumns();
		}

		this.AutoFitColumns();

		if (this.GetSpreadsheetOptions().SkipEmptyRows)
		{
			this.DeleteBlankRows();
		}

		if (this.GetSpreadsheetOptions().SkipEmptyColumns)
		{
			this.DeleteBlankColumns();
		}

		if (this.GetRenderHiddenPages())
		{
			this.ShowHiddenSheets();
		}

		this.ClearHeadersAndFooters(this.Payload());

		// Print areas are kept only when print-area rendering, alone or with page breaks, is
		// requested; otherwise every sheet's print area is cleared.
		if (!this.GetSpreadsheetOptions().IsRenderPrintArea() && !this.GetSpreadsheetOptions().IsRenderPrintAreaAndPageBreaks())
		{
			this.ClearPrintAreas();
		}

		this.ApplyPageSetup();
	}

	private void ClearPrintAreas()
	{
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			worksheet.PageSetup.PrintArea = null;
		}
	}

	/// <summary>
	/// Runs only in AutoFitColumn overflow mode; merged cells are fitted by their first line and
	/// hidden rows and columns are skipped.
	/// </summary>
	private void AutoFitColumns()
	{
		if (this.GetSpreadsheetOptions().TextOverflowMode != TextOverflowMode.AutoFitColumn)
		{
			return;
		}

		AutoFitterOptions options = new AutoFitterOptions { AutoFitMergedCellsType = AutoFitMergedCellsType.FirstLine, IgnoreHidden = true };
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			worksheet.AutoFitColumns(options);
		}
	}

	private void ShowHiddenSheets()
	{
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			if (!worksheet.IsVisible)
			{
				worksheet.VisibilityType = VisibilityType.Visible;
			}
		}
	}

	/// <summary>
	/// Sheets with pivot tables are skipped. UpdateReference shifts references to moved cells, and
	/// merged areas are not shrunk.
	/// </summary>
	private void DeleteBlankColumns()
	{
		DeleteBlankOptions options = new DeleteBlankOptions { UpdateReference = true, MergedCellsShrinkType = MergedCellsShrinkType.NoShrink };
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			if (worksheet.PivotTables.Count == 0)
			{
				worksheet.Cells.DeleteBlankColumns(options);
			}
		}
	}

	/// <summary>
	/// Same rules as DeleteBlankColumns, applied to rows.
	/// </summary>
	private void DeleteBlankRows()
	{
		DeleteBlankOptions options = new DeleteBlankOptions { UpdateReference = true, MergedCellsShrinkType = MergedCellsShrinkType.NoShrink };
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			if (worksheet.PivotTables.Count == 0)
			{
				worksheet.Cells.DeleteBlankRows(options);
			}
		}
	}

	private void ClearComments()
	{
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			worksheet.ClearComments();
		}
	}

	private void UnhideRows()
	{
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			// Only rows present in the Rows collection are visited, and each hidden one is
			// unhidden.
			foreach (Row row in worksheet.Cells.Rows)
			{
				if (row.IsHidden)
				{
					worksheet.Cells.UnhideRow(row.Index, -1);
				}
			}
		}
	}

	private void UnhideColumns()
	{
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			foreach (Column column in worksheet.Cells.Columns)
			{
				if (column.IsHidden)
				{
					worksheet.Cells.UnhideColumn(column.Index, -1);
				}
			}
		}
	}

	private void ClearHeadersAndFooters(Workbook workbook)
	{
		// Header and footer content is cleared from every sheet regardless of options.
		foreach (Worksheet worksheet in workbook.Worksheets)
		{
			worksheet.PageSetup.ClearHeaderFooter();
		}
	}

	/// <summary>
	/// Single-page HTML returns one visible page numbered 1 with fixed 1920 by 1080 dimensions,
	/// without measuring any sheet; otherwise one page per job is built, measured either per
	/// page-break area or per print range.
	/// </summary>
	protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
	{
		List<Page> pages;

		if (this.IsHtmlOutput() && this.GetRenderSinglePage())
		{
			pages = new List<Page>();
			pages.Add(new Page(1, true, 1920, 1080));
			return new ViewInfo(this.GetFileType(), pages);
		}

		pages = this.GetSpreadsheetOptions().IsRenderByPageBreaks() ? this.CreatePagesByPageBreaks(this.wrappers, cancellationToken) : this.CreatePages(this.wrappers, cancellationToken);

		return new ViewInfo(this.GetFileType(), pages);
	}

	/// <summary>
	/// Measurement is cached across consecutive jobs: a job is measured when it starts a new sheet,
	/// when the next job belongs to another sheet, or when the next job's print range differs in
	/// row or column count; otherwise the previous size is reused. Example with equal-size jobs A1,
	/// A2, A3, B1: A1 is measured, A2 reuses it, A3 is measured because B follows, B1 because its
	/// sheet changed.
	/// </summary>
	private List<Page> CreatePages(List<SheetRenderJob> wrappers, CancellationToken cancellationToken)
	{
		List<Page> pages = new List<Page>();
		Pair<int> pageSize = new Pair<int>(0, 0);
		for (int i = 0; i < wrappers.Count; i++)
		{
			CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger());
			SheetRenderJob wrapper = wrappers[i];

			SheetRenderJob prev = null;
			SheetRenderJob next = null;

			if (i + 1 < wrappers.Count)
			{
				next = wrappers[i + 1];
			}

			if (i > 0)
			{
				prev = wrappers[i - 1];
			}

			bool areaChanged1 = prev == null || wrapper.GetSheet() != prev.GetSheet();
			bool areaChanged2 = next != null && wrapper.GetSheet() != next.GetSheet();
			bool areaChanged3 = next != null && next.PrintRange() != null && (wrapper.PrintRange().ColumnCount != next.PrintRange().ColumnCount || wrapper.PrintRange().RowCount != next.PrintRange().RowCount);

			if (areaChanged1 || areaChanged2 || areaChanged3)
			{
				pageSize = wrapper.MeasurePage(this.GetSpreadsheetOptions(), this.GetDefaultFontName());
			}

			// A default size yields a page without dimensions. The first Page argument is
			// SheetIndex plus one, so jobs of the same sheet get the same value.
			Page page = pageSize.IsDefault() ? new Page(wrapper.SheetIndex() + 1, wrapper.GetSheet().Name, wrapper.GetSheet().IsVisible) : new Page(wrapper.SheetIndex() + 1, wrapper.GetSheet().Name, wrapper.GetSheet().IsVisible, pageSize.First(), pageSize.Second());
			pages.Add(page);
		}

		return pages;
	}

	/// <summary>
	/// Every job is measured on its own with MeasureSheet; no size is reused between jobs.
	/// </summary>
	private List<Page> CreatePagesByPageBreaks(List<SheetRenderJob> wrappers, CancellationToken cancellationToken)
	{
		List<Page> pages = new List<Page>();
		foreach (SheetRenderJob wrapper in wrappers)
		{
			CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger());

			Pair<int> pageSize = wrapper.MeasureSheet();
			Page page = pageSize.IsDefault() ? new Page(wrapper.SheetIndex() + 1, wrapper.GetSheet().Name, wrapper.GetSheet().IsVisible) : new Page(wrapper.SheetIndex() + 1, wrapper.GetSheet().Name, wrapper.GetSheet().IsVisible, pageSize.First(), pageSize.Second());

			pages.Add(page);
		}

		return pages;
	}

	/// <summary>
	/// Resolves every requested page to a job up front, so an out-of-range number throws before any
	/// export. One-page-per-sheet mode passes zero-based sheet indexes to a workbook exporter for
	/// sorted input and to a worksheet exporter otherwise; every other case exports the resolved
	/// jobs.
	/// </summary>
	public void SavePdf(Stream stream, int[] pageNumbers, PdfSaveOptions pdfSaveOptions)
	{
		// Reapplied so the print flags match the stored options at export time.
		this.ApplyPageSetup();
		List<SheetRenderJob> wrappers = this.GetSheets(pageNumbers);
		int[] sheetIndexes;
		IPdfExporter exporter;

		if (IndexArrays.IsSorted(pageNumbers))
		{
			if (this.GetSpreadsheetOptions().IsOnePagePerSheet())
			{
				sheetIndexes = IndexArrays.ToZeroBased(pageNumbers);
				exporter = new WorkbookPdfExporter(this.Payload(), sheetIndexes);
			}
			else
			{
				exporter = new PdfWorkbookExporter(this.Payload(), wrappers);
			}
		}
		else if (this.GetSpreadsheetOptions().IsOnePagePerSheet())
		{
			int[] unsortedIndexes = IndexArrays.ToZeroBased(pageNumbers);
			exporter = new WorksheetPdfExporter(this.Payload(), unsortedIndexes);
		}
		else
		{
			exporter = new PdfWorkbookExporter(this.Payload(), wrappers);
		}

		exporter.SavePdf(stream, pdfSaveOptions);
	}

	public void SaveHtml(Stream stream, HtmlSaveOptions imageOrPrintOptions)
	{
		this.ApplyPageSetup();
		this.Payload().Save(stream, imageOrPrintOptions);
	}

	/// <summary>
	/// Overlay and AutoFitColumn both let text cross cell borders, HideText keeps it inside the
	/// cell, and any other mode uses the library default.
	/// </summary>
	public static TextCrossType ToTextCrossType(TextOverflowMode mode)
	{
		switch (mode)
		{
				case TextOverflowMode.Overlay:
				case TextOverflowMode.AutoFitColumn:
				return TextCrossType.CrossOverride;

				case TextOverflowMode.HideText:
				return TextCrossType.StrictInCell;
			default:
				return TextCrossType.Default;
		}
	}

	/// <summary>
	/// Unlike ToTextCrossType, AutoFitColumn is not listed here, so it maps to the default HTML
	/// behaviour.
	/// </summary>
	public static HtmlCrossType ToHtmlCrossType(TextOverflowMode mode)
	{
		switch (mode)
		{
				case TextOverflowMode.Overlay:
				return HtmlCrossType.CrossHideRight;

				case TextOverflowMode.HideText:
				return HtmlCrossType.FitToCell;
			default:
				return HtmlCrossType.Default;
		}
	}

	/// <summary>
	/// Sets gridline and heading printing on every sheet from the spreadsheet options and chooses
	/// the comment print type from the RenderComments flag.
	/// </summary>
	private void ApplyPageSetup()
	{
		foreach (Worksheet worksheet in this.Payload().Worksheets)
		{
			worksheet.PageSetup.PrintGridlines = this.GetSpreadsheetOptions().RenderGridLines;
			worksheet.PageSetup.PrintHeadings = this.GetSpreadsheetOptions().RenderHeadings;
			worksheet.PageSetup.PrintComments = this.GetRenderComments() ? PrintCommentsType.PrintNoComments : PrintCommentsType.PrintInPlace;
		}
	}

	/// <summary>
	/// Returns false at once when all six page margins are above zero. Otherwise it checks rows
	/// FirstRow through FirstRow + RowCount - 1, e.g. FirstRow 4 with RowCount 3 checks rows 4, 5
	/// and 6, and reports blank only if none has a positive height.
	/// </summary>
	public static bool IsRangeBlank(Worksheet worksheet, Aspose.Cells.Range area)
	{
		PageSetup pageSetup = worksheet.PageSetup;
		bool allMarginsAreZeros = pageSetup.TopMargin > 0 && pageSetup.RightMargin > 0 && pageSetup.BottomMargin > 0 && pageSetup.LeftMargin > 0 && pageSetup.HeaderMargin > 0 && pageSetup.FooterMargin > 0;
		if (allMarginsAreZeros) { return false; }

		int areaLastRow = area.FirstRow + area.RowCount;
		for (int row = area.FirstRow; row < areaLastRow; row++)
		{
			if (worksheet.Cells.Rows[row].Height > 0) { return false; }
		}

		return true;
	}

	/// <summary>
	/// No display range means no content. With one, the sheet is reported empty only when it has no
	/// first cell, its display range spans at most one row or one column, and it has no charts or
	/// pictures; every other case counts as content.
	/// </summary>
	public static bool HasContent(Worksheet worksheet)
	{
		if (worksheet.Cells.MaxDisplayRange != null)
		{
			if (worksheet.Cells.FirstCell == null)
			{
				if (worksheet.Cells.MaxDisplayRange.ColumnCount <= 1 || worksheet.Cells.MaxDisplayRange.RowCount <= 1)
				{
					if (worksheet.Charts.Count <= 0 && worksheet.Pictures.Count <= 0) { return false; }
				}
			}

			return true;
		}

		return false;
	}
}
