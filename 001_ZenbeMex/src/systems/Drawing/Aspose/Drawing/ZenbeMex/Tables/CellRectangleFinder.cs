/*
 * Detects candidate table cells from line segments. FindCells walks the lines of one orientation
 * and keeps those whose two endpoints each meet a crossing line at the same end of that line. For
 * each such line it rejects the case where a parallel line already joins the far ends of the two
 * crossing lines, and the case where the two crossing lines differ too much by Y(). GetCellBounds
 * then builds the cell's rectangle and collects the lines inside it. CreateCell turns this into a
 * bUB, or returns null.
 */
using System;
using System.Drawing;

namespace systems.Drawing.Aspose.Drawing.ZenbeMex.Tables
{
    internal sealed class CellRectangleFinder : WU2
    {
        internal CellRectangleFinder(nUB d, nUB v, LUj c)
            : base(d, v, c)
        {
        }

        internal OUB FindCells(bool vertical, float minLength, float maxLength, float tolerance)
        {
            lUn line;
            lUn startCross;
            lUn endCross;
            lUn neighbour;
            nUB lines;
            int i;
            bool startAtEnd;
            nUB crossLines;
            OUB result;
            // Vertical mode walks t() and crosses with n(); horizontal mode swaps the two sets.
            lines = ((!vertical) ? this.n() : this.t());
            crossLines = (vertical ? this.n() : this.t());
            result = new OUB();
            for (i = 0; i < lines.Count; i++)
            {
                line = lines[i];
                // Length is e() minus g(), and both limits are inclusive.
                if (line.e() - line.g() < minLength || line.e() - line.g() > maxLength)
                {
                    continue;
                }
                startAtEnd = false;
                startCross = crossLines.c(new PointF(line.u(), line.g()), tolerance, ref startAtEnd);
                if (startCross == null)
                {
                    continue;
                }
                bool endAtEnd = false;
                endCross = crossLines.c(new PointF(line.u(), line.e()), tolerance, ref endAtEnd);
                // Both crossing lines must meet this line at the same end of themselves (both at
                // start or both at end), so they extend to the same side.
                if (endCross == null || endAtEnd != startAtEnd)
                {
                    continue;
                }
                // These points are the crossing lines' g or e coordinates, picked by which end
                // matched, and then compared against the parallel lines.
                PointF pointF = ((!startAtEnd) ? new PointF(startCross.u(), startCross.g()) : new PointF(startCross.u(), startCross.e()));
                PointF pointF2 = ((!startAtEnd) ? new PointF(endCross.u(), endCross.g()) : new PointF(endCross.u(), endCross.e()));
                bool neighbourAtEnd = false;
                neighbour = lines.c(pointF, tolerance, ref neighbourAtEnd);
                // Skips the line if a parallel line near pointF already reaches pointF2 within
                // tolerance, or if that line has a larger Y() than this one.
                if (neighbour != null && ((Math.Abs(pointF2.X - neighbour.e()) <= tolerance && Math.Abs(pointF2.Y - neighbour.u()) <= tolerance) || neighbour.Y() > line.Y()))
                {
                    continue;
                }
                neighbour = lines.c(pointF2, tolerance, ref neighbourAtEnd);
                if (neighbour != null && neighbour.Y() > line.Y())
                {
                    continue;
                }
                // Keeps the pair only when the ratio of their Y() values lies in [0.4, 2.5]. For
                // example, 10/20 = 0.5 passes, but 10/30 ≈ 0.33 fails.
                float ratio = startCross.Y() / endCross.Y();
                if (ratio >= 0.4f && ratio <= 2.5f)
                {
                    (RectangleF, nUB, nUB) tuple = GetCellBounds(startCross, endCross, line, pointF, pointF2, lines, crossLines, tolerance);
                    bUB cell = CreateCell(tuple, vertical, startAtEnd, startCross, endCross, line, tolerance);
                    if (cell != null)
                    {
                        result.Add(cell);
                    }
                }
            }
            return result;
        }

        private static (RectangleF, nUB, nUB) GetCellBounds(lUn firstSide, lUn secondSide, lUn baseLine, PointF firstEnd, PointF secondEnd, nUB baseLines, nUB crossLines, float tolerance)
        {
            RectangleF rect;
            nUB innerBaseLines;
            nUB innerCrossLines;
            // Takes the far coordinate from the side with the larger Y(), so the rectangle spans
            // the longer side.
            float val = ((!(firstSide.Y() > secondSide.Y())) ? secondEnd.Y : firstEnd.Y);
            float val2 = Math.Min(baseLine.u(), val);
            float val3 = Math.Max(baseLine.u(), val);
            rect = RectangleF.FromLTRB(baseLine.g(), val2, secondEnd.X, val3);
            // Inner lines must lie at least 2×tolerance inside the edges, and their ends are
            // matched within ±tolerance of the left and right edges.
            innerBaseLines = baseLines.t(val2 + tolerance * 2f, val3 - tolerance * 2f, rect.Left - tolerance, rect.Left + tolerance, rect.Right - tolerance, rect.Right + tolerance, 0f);
            innerCrossLines = crossLines.t(rect.Left + tolerance * 2f, rect.Right - tolerance * 2f, rect.Top - tolerance, rect.Top + tolerance, rect.Bottom - tolerance, rect.Bottom + tolerance, 0f);
            return (rect, innerBaseLines, innerCrossLines);
        }

        private bUB CreateCell((RectangleF rect, nUB r1, nUB r2) bounds, bool vertical, bool atEnd, lUn firstSide, lUn secondSide, lUn baseLine, float tolerance)
        {
            (RectangleF, nUB, nUB) tuple = bounds;
            RectangleF item = tuple.Item1;
            nUB item2 = tuple.Item2;
            nUB item3 = tuple.Item3;
            // Averages N() over the three bounding lines and all inner lines. For example, a sum
            // of 6 with one inner line gives 6/4 = 1.5.
            float num = firstSide.N() + secondSide.N() + baseLine.N();
            foreach (lUn item4 in item2)
            {
                num += item4.N();
            }
            foreach (lUn item5 in item3)
            {
                num += item5.N();
            }
            num /= 3 + item2.Count + item3.Count;
            // A cell needs at least one inner line and a mean N() above 1E-10.
            if ((item2.Count > 0 || item3.Count > 0) && num > 1E-10f)
            {
                lUn endLine = (atEnd ? baseLine : null);
                lUn startLine = (atEnd ? null : baseLine);
                // Horizontal mode swaps X and Y in the rectangle before calling m(), and the same
                // swap is applied to the rectangle passed to bUB.
                nUB innerLines = (vertical ? this.m(item, tolerance, true) : this.m(RectangleF.FromLTRB(item.Top, item.Left, item.Bottom, item.Right), tolerance, true));
                return (!vertical) ? new bUB(endLine, firstSide, startLine, secondSide, RectangleF.FromLTRB(item.Top, item.Left, item.Bottom, item.Right), item3, item2, innerLines, float.NaN) : new bUB(firstSide, endLine, secondSide, startLine, item, item2, item3, innerLines, float.NaN);
            }
            return null;
        }
    }
}
