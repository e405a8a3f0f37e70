using System;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents options for spreadsheet documents rendering and saving.
    /// </summary>
    public class SpreadsheetOptions
    {
        /// <summary>
        /// The constructor is private, so instances come only from the static For... factories.
        /// Each factory turns on one paging mode.
        /// </summary>
        private bool onePagePerSheet;
        private int countRowsPerPage;
        private int countColumnsPerPage;
        private bool renderPrintArea;
        private bool renderPrintAreaAndPageBreaks;
        private bool renderByPageBreaks;
        private bool renderGridLines;
        private bool skipEmptyRows;
        private bool skipEmptyColumns;
        private bool renderHiddenRows;
        private bool renderHeadings;
        private bool renderHiddenColumns;
        private bool detectColumnSeparator;
        /// <summary>
        /// All four margins default to -1. An untouched margin can therefore be told apart from one
        /// set to 0.
        /// </summary>
        private double leftMargin = -1;
        private double rightMargin = -1;
        private double topMargin = -1;
        private double bottomMargin = -1;
        private TextOverflowMode textOverflowMode;
        private int horizontalResolution;
        private int verticalResolution;

        /// <summary>
        /// Represents the constructor for <c>SpreadsheetOptions</c> object.
        /// </summary>
        private SpreadsheetOptions()
        {
            // Every factory goes through here, so all presets share this text overflow mode and 96
            // dpi in both directions.
            TextOverflowMode = TextOverflowMode.OverlayIfNextIsEmpty;
            // The chained assignment sets VerticalResolution to 96 first, then
            // HorizontalResolution to the same value.
            HorizontalResolution = VerticalResolution = 96;
        }



        /// <summary>
        /// Paging mode flags are read only internally. Only the factories set them, through the
        /// private setters below.
        /// </summary>
        internal bool IsOnePagePerSheet()
        {
            return onePagePerSheet;
        }



        /// <summary>
        /// The private setters keep the paging mode fixed once a factory returns. Display
        /// properties such as RenderGridLines stay publicly settable.
        /// </summary>
        private void setOnePagePerSheet(bool onePagePerSheet)
        {
            this.onePagePerSheet = onePagePerSheet;
        }



        /// <summary>
        /// Gets the count rows per page.
        /// </summary>
        public int CountRowsPerPage
        {
            // Stays 0 unless ForSplitSheetIntoPages set it. That factory guarantees a value above
            // 0.
            get { return this.countRowsPerPage; }
        }



        private void setCountRowsPerPage(int countRowsPerPage)
        {
            this.countRowsPerPage = countRowsPerPage;
        }



        /// <summary>
        /// Gets the count columns per page.
        /// </summary>
        public int CountColumnsPerPage
        {
            // Set only by the two-argument ForSplitSheetIntoPages. The one-argument form leaves it
            // at 0.
            get { return this.countColumnsPerPage; }
        }



        private void setCountColumnsPerPage(int countColumnsPerPage)
        {
            this.countColumnsPerPage = countColumnsPerPage;
        }



        internal bool IsRenderPrintArea()
        {
            return renderPrintArea;
        }



        private void setRenderPrintArea(bool renderPrintArea)
        {
            this.renderPrintArea = renderPrintArea;
        }



        internal bool IsRenderPrintAreaAndPageBreaks()
        {
            return renderPrintAreaAndPageBreaks;
        }



        private void setRenderPrintAreaAndPageBreaks(bool renderPrintAreaAndPageBreaks)
        {
            this.renderPrintAreaAndPageBreaks = renderPrintAreaAndPageBreaks;
        }



        internal bool IsRenderByPageBreaks()
        {
            return renderByPageBreaks;
        }



        private void setRenderByPageBreaks(bool renderByPageBreaks)
        {
            this.renderByPageBreaks = renderByPageBreaks;
        }



        /// <summary>
        /// Gets or sets the render grid lines.
        /// </summary>
        /// <value>
        /// The render grid lines.
        /// </value>
        public bool RenderGridLines
        {
            get { return this.renderGridLines; }
            set { this.renderGridLines = value; }
        }



        /// <summary>
        /// Gets or sets the skip empty rows.
        /// </summary>
        /// <value>
        /// The skip empty rows.
        /// </value>
        public bool SkipEmptyRows
        {
            get { return this.skipEmptyRows; }
            set { this.skipEmptyRows = value; }
        }



        /// <summary>
        /// Gets or sets the skip empty columns.
        /// </summary>
        /// <value>
        /// The skip empty columns.
        /// </value>
        public bool SkipEmptyColumns
        {
            get { return this.skipEmptyColumns; }
            set { this.skipEmptyColumns = value; }
        }



        /// <summary>
        /// Gets or sets the render hidden rows.
        /// </summary>
        /// <value>
        /// The render hidden rows.
        /// </value>
        public bool RenderHiddenRows
        {
            get { return this.renderHiddenRows; }
            set { this.renderHiddenRows = value; }
        }



        /// <summary>
        /// Gets or sets the render headings.
        /// </summary>
        /// <value>
        /// The render headings.
        /// </value>
        public bool RenderHeadings
        {
            get { return this.renderHeadings; }
            set { this.renderHeadings = value; }
        }



        /// <summary>
        /// Gets or sets the render hidden columns.
        /// </summary>
        /// <value>
        /// The render hidden columns.
        /// </value>
        public bool RenderHiddenColumns
        {
            get { return this.renderHiddenColumns; }
            set { this.renderHiddenColumns = value; }
        }



        /// <summary>
        /// Gets or sets the detect separator.
        /// </summary>
        /// <value>
        /// The detect separator.
        /// </value>
        public bool DetectSeparator
        {
            // Backed by detectColumnSeparator despite the shorter property name.
            get { return this.detectColumnSeparator; }
            set { this.detectColumnSeparator = value; }
        }


        /// <summary>
        /// Gets or sets the left margin.
        /// </summary>
        public double LeftMargin
        {
            get { return this.leftMargin; }
            set { this.leftMargin = value; }
        }

        /// <summary>
        /// Gets or sets the right margin.
        /// </summary>
        public double RightMargin
        {
            get { return this.rightMargin; }
            set { this.rightMargin = value; }
        }

        /// <summary>
        /// Gets or sets the top margin.
        /// </summary>
        public double TopMargin
        {
            get { return this.topMargin; }
            set { this.topMargin = value; }
        }

        /// <summary>
        /// Gets or sets the bottom margin.
        /// </summary>
        public double BottomMargin
        {
            get { return this.bottomMargin; }
            set { this.bottomMargin = value; }
        }

        /// <summary>
        /// Gets or sets the text overflow mode.
        /// </summary>
        /// <value>
        /// One of the possible text overlow options.
        /// </value>
        public TextOverflowMode TextOverflowMode
        {
            get { return textOverflowMode; }
            set { textOverflowMode = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal resolution. Default is 96 dpi(dots per inch).
        /// </summary>
        public int HorizontalResolution
        {
            get { return this.horizontalResolution; }
            // Out-of-range values are stored as given. Clamping happens only when the value is
            // read through GetClampedHorizontalResolution.
            set { this.horizontalResolution = value; }
        }

        /// <summary>
        /// Gets or sets the vertical resolution. Default is 96 dpi (dots per inch).
        /// </summary>
        public int VerticalResolution
        {
            get { return this.verticalResolution; }
            set { this.verticalResolution = value; }
        }


        /// <summary>
        /// Clamps to the range 72 to 600 dpi. For example, 50 becomes 72, 1200 becomes 600, and 300
        /// stays 300.
        /// </summary>
        internal int GetClampedHorizontalResolution()
        {
            return (HorizontalResolution < 72) ? 72 : (HorizontalResolution > 600) ? 600 : HorizontalResolution;
        }


        /// <summary>
        /// Same 72 to 600 clamp as the horizontal resolution, applied to VerticalResolution.
        /// </summary>
        internal int GetClampedVerticalResolution()
        {
            return (VerticalResolution < 72) ? 72 : (VerticalResolution > 600) ? 600 : VerticalResolution;
        }

        /// <summary>
        /// Specifies that the sheet is printed into one page.
        /// </summary>
        public static SpreadsheetOptions ForOnePagePerSheet()
        {
            // All other mode flags and both counts stay at their defaults.
            var options = new SpreadsheetOptions();
            options.setOnePagePerSheet(true);
            return options;
        }

        /// <summary>
        /// The sheet is split by specified count of rows.
        /// </summary>
        /// <param name="countRowsPerPage">The count rows per page.</param>
        public static SpreadsheetOptions ForSplitSheetIntoPages(int countRowsPerPage)
        {
            // Zero and negative counts are rejected before any instance is built.
            if (countRowsPerPage <= 0)
            {
                throw new ArgumentException(ErrorMessages.GetTitle(), "countRowsPerPage should be greater than zero");
            }
            var options = new SpreadsheetOptions();
            // Set explicitly even though false is already the default.
            options.setOnePagePerSheet(false);
            options.setCountRowsPerPage(countRowsPerPage);
            return options;
        }

        /// <summary>
        /// The sheet is split by specified count of rows.
        /// </summary>
        /// <param name="countRowsPerPage">The count rows per page.</param>
        /// <param name="countColumnsPerPage">The count columns per page.</param>
        /// <exception cref="System.ArgumentException">countRowsPerPage or countColumnsPerPage should be greater than zero</exception>
        public static SpreadsheetOptions ForSplitSheetIntoPages(int countRowsPerPage, int countColumnsPerPage)
        {
            // Each count is checked on its own, and both failures raise the same message.
            if (countRowsPerPage <= 0)
            {
                throw new ArgumentException(ErrorMessages.GetTitle(), "countRowsPerPage or countColumnsPerPage should be greater than zero");
            }

            if (countColumnsPerPage <= 0)
            {
                throw new ArgumentException(ErrorMessages.GetTitle(), "countRowsPerPage or countColumnsPerPage should be greater than zero");
            }
            var options = new SpreadsheetOptions();
            options.setOnePagePerSheet(false);
            options.setCountRowsPerPage(countRowsPerPage);
            options.setCountColumnsPerPage(countColumnsPerPage);
            return options;
        }

        /// <summary>
        /// Specific to print a worksheet area of the spreadsheet document. All four headers and footers are printed on to the resultant file.
        /// </summary>
        public static SpreadsheetOptions ForRenderingPrintArea()
        {
            // Only the print-area flag is set. The other modes stay off.
            var options = new SpreadsheetOptions();
            options.setRenderPrintArea(true);
            return options;
        }


        /// <summary>
        /// Specific to print a worksheet area of the spreadsheet document along with rendering page breaks.
        /// All four headers and footers are printed on to the resultant file.
        /// </summary>
        public static SpreadsheetOptions ForRenderingPrintAreaAndPageBreaks()
        {
            // Only this combined flag is set; the plain print-area flag stays false.
            var options = new SpreadsheetOptions();
            options.setRenderPrintAreaAndPageBreaks(true);
            return options;
        }


        /// <summary>
        /// Set of options one must pass in order to render a worksheet of a spreadsheet document by its manually or automatically inserted page breaks.
        /// </summary>
        public static SpreadsheetOptions ForRenderingByPageBreaks()
        {
            // Only the page-break flag is set. The other modes stay off.
            var options = new SpreadsheetOptions();
            options.setRenderByPageBreaks(true);
            return options;
        }
    }
}
