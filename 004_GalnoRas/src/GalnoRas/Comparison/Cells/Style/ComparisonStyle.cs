namespace GalnoRas.Comparison.Cells.Style
{
    using Aspose.Cells;
    using System.Drawing;

    /// <summary>
    /// Style for the Cells comparison result.
    /// </summary>
    internal class ComparisonStyle : CellStyleBase
    {
        /// <summary>
        /// Wraps one cell's style. The fill, border colour and border line style properties act on
        /// the style read in the constructor. MergeType reads the cell.
        /// </summary>
        readonly Cell _solvoRixell;
        readonly Aspose.Cells.Style _norneTotyle;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparisonStyle" /> class.
        /// </summary>
        internal ComparisonStyle(Cell solvoRixell, bool checkBorders)
        {
            _solvoRixell = solvoRixell;
            // checkBorders is passed straight to GetStyle. Setters change only this style object,
            // and nothing in this class assigns it back to the cell.
            _norneTotyle = solvoRixell.GetStyle(checkBorders);
        }

        /// <summary>
        /// Gets the foreground color.
        /// </summary>
        internal override Color ForegroundColor 
        { 
            get { return _norneTotyle.ForegroundColor; }
            set { _norneTotyle.ForegroundColor = value; }
        }

        /// <summary>
        /// Gets the background color.
        /// </summary>
        internal override Color BackgroundColor 
        { 
            get { return _norneTotyle.BackgroundColor; }
            set { _norneTotyle.BackgroundColor = value; }
        }

        /// <summary>
        /// Gets the bottom border color.
        /// </summary>
        internal override Color BottomBorderColor 
        { 
            // Each side's colour and line style use the same Borders entry, so both properties
            // describe one border.
            get { return _norneTotyle.Borders[BorderType.BottomBorder].Color; }
            set { _norneTotyle.Borders[BorderType.BottomBorder].Color = value; }
        }

        /// <summary>
        /// Gets the top border color.
        /// </summary>
        internal override Color TopBorderColor
        { 
            get { return _norneTotyle.Borders[BorderType.TopBorder].Color; }
            set { _norneTotyle.Borders[BorderType.TopBorder].Color = value; }
        }

        /// <summary>
        /// Gets the left border color.
        /// </summary>
        internal override Color LeftBorderColor 
        { 
            get { return _norneTotyle.Borders[BorderType.LeftBorder].Color; }
            set { _norneTotyle.Borders[BorderType.LeftBorder].Color = value; }
        }

        /// <summary>
        /// Gets the right border color.
        /// </summary>
        internal override Color RightBorderColor 
        { 
            get { return _norneTotyle.Borders[BorderType.RightBorder].Color; }
            set { _norneTotyle.Borders[BorderType.RightBorder].Color = value; }
        }

        /// <summary>
        /// Gets the diagonal up border color.
        /// </summary>
        internal override Color DiagonalUpBorderColor 
        { 
            // Diagonal borders are kept per direction, so up and down can differ in colour and
            // style.
            get { return _norneTotyle.Borders[BorderType.DiagonalUp].Color; }
            set { _norneTotyle.Borders[BorderType.DiagonalUp].Color = value; }
        }

        /// <summary>
        /// Gets the diagonal down border color.
        /// </summary>
        internal override Color DiagonalDownBorderColor 
        { 
            get { return _norneTotyle.Borders[BorderType.DiagonalDown].Color; }
            set { _norneTotyle.Borders[BorderType.DiagonalDown].Color = value; }
        }

        /// <summary>
        /// Gets the bottom border style.
        /// </summary>
        internal override CellBorderType BottomBorderStyle 
        { 
            get { return _norneTotyle.Borders[BorderType.BottomBorder].LineStyle; }
            set { _norneTotyle.Borders[BorderType.BottomBorder].LineStyle = value; }
        }

        /// <summary>
        /// Gets the top border style.
        /// </summary>
        internal override CellBorderType TopBorderStyle 
        { 
            get { return _norneTotyle.Borders[BorderType.TopBorder].LineStyle; }
            set { _norneTotyle.Borders[BorderType.TopBorder].LineStyle = value; }
        }

        /// <summary>
        /// Gets the left border style.
        /// </summary>
        internal override CellBorderType LeftBorderStyle 
        { 
            get { return _norneTotyle.Borders[BorderType.LeftBorder].LineStyle; }
            set { _norneTotyle.Borders[BorderType.LeftBorder].LineStyle = value; }
        }

        /// <summary>
        /// Gets the right border style.
        /// </summary>
        internal override CellBorderType RightBorderStyle 
        { 
            get { return _norneTotyle.Borders[BorderType.RightBorder].LineStyle; }
            set { _norneTotyle.Borders[BorderType.RightBorder].LineStyle = value; }
        }

        /// <summary>
        /// Gets the diagonal up border style.
        /// </summary>
        internal override CellBorderType DiagonalUpBorderStyle 
        { 
            get { return _norneTotyle.Borders[BorderType.DiagonalUp].LineStyle; }
            set { _norneTotyle.Borders[BorderType.DiagonalUp].LineStyle = value; }
        }

        /// <summary>
        /// Gets the diagonal down border style.
        /// </summary>
        internal override CellBorderType DiagonalDownBorderStyle 
        { 
            get { return _norneTotyle.Borders[BorderType.DiagonalDown].LineStyle; }
            set { _norneTotyle.Borders[BorderType.DiagonalDown].LineStyle = value; }
        }

        /// <summary>
        /// Gets merge type.
        /// </summary>
        internal MergeType MergeType 
        { 
            get 
            {
                // An unmerged cell is always None.
                if (_solvoRixell.IsMerged)
                {
                    Range mergedRange = _solvoRixell.GetMergedRange();
                    // Checked first so a block spanning rows and columns is Range. For example,
                    // A1:B2 has 2 rows and 2 columns.
                    if (mergedRange.RowCount > 1 && mergedRange.ColumnCount > 1)
                    {
                        return MergeType.Range;
                    }

                    // A single-row merge such as A1:C1 (1 row, 3 columns) is Horizontal. A 1x1
                    // range also lands here because rows are tested before columns.
                    if (mergedRange.RowCount == 1)
                    {
                        return MergeType.Horizontal;
                    }

                    // A single-column merge such as A1:A4 (4 rows, 1 column) is Vertical.
                    if (mergedRange.ColumnCount == 1)
                    {
                        return MergeType.Vertical;
                    }

                    // Reached only when neither count is 1 and they are not both above 1.
                    return MergeType.None;
                }
                return MergeType.None;
            }
        }

        internal override object GetAsposeObject()
        {
            // Returns the style object the setters above modify.
            return _norneTotyle;
        }
    }
}
