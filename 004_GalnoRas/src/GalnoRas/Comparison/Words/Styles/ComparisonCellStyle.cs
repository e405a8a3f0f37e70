/*
 * Wraps one table cell so its format can be read and changed through plain properties: every
 * getter and setter goes through _cell.CellFormat to the live cell, so nothing is cached here and
 * a change takes effect on the cell at once. Enum-valued settings are exposed as strings and
 * converted by member name in each direction, while colours, flags and widths pass through
 * unchanged.
 */
using ZenbeMex.Tables;

namespace GalnoRas.Comparison.Words.Styles
{
    internal class ComparisonCellStyle : TableStyleBase
    {
        /// <summary>
        /// The cell passed at construction; the field is readonly, so each instance edits exactly
        /// one cell for its whole life.
        /// </summary>
        private readonly Cell _cell;

        internal ComparisonCellStyle(Cell cell)
        {
            _cell = cell;
        }

        #region << CellFormat >>

        public bool WrapText
        {
            get { return _cell.CellFormat.WrapText; }
            set { _cell.CellFormat.WrapText = value; }
        }

        public bool FitText
        {
            get { return _cell.CellFormat.FitText; }
            set { _cell.CellFormat.FitText = value; }
        }

        public double BottomPadding
        {
            // Padding values are in points, the unit ZenbeMex uses for cell padding.
            get { return _cell.CellFormat.BottomPadding; }
            set { _cell.CellFormat.BottomPadding = value; }
        }

        public double TopPadding
        {
            get { return _cell.CellFormat.TopPadding; }
            set { _cell.CellFormat.TopPadding = value; }
        }

        public double LeftPadding
        {
            get { return _cell.CellFormat.LeftPadding; }
            set { _cell.CellFormat.LeftPadding = value; }
        }

        public double RightPadding
        {
            get { return _cell.CellFormat.RightPadding; }
            set { _cell.CellFormat.RightPadding = value; }
        }

        /// <summary>
        /// Orientation travels as the enum member name: the getter returns ToString() of the
        /// current value, and the setter parses with Enum.Parse. Enum.Parse is case-sensitive, also
        /// accepts a numeric string, and throws for null or an unknown name before anything is
        /// assigned, so the cell keeps its old value.
        /// </summary>
        public string Orientation
        {
            get { return _cell.CellFormat.Orientation.ToString(); }
            set { _cell.CellFormat.Orientation = (ZenbeMex.TextOrientation)System.Enum.Parse(typeof(ZenbeMex.TextOrientation), value); }
        }

        /// <summary>
        /// This uses the same string round trip as Orientation, with CellVerticalAlignment as the
        /// enum, so a string read from the getter can be passed back to the setter.
        /// </summary>
        public string VerticalAlignment
        {
            get { return _cell.CellFormat.VerticalAlignment.ToString(); }
            set { _cell.CellFormat.VerticalAlignment = (CellVerticalAlignment)System.Enum.Parse(typeof(CellVerticalAlignment), value); }
        }

        /// <summary>
        /// Any exception while reading the shading is swallowed and a default Color, which is
        /// empty, is returned instead, so callers cannot tell a failed read from an unset colour.
        /// The setter has no such guard and lets exceptions reach the caller.
        /// </summary>
        public System.Drawing.Color BackgroundPatternColor
        {
            get
            {
                try
                {
                    return _cell.CellFormat.Shading.BackgroundPatternColor;
                }
                catch (System.Exception)
                {
                    return new System.Drawing.Color();
                }
            }
            set { _cell.CellFormat.Shading.BackgroundPatternColor = value; }
        }

        public System.Drawing.Color ForegroundPatternColor
        {
            get { return _cell.CellFormat.Shading.ForegroundPatternColor; }
            set { _cell.CellFormat.Shading.ForegroundPatternColor = value; }
        }

        /// <summary>
        /// Width and colour here target the Borders collection as a whole. The properties that
        /// follow address single edges: top, bottom, left and right by name, and the two diagonals
        /// through the BorderType indexer.
        /// </summary>
        public double BorderLineWidth
        {
            get { return _cell.CellFormat.Borders.LineWidth; }
            set { _cell.CellFormat.Borders.LineWidth = value; }
        }

        public System.Drawing.Color BorderColor
        {
            get { return _cell.CellFormat.Borders.Color; }
            set { _cell.CellFormat.Borders.Color = value; }
        }

        public double BorderLineWidthTop
        {
            get { return _cell.CellFormat.Borders.Top.LineWidth; }
            set { _cell.CellFormat.Borders.Top.LineWidth = value; }
        }

        public double BorderLineWidthBottom
        {
            get { return _cell.CellFormat.Borders.Bottom.LineWidth; }
            set { _cell.CellFormat.Borders.Bottom.LineWidth = value; }
        }

        public double BorderLineWidthLeft
        {
            get { return _cell.CellFormat.Borders.Left.LineWidth; }
            set { _cell.CellFormat.Borders.Left.LineWidth = value; }
        }

        public double BorderLineWidthRight
        {
            get { return _cell.CellFormat.Borders.Right.LineWidth; }
            set { _cell.CellFormat.Borders.Right.LineWidth = value; }
        }

        public double BorderLineWidthDiagonalUp
        {
            get { return _cell.CellFormat.Borders[ZenbeMex.BorderType.DiagonalUp].LineWidth; }
            set { _cell.CellFormat.Borders[ZenbeMex.BorderType.DiagonalUp].LineWidth = value; }
        }

        public double BorderLineWidthDiagonalDown
        {
            get { return _cell.CellFormat.Borders[ZenbeMex.BorderType.DiagonalDown].LineWidth; }
            set { _cell.CellFormat.Borders[ZenbeMex.BorderType.DiagonalDown].LineWidth = value; }
        }

        #endregion
    }
}
