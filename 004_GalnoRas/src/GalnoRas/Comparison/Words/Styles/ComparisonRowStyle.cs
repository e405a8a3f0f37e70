/*
 * Wraps one table row and forwards its height and whole-row border width and colour to RowFormat,
 * so changes apply directly to the live row. Nothing is validated or cached here, and borders for
 * single edges are not exposed.
 */
using ZenbeMex.Tables;

namespace GalnoRas.Comparison.Words.Styles
{
    internal class ComparisonRowStyle : TableStyleBase
    {
        private readonly Row _row;

        internal ComparisonRowStyle(Row row)
        {
            _row = row;
        }

        public double Height
        {
            get { return _row.RowFormat.Height; }
            set { _row.RowFormat.Height = value; }
        }

        public double BorderLineWidth
        {
            get { return _row.RowFormat.Borders.LineWidth; }
            set { _row.RowFormat.Borders.LineWidth = value; }
        }

        public System.Drawing.Color BorderColor
        {
            get { return _row.RowFormat.Borders.Color; }
            set { _row.RowFormat.Borders.Color = value; }
        }
    }
}
