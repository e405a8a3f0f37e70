using System;

namespace GalnoRas.Parser.Formatters.Plain
{
    /// <summary>
    /// PlainTableFrame: table frame settings for PlainTableFormatter.
    /// </summary>
    public sealed class PlainTableFrame
    {
        private readonly PlainTableFrameAngle angles;
        private readonly PlainTableFrameEdge edges;
        private readonly PlainTableFrameIntersection intersections;
        private readonly PlainTableFrameConfig config;

        /// <summary>
        /// PlainTableFrame constructor.
        /// </summary>
        /// <param name="angles">Angles frame settings.
        /// If null <see cref="PlainTableFrameAngle.Simple" /> will be setting.
        /// </param>
        /// <param name="edges">Edges frame settings.
        /// If null <see cref="PlainTableFrameEdge.Simple" /> will be setting.</param>
        /// <param name="intersections">Intersections frame settings.
        /// If null <see cref="PlainTableFrameIntersection.Simple" /> will be setting.</param>
        /// <param name="config">Table frame configuration.
        /// If null <see cref="PlainTableFrameConfig.Simple" /> will be setting.</param>
        public PlainTableFrame(
            PlainTableFrameAngle angles,
            PlainTableFrameEdge edges,
            PlainTableFrameIntersection intersections,
            PlainTableFrameConfig config)
        {
            // Null for any part falls back to its Simple preset, so the four getters never return
            // null.
            this.angles = angles ?? PlainTableFrameAngle.Simple;
            this.edges = edges ?? PlainTableFrameEdge.Simple;
            this.intersections = intersections ?? PlainTableFrameIntersection.Simple;
            this.config = config ?? PlainTableFrameConfig.Simple;
        }

        /// <summary>
        /// Angles frame settings.
        /// </summary>
        public PlainTableFrameAngle Angles { get { return this.angles; } }
        /// <summary>
        /// Edges frame settings.
        /// </summary>
        public PlainTableFrameEdge Edges { get { return this.edges; } }
        /// <summary>
        /// Intersections frame settings.
        /// </summary>
        public PlainTableFrameIntersection Intersections { get { return this.intersections; } }
        /// <summary>
        /// Table frame configuration.
        /// </summary>
        public PlainTableFrameConfig Config { get { return this.config; } }

        /// <summary>
        /// Returns true if cells are equals.
        /// </summary>
        /// <param name="left">Left cell.</param>
        /// <param name="right">Right cell.</param>
        /// <returns>True if cells are equals, otherwise - false.</returns>
        public static bool AreCellEquals(TableCell left, TableCell right)
        {
            // Same reference, including both null, counts as equal; this is what makes a missing
            // neighbour on both sides yield no line.
            if (Object.ReferenceEquals(left, right)) return true;
            if (left == null || right == null) return false;
            // Equality is positional only: row and column index plus spans. Text, borders and
            // sheet index are ignored, so two slots covered by one merged cell compare equal.
            bool isEqRowIndexSpan = left.RowIndex == right.RowIndex && left.RowSpan == right.RowSpan;
            bool isEqColumnIndexSpan = left.ColumnIndex == right.ColumnIndex && left.ColumnSpan == right.ColumnSpan;
            return isEqRowIndexSpan && isEqColumnIndexSpan;
        }
        /// <summary>
        /// Returns symbol for intersection between the left and right cells.
        /// Symbol returned depending on the configuration PlainTableFrameConfig.IsCellBordersEnabled.
        /// </summary>
        /// <param name="left">Left cell.</param>
        /// <param name="right">Right cell.</param>
        /// <returns>symbol for intersection between the left and right cells,
        /// - if cells are equals ('\0'), if the edge is enabled - edges.Vertical, otherwise - ' '.</returns>
        public char GetVertical(TableCell left, TableCell right)
        {
            // '\0' means no separator at all, because both sides belong to the same (possibly
            // merged) cell; the caller must not emit a column gap here.
            if (AreCellEquals(left, right))
            {
                return '\0';
            }
            if (IsVerticalEdgeEnable(left, right))
            {
                return this.edges.Vertical;
            }
            // A space keeps column alignment when the edge exists but has no border drawn.
            return ' ';
        }
        /// <summary>
        /// Returns string representation of edges.Horizontal repeated columnWidth times.
        /// Symbol returned depending on the configuration PlainTableFrameConfig.IsCellBordersEnabled.
        /// </summary>
        /// <param name="top">Top cell.</param>
        /// <param name="bottom">Bottom cell.</param>
        /// <param name="columnWidth">Column width.</param>
        /// <returns>string representation of edges.Horizontal repeated columnWidth times, if columnWidth is not greater than 0 or cells are equals - String.Empty.</returns>
        public string GetHorizontal(TableCell top, TableCell bottom, int columnWidth)
        {
            // Inside a merged cell nothing is drawn, not even padding.
            if (AreCellEquals(top, bottom))
            {
                return String.Empty;
            }
            // Zero or negative width yields an empty string rather than letting the String
            // constructor throw on a negative count.
            if (columnWidth > 0)
            {
                char lineChar = IsHorizontalEdgeEnable(top, bottom) ? this.edges.Horizontal : ' ';
                return new String(lineChar, columnWidth);
            }
            return String.Empty;
        }
        /// <summary>
        /// Returns symbol for cross of cells.
        /// </summary>
        /// <param name="topLeft">Top left cell.</param>
        /// <param name="topRight">Top right cell.</param>
        /// <param name="bottomLeft">Bottom left cell.</param>
        /// <param name="bottomRight">Bottom right cell.</param>
        /// <returns>Symbol for cross of cells.</returns>
        public char GetCross(TableCell topLeft, TableCell topRight, TableCell bottomLeft, TableCell bottomRight)
        {
            // Each flag says whether a line leaves this junction in that direction: left and right
            // come from horizontal edges between vertically stacked cells, top and bottom from
            // vertical edges between side-by-side cells.
            bool left = !AreCellEquals(topLeft, bottomLeft) && IsHorizontalEdgeEnable(topLeft, bottomLeft);
            bool top = !AreCellEquals(topLeft, topRight) && IsVerticalEdgeEnable(topLeft, topRight);
            bool right = !AreCellEquals(topRight, bottomRight) && IsHorizontalEdgeEnable(topRight, bottomRight);
            bool bottom = !AreCellEquals(bottomLeft, bottomRight) && IsVerticalEdgeEnable(bottomLeft, bottomRight);

            // Order matters: three- and four-way junctions first, then corners, then straight
            // runs. The sets do not overlap, but a single-direction or empty junction matches none
            // and ends up as a space.
            char result = this.intersections.CheckIntersection(left, top, right, bottom);
            if (result == '\0')
            {
                result = this.angles.CheckAngle(left, top, right, bottom);
            }
            if (result == '\0')
            {
                result = this.edges.CheckEdge(left, top, right, bottom);
            }
            return result == '\0' ? ' ' : result;
        }

        /// <summary>
        /// With cell borders disabled, an edge exists whenever at least one side has a cell, so
        /// outer frame lines still draw; with them enabled, either cell's facing border is enough.
        /// </summary>
        private bool IsVerticalEdgeEnable(TableCell a, TableCell b)
        {
            bool aEnab = a != null && a.Borders.HasRight;
            bool bEnab = b != null && b.Borders.HasLeft;
            bool commonEnab = a != null || b != null;
            // Borders of the two cells are consulted only in cell-borders mode.
            if (!this.config.IsCellBordersEnabled) return commonEnab;
            return aEnab ? true : bEnab;
        }
        /// <summary>
        /// Same rule as the vertical case, using the upper cell's bottom and the lower cell's top
        /// border.
        /// </summary>
        private bool IsHorizontalEdgeEnable(TableCell a, TableCell b)
        {
            bool aEnab = a != null && a.Borders.HasBottom;
            bool bEnab = b != null && b.Borders.HasTop;
            bool commonEnab = a != null || b != null;
            if (!this.config.IsCellBordersEnabled) return commonEnab;
            return aEnab ? true : bEnab;
        }
    }
}
