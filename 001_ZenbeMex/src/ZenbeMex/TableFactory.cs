/*
 * Finds rectangular cells in a drawing made of horizontal and vertical line segments. ExtractCells
 * starts a search from each horizontal line not yet visited. TraverseLines and
 * TraverseCandidateLines then walk depth-first across crossing perpendicular lines, growing a
 * bounding rectangle as they go. Visited flags for both directions are shared across all searches
 * in one call, so a line reached by one search never starts another. Groups whose size passes the
 * filters have their inner lines gathered, and white lines at zero coordinates are dropped.
 * ExtractCell then builds the CellBase from the bounds, border lines and inner lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZenbeMex
{
    /// <summary>
    /// Contains logic for extracting cells and tables from DML formatted table.
    /// </summary>
    sealed class TableFactory : TableFactoryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableFactory"/> class using specified
        /// horizontal path, vertical path and color component.
        /// </summary>
        internal TableFactory(MagnitudeLineCollection horzMagnitudeLineCollection, MagnitudeLineCollection vertMagnitudeLineCollection,
            ColorLineCollection colorLineCollection)
            : base(horzMagnitudeLineCollection, vertMagnitudeLineCollection, colorLineCollection)
        {
        }

        /// <summary>
        /// Extracts cells and tables parameters from DML formatted table.
        /// </summary>
        /// <param name="borderWidth">Width of the table border.</param>
        /// <param name="minCellSize">Minimum size of the table cell.</param>
        /// <param name="maxCellSize">Maximum size of the table cell.</param>
        /// <param name="borderOffset">Allowed tolerance for floating point comparision of positions of the border lines.</param>
        /// <returns>Returns cells and tables.</returns>
        internal CellCollection ExtractCells(float borderWidth, float minCellSize, float maxCellSize, float borderOffset)
        {
            // If either direction has no lines there is nothing to intersect, so the result stays
            // empty.
            CellCollection cellCollection = new CellCollection();
            if (HorzMagnitudeLineCollection.Count == 0 || VertMagnitudeLineCollection.Count == 0)
            {
                return cellCollection;
            }

            // These flags are indexed like their collections and persist across every traversal in
            // this call.
            bool[] isMarkedHorz = new bool[HorzMagnitudeLineCollection.Count];
            bool[] isMarkedVert = new bool[VertMagnitudeLineCollection.Count];

            for (int loop = 0; loop < HorzMagnitudeLineCollection.Count; loop++)
            {
                if (!isMarkedHorz[loop])
                {
                    // These are the union bounds of all lines reachable from this starting line
                    // through crossings.
                    RectangleF cellBounds = TraverseLines(borderWidth, isMarkedHorz, isMarkedVert, loop);
                    SizeF cellBoundsSize = cellBounds.Size;

                    // Width must lie within minCellSize to maxCellSize inclusive, while height
                    // only has to exceed borderOffset. The test applies to the whole connected
                    // group found by the traversal.
                    if (cellBoundsSize.Width >= minCellSize &&
                        cellBoundsSize.Width <= maxCellSize &&
                        cellBoundsSize.Height > borderOffset)
                    {
                        // horizontal intersection lines
                        MagnitudeLineCollection hintx = HorzMagnitudeLineCollection.GetMagnitudeLineCollection(
                            cellBounds.Top + borderOffset * 2, cellBounds.Bottom - borderOffset * 2, cellBounds.Left - borderOffset,
                            cellBounds.Left + borderOffset, cellBounds.Right - borderOffset, cellBounds.Right + borderOffset, minMagnitudeLength: -1e-10f);
                        // Removal happens before the count check below, so dropped lines cannot
                        // help reach the two-line minimum.
                        RemoveInvisible(hintx);

                        // vertical intersection lines
                        MagnitudeLineCollection vintx = VertMagnitudeLineCollection.GetMagnitudeLineCollection(
                            cellBounds.Left + borderOffset * 2, cellBounds.Right - borderOffset * 2, cellBounds.Top - borderOffset,
                            cellBounds.Top + borderOffset, cellBounds.Bottom - borderOffset, cellBounds.Bottom + borderOffset, minMagnitudeLength: -1e-10f);
                        RemoveInvisible(vintx);

                        // intersect intersection lines
                        if (hintx.Count >= 2 && vintx.Count >= 2)
                        {
                            // A cell needs at least two remaining lines in each direction.
                            cellCollection.Add(ExtractCell(cellBounds, hintx, vintx, borderOffset));
                        }
                    }
                }
            }

            return cellCollection;
        }

        private CellBase ExtractCell(RectangleF cellBounds, MagnitudeLineCollection hintx, MagnitudeLineCollection vintx,
            float borderOffset)
        {
            // The four border lines are looked up near the top, bottom, left and right edges of
            // the bounds. FirstOrDefault gives the default value when nothing lies within
            // borderOffset of an edge.
            MagnitudeLine le =
                HorzMagnitudeLineCollection.GetMagnitudeLineCollection(cellBounds.Top - borderOffset, cellBounds.Top + borderOffset,
                    cellBounds.Left - borderOffset, cellBounds.Left + borderOffset, cellBounds.Right - borderOffset,
                    cellBounds.Right + borderOffset, 0.0f).FirstOrDefault();
            MagnitudeLine he =
                HorzMagnitudeLineCollection.GetMagnitudeLineCollection(cellBounds.Bottom - borderOffset, cellBounds.Bottom + borderOffset,
                    cellBounds.Left - borderOffset, cellBounds.Left + borderOffset, cellBounds.Right - borderOffset,
                    cellBounds.Right + borderOffset, 0.0f).FirstOrDefault();
            MagnitudeLine te =
                VertMagnitudeLineCollection.GetMagnitudeLineCollection(cellBounds.Left - borderOffset, cellBounds.Left + borderOffset,
                    cellBounds.Top - borderOffset, cellBounds.Top + borderOffset, cellBounds.Bottom - borderOffset, cellBounds.Bottom + borderOffset,
                    0.0f).FirstOrDefault();
            MagnitudeLine ve =
                VertMagnitudeLineCollection.GetMagnitudeLineCollection(cellBounds.Right - borderOffset, cellBounds.Right + borderOffset,
                    cellBounds.Top - borderOffset, cellBounds.Top + borderOffset, cellBounds.Bottom - borderOffset, cellBounds.Bottom + borderOffset,
                    0.0f).FirstOrDefault();
            MagnitudeLineCollection intx = GetIntersectionLines(cellBounds, borderOffset, true);

            // The left-edge line is passed positionally as the first argument, while the other
            // three edges are passed by name.
            return new CellBase(te, lineBottom: he, lineRight: ve, lineTop: le,
                bounds: cellBounds, verticalLines: vintx, horizontalLines: hintx,
                intersectionLines: intx, gridSpacing: float.NaN);
        }

        private RectangleF TraverseLines(float borderWidth, bool[] isMarkedHorz, bool[] isMarkedVert, int index)
        {
            // Graph traversal method for finding bounds
            RectangleF cellBounds = new RectangleF(HorzMagnitudeLineCollection[index].Start, HorzMagnitudeLineCollection[index].Value,
                HorzMagnitudeLineCollection[index].Magnitude, 0.0f);

            // stack containing nodes, true is H node, false is V node
            Stack<Tuple<bool, int>> v = new Stack<Tuple<bool, int>>();

            // We start at a H node and go left to right
            v.Push(new Tuple<bool, int>(true, index));
            // Each popped node is one line. The search finds the perpendicular lines that cross it
            // and pushes those not yet marked. It stops once no unexplored crossings remain.
            while (v.Count > 0)
            {
                Tuple<bool, int> node = v.Pop();
                int i = node.Item2;
                bool isHorz = node.Item1;
                // localLines holds the direction being searched, which is perpendicular to the
                // popped line. remoteLines holds the popped line's own direction.
                MagnitudeLineCollection localLines = isHorz
                    ? VertMagnitudeLineCollection
                    : HorzMagnitudeLineCollection;
                MagnitudeLineCollection remoteLines = isHorz
                    ? HorzMagnitudeLineCollection
                    : VertMagnitudeLineCollection;
                // The search window is derived from the popped line. It is shrunk by borderWidth
                // at each end along the line, and it extends borderWidth on either side of the
                // line's Value.
                List<int> candidates = localLines.GetIntersectingIndexes(remoteLines[i].Start + borderWidth,
                    remoteLines[i].End - borderWidth, float.MinValue, remoteLines[i].Value - borderWidth,
                    remoteLines[i].Value + borderWidth, float.MaxValue);

                // The marks array must match the candidates' direction, so popping a horizontal
                // line uses the vertical marks. New nodes get the opposite orientation flag.
                cellBounds = TraverseCandidateLines(localLines, candidates, isHorz ? isMarkedVert : isMarkedHorz, v, cellBounds,
                    !isHorz);
            }

            return cellBounds;
        }

        private static RectangleF TraverseCandidateLines(MagnitudeLineCollection horzMagnitudeLineCollection, List<int> candidates,
            bool[] isMarked, Stack<Tuple<bool, int>> stack, RectangleF cellBounds, bool isNewNodeHorz)
        {
            foreach (int candidateIndex in candidates)
            {
                // Each candidate is marked before it is pushed, and marks are never cleared. This
                // means each candidate line is pushed at most once per ExtractCells call, which
                // guarantees the loop ends.
                if (!isMarked[candidateIndex])
                {
                    isMarked[candidateIndex] = true;
                    stack.Push(new Tuple<bool, int>(isNewNodeHorz, candidateIndex));

                    MagnitudeLine magnitudeLine = horzMagnitudeLineCollection[candidateIndex];
                    // The segment becomes a zero-thickness rectangle. A horizontal line spans
                    // Start to End in x at y = Value; a vertical line spans Start to End in y at x
                    // = Value.
                    RectangleF tempBounds = isNewNodeHorz
                        ? RectangleF.FromLTRB(magnitudeLine.Start, magnitudeLine.Value, magnitudeLine.End, magnitudeLine.Value)
                        : RectangleF.FromLTRB(magnitudeLine.Value, magnitudeLine.Start, magnitudeLine.Value, magnitudeLine.End);
                    // Bounds with no size are replaced instead of unioned, since a union would
                    // stretch them toward that point. Example: empty bounds at (0, 0) united with
                    // a line from (10, 5) to (20, 5) would span x 0 to 20, whereas replacement
                    // gives 10 to 20.
                    cellBounds = cellBounds.Width <= 1e-10f && cellBounds.Height <= 1e-10f
                        ? tempBounds
                        : RectangleF.Union(cellBounds, tempBounds);
                }
            }

            return cellBounds;
        }

        private static void RemoveInvisible(MagnitudeLineCollection lc)
        {
            // Iterating backward keeps RemoveAt from shifting the indices still to be visited.
            int i = lc.Count;
            while (--i >= 0)
            {
                MagnitudeLine le = lc[i];
                // A line is removed only when it is white and its Value or Start lies within 1e-10
                // of zero. All other lines are kept.
                if (le.Color == Color.White)
                {
                    if (Math.Abs(le.Value) <= 1e-10f || Math.Abs(le.Start) <= 1e-10f)
                    {
                        lc.RemoveAt(i);
                    }
                }
            }
        }
    }
}
