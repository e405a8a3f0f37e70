/*
 * Describes how table borders look and picks the character for each spot from the cells on either
 * side of it. It holds four parts: angles, edges, intersections and config. Missing parts fall
 * back to their Simple instances. GetVertical and GetHorizontal draw a border only between
 * different cells. GetCross works out which of its four arms carry a border, then asks the
 * intersections, angles and edges in that order for a glyph.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
    /// <summary>
    /// Represents plain text table frame.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainTableFrame
    {
        /// <summary>
        /// Creates an instance of <see cref="PlainTableFrame" /> class.
        /// </summary>
        /// <param name="angles">angles</param>
        /// <param name="edges">edges</param>
        /// <param name="intersections">intersections</param>
        /// <param name="config">config</param>
        public PlainTableFrame(PlainTableFrameAngle angles, PlainTableFrameEdge edges, PlainTableFrameIntersection intersections, PlainTableFrameConfig config)
        {
            // Each null argument is replaced by that part's Simple instance, so none of the fields
            // is ever null.
            this.angles = ((angles == null) ? PlainTableFrameAngle.Simple : angles);
            this.edges = ((edges == null) ? PlainTableFrameEdge.Simple : edges);
            this.intersections = ((intersections == null) ? PlainTableFrameIntersection.Simple : intersections);
            this.config = ((config == null) ? PlainTableFrameConfig.Simple : config);
        }

        /// <summary>
        /// Gets angles.
        /// </summary>
        /// <value>angles</value>
        public PlainTableFrameAngle Angles
        {
            get
            {
                return this.angles;
            }
        }

        /// <summary>
        /// Gets edges.
        /// </summary>
        /// <value>edges</value>
        public PlainTableFrameEdge Edges
        {
            get
            {
                return this.edges;
            }
        }

        /// <summary>
        /// Gets intersections.
        /// </summary>
        /// <value>intersections</value>
        public PlainTableFrameIntersection Intersections
        {
            get
            {
                return this.intersections;
            }
        }

        /// <summary>
        /// Gets config.
        /// </summary>
        /// <value>config</value>
        public PlainTableFrameConfig Config
        {
            get
            {
                return this.config;
            }
        }

        /// <summary>
        /// Compares two cells.
        /// </summary>
        /// <param name="left">First cell</param>
        /// <param name="right">Second cell</param>
        /// <returns>result</returns>
        public static bool AreCellEquals(TableCell left, TableCell right)
        {
            // This covers the same instance and also two nulls, so two missing cells count as
            // equal.
            if (left == right)
            {
                return true;
            }
            if (left == null || right == null)
            {
                return false;
            }
            // Different instances count as the same cell when their start row, start column and
            // both spans all match.
            bool sameRows = left.RowIndex == right.RowIndex && left.RowSpan == right.RowSpan;
            bool sameColumns = left.ColumnIndex == right.ColumnIndex && left.ColumnSpan == right.ColumnSpan;
            return sameRows & sameColumns;
        }

        /// <summary>
        /// Gets vertical line symbol.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>symbol</returns>
        public char GetVertical(TableCell left, TableCell right)
        {
            // The same cell on both sides means inside a spanning cell, so '\0' is returned and
            // the formatter writes it as a space.
            if (PlainTableFrame.AreCellEquals(left, right))
            {
                return '\0';
            }
            if (!this.HasVerticalBorder(left, right))
            {
                return ' ';
            }
            return this.edges.Vertical;
        }

        /// <summary>
        /// Gets horizontal line symbols.
        /// </summary>
        /// <param name="top">The top.</param>
        /// <param name="bottom">The bottom.</param>
        /// <param name="columnWidth">Width of the column.</param>
        /// <returns>symbol</returns>
        public string GetHorizontal(TableCell top, TableCell bottom, int columnWidth)
        {
            if (PlainTableFrame.AreCellEquals(top, bottom))
            {
                return string.Empty;
            }
            // A width of zero or less, such as an unknown column width, gives an empty segment.
            if (columnWidth <= 0)
            {
                return string.Empty;
            }
            // The result is columnWidth border chars, or spaces when no border separates the two
            // cells.
            return new string(this.HasHorizontalBorder(top, bottom) ? this.edges.Horizontal : ' ', columnWidth);
        }

        /// <summary>
        /// Gets crossing point symbol
        /// </summary>
        /// <param name="topLeft">Top left cell</param>
        /// <param name="topRight">Top right cell</param>
        /// <param name="bottomLeft">Bottom left cell</param>
        /// <param name="bottomRight">Bottom right cell</param>
        /// <returns>symbol</returns>
        public char GetCross(TableCell topLeft, TableCell topRight, TableCell bottomLeft, TableCell bottomRight)
        {
            // An arm exists only when its two neighbouring cells differ and a border lies between
            // them. For example, the left arm is set by a horizontal border between the two left
            // cells.
            bool left = !PlainTableFrame.AreCellEquals(topLeft, bottomLeft) && this.HasHorizontalBorder(topLeft, bottomLeft);
            bool right = !PlainTableFrame.AreCellEquals(topRight, bottomRight) && this.HasHorizontalBorder(topRight, bottomRight);
            bool top = !PlainTableFrame.AreCellEquals(topLeft, topRight) && this.HasVerticalBorder(topLeft, topRight);
            bool bottom = !PlainTableFrame.AreCellEquals(bottomLeft, bottomRight) && this.HasVerticalBorder(bottomLeft, bottomRight);
            // Intersections are checked first. If they give no symbol, angles come next: for
            // instance, only the right and bottom arms give the TopLeft angle. Edges are checked
            // last, where only the left and right arms give Horizontal.
            char symbol = this.intersections.CheckIntersection(left, top, right, bottom);
            if (symbol == 0)
            {
                symbol = this.angles.CheckAngle(left, top, right, bottom);
            }
            if (symbol == 0)
            {
                symbol = this.edges.CheckEdge(left, top, right, bottom);
            }
            if (symbol == 0)
            {
                // A junction that matches no pattern is drawn as a space.
                return ' ';
            }
            return symbol;
        }

        private bool HasVerticalBorder(TableCell left, TableCell right)
        {
            bool leftHasBorder = left != null && left.Borders.HasRight;
            bool rightHasBorder = right != null && right.Borders.HasLeft;
            bool anyCell = left != null || right != null;
            // Without cell borders, a line is drawn whenever at least one cell is present. With
            // cell borders, a line is drawn only if the left cell has a right border or the right
            // cell has a left border.
            if (!this.Config.IsCellBordersEnabled)
            {
                return anyCell;
            }
            return leftHasBorder | rightHasBorder;
        }

        /// <summary>
        /// Follows the same rule as HasVerticalBorder, using the top cell's bottom border and the
        /// bottom cell's top border.
        /// </summary>
        private bool HasHorizontalBorder(TableCell top, TableCell bottom)
        {
            bool topHasBorder = top != null && top.Borders.HasBottom;
            bool bottomHasBorder = bottom != null && bottom.Borders.HasTop;
            bool anyCell = top != null || bottom != null;
            if (!this.Config.IsCellBordersEnabled)
            {
                return anyCell;
            }
            return topHasBorder | bottomHasBorder;
        }

        private readonly PlainTableFrameAngle angles;

        private readonly PlainTableFrameEdge edges;

        private readonly PlainTableFrameIntersection intersections;

        private readonly PlainTableFrameConfig config;
    }
}
