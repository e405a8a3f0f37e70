/*
 * Wraps the charts of a worksheet so callers can read their identity, name, alternative text and
 * placement in points, get or set a hyperlink, and reach an image fill over the chart area. The
 * collection creates one wrapper per chart, all sharing the given worksheet. Placement is
 * read-only in this wrapper.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Search;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    #region Charts

    [ComVisible(false)]
    public class SpreadsheetChart : IHyperlinkHolder, ITwoDObject
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Cells.Charts.Chart chart;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpreadsheetWorksheet worksheet;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpreadsheetImageFillFormat imageFillFormat;

        #endregion

        #region Construction

        /// <summary>
        /// Worksheet is assigned before the fill format is built because that constructor call
        /// reads Worksheet.GetContent5(); swapping the two lines would pass a null worksheet.
        /// </summary>
        internal SpreadsheetChart(Aspose.Cells.Charts.Chart chart, SpreadsheetWorksheet worksheet)
        {
            this.chart = chart;
            this.Worksheet = worksheet;
            this.ImageFillFormat =  new SpreadsheetImageFillFormat(chart.ChartArea.Area.FillFormat, Worksheet.GetContent5());
        }

        #endregion

        #region Properties

        public SpreadsheetWorksheet Worksheet { get { return worksheet; } private set { worksheet = value; } }

        public int Id { get { return chart.ChartObject.Id; } }

        public SpreadsheetImageFillFormat ImageFillFormat { get { return imageFillFormat; } private set { imageFillFormat = value; } }

        public string Name { get { return chart.Name; } }

        public string AlternativeText { get { return chart.ChartObject.AlternativeText; } }

        /// <summary>
        /// Reading and writing the hyperlink are both delegated to AngleHelper on the chart's
        /// ChartObject.
        /// </summary>
        public string Hyperlink {get{ return AngleHelper.GetHyperlink(chart.ChartObject); }set{ AngleHelper.SetHyperlink(chart.ChartObject, value); } }

        #region ITwoDObject mandatory methods

        /// <summary>
        /// X and Y are converted from the chart object's pixel position through UnitConverter6,
        /// while Width and Height are read directly in points.
        /// </summary>
        public double X { get { return UnitConverter6.PixelsToPoints(chart.ChartObject.X, GalnoRas.Watermark.Common.Dimension.Width); } }

        public double Y { get { return UnitConverter6.PixelsToPoints(chart.ChartObject.Y, GalnoRas.Watermark.Common.Dimension.Height); } }

        public double Width { get { return chart.ChartObject.WidthPt; } }

        public double Height { get { return chart.ChartObject.HeightPt; } }

        #endregion

        #endregion
    }

    [ComVisible(false)]
    public class SpreadsheetChartCollection : GalnoRas.Watermark.Common.ReadOnlyListBase<SpreadsheetChart>
    {
        #region Construction

        internal SpreadsheetChartCollection(Aspose.Cells.Charts.ChartCollection chartCollection, SpreadsheetWorksheet worksheet)
        {
            foreach (Aspose.Cells.Charts.Chart chart in chartCollection)
                GetItems().Add(new SpreadsheetChart(chart, worksheet));
        }

        #endregion
    }

    #endregion
}
