using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// Spreadsheet options
	/// </summary>
	[ComVisible(false)]
	public class SpreadsheetOptions
	{
		#region Fields

		/// <summary>
		/// This flag holds the one-page-per-sheet mode and is set only through the static factory
		/// methods.
		/// </summary>
		private bool autoPaginating;
		private int countRowsPerPage;
		private int countColumnsPerPage;
		private bool renderPrintArea;
		private bool renderPrintAreaAndPageBreaks;
		private bool renderPageBreaks;
		private bool renderGridLines;
		private bool skipEmptyRows;
		private bool skipEmptyColumns;
		private bool renderHiddenRows;
		private bool renderHeadings;
		private bool renderHiddenColumns;
		private bool detectSeparator;
		/// <summary>
		/// The margins start at -1 rather than 0, so an unset margin differs from an explicit zero.
		/// The setters accept any double.
		/// </summary>
		private double leftMargin = -1;
		private double rightMargin = -1;
		private double topMargin = -1;
		private double bottomMargin = -1;
		private TextOverflowMode textOverflowMode;

		#endregion

		#region Constructors

		/// <summary>
		/// Prevents a default instance of the <see cref="SpreadsheetOptions"/> class from being created.
		/// </summary>
		private SpreadsheetOptions()
		{
			// The constructor is private, so instances come only from the static factories. Each
			// factory starts from this state: all flags false, counts 0, margins -1, and overflow
			// OverlayIfNextIsEmpty.
			TextOverflowMode = TextOverflowMode.OverlayIfNextIsEmpty;
		}

		#endregion

		/// <summary>
		/// Gets a value indicating whether each sheet is rendered as one page.
		/// </summary>
		/// <returns>
		/// <c>true</c> if each sheet is rendered as one page; otherwise, <c>false</c>.
		/// </returns>
		[System.Diagnostics.DebuggerNonUserCode]
		internal bool GetOnePagePerSheet()
		{
			// Internal read of the mode chosen by the factory; callers cannot change it
			// afterwards.
			return autoPaginating;
		}

		private void SetOnePagePerSheet(bool value)
		{
			autoPaginating = value;
		}

		/// <summary>
		/// Gets the count rows per page.
		/// </summary>
		/// <value>
		/// The count rows per page.
		/// </value>
		public int CountRowsPerPage
		{
			// Stays 0 unless a ForSplitSheetIntoPages overload set it to a positive value.
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return countRowsPerPage;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			private set
			{
				countRowsPerPage = value;
			}
		}

		/// <summary>
		/// Gets the count columns per page.
		/// </summary>
		/// <value>
		/// The count columns per page.
		/// </value>
		public int CountColumnsPerPage
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return countColumnsPerPage;
			}

			// Stays 0 when the single-argument ForSplitSheetIntoPages is used, which means only
			// rows were limited.
			[System.Diagnostics.DebuggerNonUserCode]
			private set
			{
				countColumnsPerPage = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [render print area].
		/// </summary>
		/// <returns>
		/// <c>true</c> if [render print area]; otherwise, <c>false</c>.
		/// </returns>
		[System.Diagnostics.DebuggerNonUserCode]
		internal bool GetRenderPrintArea()
		{
			// Set true only by ForRenderingPrintArea.
			return renderPrintArea;
		}

		private void SetRenderPrintArea(bool value)
		{
			renderPrintArea = value;
		}

		/// <summary>
		/// Gets a value indicating whether [render print area and page breaks].
		/// </summary>
		/// <returns>
		/// <c>true</c> if [render print area and page breaks]; otherwise, <c>false</c>.
		/// </returns>
		[System.Diagnostics.DebuggerNonUserCode]
		internal bool GetRenderPrintAreaAndPageBreaks()
		{
			// Set true only by ForRenderingPrintAreaAndPageBreaks.
			return renderPrintAreaAndPageBreaks;
		}

		private void SetRenderPrintAreaAndPageBreaks(bool value)
		{
			renderPrintAreaAndPageBreaks = value;
		}

		/// <summary>
		/// Gets a value indicating whether [render page breaks].
		/// </summary>
		/// <returns>
		/// <c>true</c> if [render page breaks]; otherwise, <c>false</c>.
		/// </returns>
		[System.Diagnostics.DebuggerNonUserCode]
		internal bool GetRenderByPageBreaks()
		{
			// Set true only by ForRenderingByPageBreaks.
			return renderPageBreaks;
		}

		private void SetRenderByPageBreaks(bool value)
		{
			renderPageBreaks = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [render grid lines].
		/// </summary>
		/// <value>
		/// <c>true</c> if [render grid lines]; otherwise, <c>false</c>.
		/// </value>
		public bool RenderGridLines
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				// The rendering properties below stay publicly settable whichever factory created
				// the instance.
				return renderGridLines;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				renderGridLines = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [skip empty rows].
		/// </summary>
		/// <value>
		/// <c>true</c> if [skip empty rows]; otherwise, <c>false</c>.
		/// </value>
		public bool SkipEmptyRows
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return skipEmptyRows;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				skipEmptyRows = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [skip empty columns].
		/// </summary>
		/// <value>
		/// <c>true</c> if [skip empty columns]; otherwise, <c>false</c>.
		/// </value>
		public bool SkipEmptyColumns
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return skipEmptyColumns;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				skipEmptyColumns = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [render hidden rows].
		/// </summary>
		/// <value>
		/// <c>true</c> if [render hidden rows]; otherwise, <c>false</c>.
		/// </value>
		public bool RenderHiddenRows
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return renderHiddenRows;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				renderHiddenRows = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [render headings].
		/// </summary>
		/// <value>
		/// <c>true</c> if [render headings]; otherwise, <c>false</c>.
		/// </value>
		public bool RenderHeadings
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return renderHeadings;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				renderHeadings = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [render hidden columns].
		/// </summary>
		/// <value>
		/// <c>true</c> if [render hidden columns]; otherwise, <c>false</c>.
		/// </value>
		public bool RenderHiddenColumns
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return renderHiddenColumns;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				renderHiddenColumns = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [detect separator].
		/// </summary>
		/// <value>
		/// <c>true</c> if [detect separator]; otherwise, <c>false</c>.
		/// </value>
		public bool DetectSeparator
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return detectSeparator;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				detectSeparator = value;
			}
		}

		/// <summary>
		/// Gets or sets the left margin.
		/// </summary>
		/// <value>
		/// The left margin.
		/// </value>
		public double LeftMargin
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return leftMargin;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				leftMargin = value;
			}
		}

		/// <summary>
		/// Gets or sets the right margin.
		/// </summary>
		/// <value>
		/// The right margin.
		/// </value>
		public double RightMargin
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return rightMargin;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				rightMargin = value;
			}
		}

		/// <summary>
		/// Gets or sets the top margin.
		/// </summary>
		/// <value>
		/// The top margin.
		/// </value>
		public double TopMargin
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return topMargin;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				topMargin = value;
			}
		}

		/// <summary>
		/// Gets or sets the bottom margin.
		/// </summary>
		/// <value>
		/// The bottom margin.
		/// </value>
		public double BottomMargin
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return bottomMargin;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				bottomMargin = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how text overflow cells.
		/// </summary>
		/// <value>
		/// The text overflow mode.
		/// </value>
		public TextOverflowMode TextOverflowMode
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return textOverflowMode;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				textOverflowMode = value;
			}
		}

		/// <summary>
		/// Creates a SpreadsheetOptions class instance for
		/// rendering spreadsheets as one page per sheet.
		/// </summary>
		/// <returns>The SpreadsheetOptions class instance.</returns>
		public static SpreadsheetOptions ForOnePagePerSheet()
		{
			// Each factory turns on at most one mode flag and leaves the others false. Because the
			// flags have no public setters, two modes are never on together.
			SpreadsheetOptions options = new SpreadsheetOptions();
			options.SetOnePagePerSheet(true);
			return options;
		}

		/// <summary>
		/// Creates a SpreadsheetOptions class instance for
		/// rendering spreadsheets as split sheet into pages by specified spreadsheet rows.
		/// </summary>
		/// <param name="countRowsPerPage">Count rows per page.</param>
		/// <returns>The SpreadsheetOptions class instance.</returns>
		/// <exception cref="ArgumentException">countRowsPerPage</exception>
		public static SpreadsheetOptions ForSplitSheetIntoPages(int countRowsPerPage)
		{
			// Zero and negative counts are rejected with ArgumentException, not
			// ArgumentOutOfRangeException.
			if (countRowsPerPage <= 0)
			{
				throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "countRowsPerPage");
			}

			SpreadsheetOptions options = new SpreadsheetOptions();
			// This writes the default false explicitly, so the split mode is plain to see next to
			// the count.
			options.SetOnePagePerSheet(false);
			options.CountRowsPerPage = countRowsPerPage;
			return options;
		}

		/// <summary>
		/// Creates a SpreadsheetOptions class instance for
		/// rendering spreadsheets as split sheet into pages by specified spreadsheet rows.
		/// </summary>
		/// <param name="countRowsPerPage">Count rows per page.</param>
		/// <param name="countColumnsPerPage">Count columns per page.</param>
		/// <returns>The SpreadsheetOptions class instance</returns>
		/// <exception cref="ArgumentException">
		/// countRowsPerPage
		/// or
		/// countColumnsPerPage
		/// </exception>
		public static SpreadsheetOptions ForSplitSheetIntoPages(int countRowsPerPage, int countColumnsPerPage)
		{
			// Rows are checked before columns, so when both are invalid the exception names
			// countRowsPerPage.
			if (countRowsPerPage <= 0)
			{
				throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "countRowsPerPage");
			}

			if (countColumnsPerPage <= 0)
			{
				throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "countColumnsPerPage");
			}

			SpreadsheetOptions options = new SpreadsheetOptions();
			options.SetOnePagePerSheet(false);
			options.CountRowsPerPage = countRowsPerPage;
			// Both counts are positive here. For example, 50 and 10 give pages of at most 50 rows
			// by 10 columns.
			options.CountColumnsPerPage = countColumnsPerPage;
			return options;
		}

		/// <summary>
		/// Creates a SpreadsheetOptions class instance for
		/// rendering built-in print area for each worksheet.
		/// If worksheet not contains print area rendering whole sheet.
		/// </summary>
		/// <returns>The SpreadsheetOptions class instance.</returns>
		public static SpreadsheetOptions ForRenderingPrintArea()
		{
			// Only the print-area flag is set; the row and column counts stay 0.
			SpreadsheetOptions options = new SpreadsheetOptions();
			options.SetRenderPrintArea(true);
			return options;
		}

		/// <summary>
		/// Creates a SpreadsheetOptions class instance for
		/// rendering built-in print area for each worksheet and adding manual page breaks.
		/// If worksheet not contains print area rendering pages like manual page break.
		/// </summary>
		/// <returns>The SpreadsheetOptions class instance.</returns>
		public static SpreadsheetOptions ForRenderingPrintAreaAndPageBreaks()
		{
			// Only the combined print-area-and-page-breaks flag is set; the separate flags for
			// print area alone and page breaks alone stay false.
			SpreadsheetOptions options = new SpreadsheetOptions();
			options.SetRenderPrintAreaAndPageBreaks(true);
			return options;
		}

		/// <summary>
		/// Creates a SpreadsheetOptions class instance for
		/// rendering only the pages by manual page breaks.
		/// </summary>
		/// <returns>The SpreadsheetOptions class instance.</returns>
		public static SpreadsheetOptions ForRenderingByPageBreaks()
		{
			// Only the page-breaks flag is set; one-page-per-sheet stays false.
			SpreadsheetOptions options = new SpreadsheetOptions();
			options.SetRenderByPageBreaks(true);
			return options;
		}
	}
}
