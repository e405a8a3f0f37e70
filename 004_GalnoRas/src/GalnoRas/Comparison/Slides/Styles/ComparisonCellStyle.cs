/*
 * Exposes the fill and the six borders of one Aspose.Slides table cell as flat get/set properties,
 * so comparison code can read and change cell styling as plain strings, colours and numbers.
 * Nothing is cached: every getter reads the wrapped cell when it is called, and every setter
 * writes straight into that cell's CellFormat, so changes land in the presentation that owns the
 * cell. Enum settings travel as their names. ToString produces them on read and Enum.Parse turns
 * them back on write, so a value read from one cell can be assigned to another unchanged.
 */
namespace GalnoRas.Comparison.Slides.Styles
{
    using System;

    internal class ComparisonCellStyle : ComparisonStyleBase
    {
        /// <summary>
        /// The cell that every property reads and writes; it is set once in the constructor and
        /// never replaced.
        /// </summary>
        private readonly Aspose.Slides.ICell _cell;

        /// <summary>
        /// The reference is stored without a check, so a null cell only shows up as a
        /// NullReferenceException on the first property access.
        /// </summary>
        internal ComparisonCellStyle(Aspose.Slides.ICell cell)
        {
            this._cell = cell;
        }

        /// <summary>
        /// Fill type as a FillType member name; whatever the getter returns, such as "Solid", is
        /// accepted back by the setter.
        /// </summary>
        public string FillType
        {
            get
            {
                return this._cell.CellFormat.FillFormat.FillType.ToString();
            }

            set
            {
                // Enum.Parse here is case-sensitive. It throws ArgumentException for a name that
                // is not a FillType member and ArgumentNullException for null, and in both cases
                // nothing is written to the cell.
                this._cell.CellFormat.FillFormat.FillType = (Aspose.Slides.FillType)Enum.Parse(typeof(Aspose.Slides.FillType), value);
            }
        }

        /// <summary>
        /// Solid fill colour of the cell, passed through unchanged in both directions.
        /// </summary>
        public System.Drawing.Color FillColor
        {
            get
            {
                return this._cell.CellFormat.FillFormat.SolidFillColor.Color;
            }

            set
            {
                this._cell.CellFormat.FillFormat.SolidFillColor.Color = value;
            }
        }

        /// <summary>
        /// Read-only: Height and Width report the cell's current size, and nothing in this class
        /// can resize it.
        /// </summary>
        public double Height
        {
            get
            {
                return this._cell.Height;
            }
        }

        public double Width
        {
            get
            {
                return this._cell.Width;
            }
        }
        /// <summary>
        /// Each border (diagonal up, bottom, left, right, top, diagonal down) gets the same three
        /// properties: dash style name, width and line colour, all on the matching CellFormat
        /// border.
        /// </summary>
        public string BorderUpDiagonalDashStyle
        {
            get
            {
                return this._cell.CellFormat.BorderDiagonalUp.DashStyle.ToString();
            }

            set
            {
                // Parses against LineDashStyle, so the name must be a member of that enum rather
                // than of FillType; an unknown name throws before anything is assigned.
                this._cell.CellFormat.BorderDiagonalUp.DashStyle = (Aspose.Slides.LineDashStyle)Enum.Parse(typeof(Aspose.Slides.LineDashStyle), value);
            }
        }

        /// <summary>
        /// Width is passed through as a double with no range check in either direction.
        /// </summary>
        public double BorderUpDiagonalWidth
        {
            get
            {
                return this._cell.CellFormat.BorderDiagonalUp.Width;
            }

            set
            {
                this._cell.CellFormat.BorderDiagonalUp.Width = value;
            }
        }

        /// <summary>
        /// The border colour comes from the border's own fill format, not the cell fill, so it can
        /// differ from FillColor.
        /// </summary>
        public System.Drawing.Color BorderUpDiagonalColor
        {
            get
            {
                return this._cell.CellFormat.BorderDiagonalUp.FillFormat.SolidFillColor.Color;
            }

            set
            {
                this._cell.CellFormat.BorderDiagonalUp.FillFormat.SolidFillColor.Color = value;
            }
        }

        /// <summary>
        /// Bottom border, with the same name-based dash style as the other sides.
        /// </summary>
        public string BorderBottomDashStyle
        {
            get
            {
                return this._cell.CellFormat.BorderBottom.DashStyle.ToString();
            }

            set
            {
                this._cell.CellFormat.BorderBottom.DashStyle = (Aspose.Slides.LineDashStyle)Enum.Parse(typeof(Aspose.Slides.LineDashStyle), value);
            }
        }

        public double BorderBottomWidth
        {
            get
            {
                return this._cell.CellFormat.BorderBottom.Width;
            }

            set
            {
                this._cell.CellFormat.BorderBottom.Width = value;
            }
        }

        /// <summary>
        /// Bottom line colour, separate from both the cell fill and the other borders.
        /// </summary>
        public System.Drawing.Color BorderBottomColor
        {
            get
            {
                return this._cell.CellFormat.BorderBottom.FillFormat.SolidFillColor.Color;
            }

            set
            {
                this._cell.CellFormat.BorderBottom.FillFormat.SolidFillColor.Color = value;
            }
        }
        /// <summary>
        /// Left border: same conversions as the other sides, applied to BorderLeft.
        /// </summary>
        public string BorderLeftDashStyle
        {
            get
            {
                return this._cell.CellFormat.BorderLeft.DashStyle.ToString();
            }

            set
            {
                this._cell.CellFormat.BorderLeft.DashStyle = (Aspose.Slides.LineDashStyle)Enum.Parse(typeof(Aspose.Slides.LineDashStyle), value);
            }
        }

        public double BorderLeftWidth
        {
            get
            {
                return this._cell.CellFormat.BorderLeft.Width;
            }

            set
            {
                this._cell.CellFormat.BorderLeft.Width = value;
            }
        }

        public System.Drawing.Color BorderLeftColor
        {
            get
            {
                return this._cell.CellFormat.BorderLeft.FillFormat.SolidFillColor.Color;
            }

            set
            {
                this._cell.CellFormat.BorderLeft.FillFormat.SolidFillColor.Color = value;
            }
        }
        /// <summary>
        /// Right border: same conversions, applied to BorderRight.
        /// </summary>
        public string BorderRightDashStyle
        {
            get
            {
                return this._cell.CellFormat.BorderRight.DashStyle.ToString();
            }

            set
            {
                this._cell.CellFormat.BorderRight.DashStyle = (Aspose.Slides.LineDashStyle)Enum.Parse(typeof(Aspose.Slides.LineDashStyle), value);
            }
        }

        public double BorderRightWidth
        {
            get
            {
                return this._cell.CellFormat.BorderRight.Width;
            }

            set
            {
                this._cell.CellFormat.BorderRight.Width = value;
            }
        }

        public System.Drawing.Color BorderRightColor
        {
            get
            {
                return this._cell.CellFormat.BorderRight.FillFormat.SolidFillColor.Color;
            }

            set
            {
                this._cell.CellFormat.BorderRight.FillFormat.SolidFillColor.Color = value;
            }
        }
        /// <summary>
        /// Top border: same conversions, applied to BorderTop.
        /// </summary>
        public string BorderTopDashStyle
        {
            get
            {
                return this._cell.CellFormat.BorderTop.DashStyle.ToString();
            }

            set
            {
                this._cell.CellFormat.BorderTop.DashStyle = (Aspose.Slides.LineDashStyle)Enum.Parse(typeof(Aspose.Slides.LineDashStyle), value);
            }
        }

        public double BorderTopWidth
        {
            get
            {
                return this._cell.CellFormat.BorderTop.Width;
            }

            set
            {
                this._cell.CellFormat.BorderTop.Width = value;
            }
        }

        public System.Drawing.Color BorderTopColor
        {
            get
            {
                return this._cell.CellFormat.BorderTop.FillFormat.SolidFillColor.Color;
            }

            set
            {
                this._cell.CellFormat.BorderTop.FillFormat.SolidFillColor.Color = value;
            }
        }
        /// <summary>
        /// Diagonal from top-left to bottom-right; this is a separate border object from
        /// BorderDiagonalUp, so setting one leaves the other unchanged.
        /// </summary>
        public string BorderDownDiagonalDashStyle
        {
            get
            {
                return this._cell.CellFormat.BorderDiagonalDown.DashStyle.ToString();
            }

            set
            {
                this._cell.CellFormat.BorderDiagonalDown.DashStyle = (Aspose.Slides.LineDashStyle)Enum.Parse(typeof(Aspose.Slides.LineDashStyle), value);
            }
        }

        public double BorderDownDiagonalWidth
        {
            get
            {
                return this._cell.CellFormat.BorderDiagonalDown.Width;
            }

            set
            {
                this._cell.CellFormat.BorderDiagonalDown.Width = value;
            }
        }

        public System.Drawing.Color BorderDownDiagonalColor
        {
            get
            {
                return this._cell.CellFormat.BorderDiagonalDown.FillFormat.SolidFillColor.Color;
            }

            set
            {
                this._cell.CellFormat.BorderDiagonalDown.FillFormat.SolidFillColor.Color = value;
            }
        }
    }
}
