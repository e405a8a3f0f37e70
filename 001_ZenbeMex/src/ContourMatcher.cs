/*
 * Looks for places where two cells can be merged. It scans each edge of one orientation whose span
 * lies within given limits and looks for cross edges of the other orientation near both of its
 * ends, on the same side. It then rejects the edge when a neighbouring parallel edge outranks it
 * by cskt() or when the two cross edges differ too much. For each edge that survives, GroupInfo
 * builds the enclosed rectangle and collects the edges inside it, and GroupRows turns that into a
 * ShapeBorderLayout. The edge lists come from the GridCalculatorBase methods eqqp() and eqqq().
 */
using System;
using System.Drawing;

internal sealed class ContourMatcher : GridCalculatorBase
{
    internal ContourMatcher(EdgeItemList parentRows, EdgeItemList allRows, PageLayout2 cell) : base(parentRows, allRows, cell)
    {
    }

    /// <param name="isVertical">Check vertical or horizontal merging</param>
    /// <param name="minLength">Minimal length of an edge</param>
    /// <param name="maxLength">Maximal length of an edge</param>
    /// <param name="margin">Margin</param>
    /// <returns>Merging findings</returns>
    internal CellBoxList FindMatches(bool isVertical, float minLength, float maxLength, float margin)
    {
        Segment3 cell1, intersectionC1, intersectionC2, neighbour;
        EdgeItemList wholeRow, curRowOverlapChecking;
        bool rChecking;
        CellBoxList result = new CellBoxList();

        // The orientation decides which list is scanned and which is cross-checked: the vertical
        // pass scans eqqp() and checks against eqqq(), and the horizontal pass swaps them.
        wholeRow = isVertical ? this.eqqp() : eqqq();
        curRowOverlapChecking = isVertical ? eqqq() : this.eqqp();

        for (int wholeRowI = 0; wholeRowI < wholeRow.Count; wholeRowI++)
        {
            cell1 = wholeRow[wholeRowI];
            // cskm() − cskl() is treated as the edge's span; an edge from 5 to 40 has span 35 and
            // is kept only when minLength ≤ 35 ≤ maxLength.
            if (cell1.cskm() - cell1.cskl() < minLength || cell1.cskm() - cell1.cskl() > maxLength)
                continue;

            rChecking = false;
            // dcqj reports through rChecking which side the cross edge found near the first end
            // lies on.
            intersectionC1 = curRowOverlapChecking.dcqj(new PointF(cell1.cskk(), cell1.cskl()), margin, ref rChecking);
            if (intersectionC1 == null)
                continue;

            bool cell2RChecking = false;
            intersectionC2 = curRowOverlapChecking.dcqj(new PointF(cell1.cskk(), cell1.cskm()), margin, ref cell2RChecking);
            // Both cross edges must report the same side flag, otherwise the two ends do not bound
            // the same region.
            if (intersectionC2 == null || cell2RChecking != rChecking)
                continue;

            PointF cell1RPoint, cell1LPoint;

            // The side flag picks which end of each cross edge is used as a corner: the cskm() end
            // when the flag is set, the cskl() end otherwise.
            cell1RPoint = rChecking ? new PointF(intersectionC1.cskk(), intersectionC1.cskm()) : new PointF(intersectionC1.cskk(), intersectionC1.cskl());
            cell1LPoint = rChecking ? new PointF(intersectionC2.cskk(), intersectionC2.cskm()) : new PointF(intersectionC2.cskk(), intersectionC2.cskl());

            bool neighbourChecking = false;
            // The edge is skipped when a parallel edge at the first corner ends within margin of
            // the second corner, or has a larger cskt() than the scanned edge. In that case the
            // merge belongs to that neighbour.
            neighbour = wholeRow.dcqj(cell1RPoint, margin, ref neighbourChecking);
            if (neighbour != null && (Math.Abs(cell1LPoint.X - neighbour.cskm()) <= margin && Math.Abs(cell1LPoint.Y - neighbour.cskk()) <= margin || neighbour.cskt() > cell1.cskt()))
                continue;

            // The neighbour at the second corner is checked only for a larger cskt().
            neighbour = wholeRow.dcqj(cell1LPoint, margin, ref neighbourChecking);
            if (neighbour != null && neighbour.cskt() > cell1.cskt())
                continue;

            // The two cross edges must be comparable: 10 / 20 = 0.5 passes, while 10 / 30 ≈ 0.33
            // is rejected.
            float currentRelation = intersectionC1.cskt() / intersectionC2.cskt();
            if (!(currentRelation >= 0.4f && currentRelation <= 2.5f))
                continue;

            EdgeStyleResult<RectangleF, EdgeItemList, EdgeItemList> info = GroupInfo(intersectionC1, intersectionC2, cell1, cell1RPoint, cell1LPoint, wholeRow, curRowOverlapChecking, margin);

            // GroupRows takes intersectionC1 and intersectionC2 as its cell1 and cell2, and the
            // scanned edge as cell0.
            ShapeBorderLayout layout = GroupRows(info, isVertical, rChecking, intersectionC1, intersectionC2, cell1, margin);
            if (layout != null)
                result.Add(layout);
        }

        return result;
    }

    /// <summary>
    /// Computes the region between the cells and the edges inside it.
    /// </summary>
    private static EdgeStyleResult<RectangleF, EdgeItemList, EdgeItemList> GroupInfo(Segment3 intersectionC1, Segment3 intersectionC2, Segment3 cell1, PointF cell1RPoint, PointF cell1LPoint, EdgeItemList wholeRow, EdgeItemList curRowOverlapChecking, float margin)
    {
        // The rectangle's far side is taken from the corner of whichever cross edge has the larger
        // cskt().
        float bound = intersectionC1.cskt() > intersectionC2.cskt() ? cell1RPoint.Y : cell1LPoint.Y;
        float top = Math.Min(cell1.cskk(), bound);
        float bottom = Math.Max(cell1.cskk(), bound);
        // The rectangle runs from the scanned edge's cskl() to the second corner's X, and between
        // the smaller and the larger of the edge's cskk() and that bound.
        RectangleF wholeFor3Points = RectangleF.FromLTRB(cell1.cskl(), top, cell1LPoint.X, bottom);

        // Each list is queried with one axis range shrunk by 2 × margin at both ends, plus ±margin
        // windows around the rectangle's two opposite sides. Edges lying on the rectangle's
        // corners are thereby kept out of the range.
        EdgeItemList wholeWithout2Points = wholeRow.dcqj(top + margin * 2f, bottom - margin * 2f, wholeFor3Points.Left - margin, wholeFor3Points.Left + margin, wholeFor3Points.Right - margin, wholeFor3Points.Right + margin, 0f);
        EdgeItemList curWithout2Points = curRowOverlapChecking.dcqj(wholeFor3Points.Left + margin * 2f, wholeFor3Points.Right - margin * 2f, wholeFor3Points.Top - margin, wholeFor3Points.Top + margin, wholeFor3Points.Bottom - margin, wholeFor3Points.Bottom + margin, 0f);

        return new EdgeStyleResult<RectangleF, EdgeItemList, EdgeItemList>(wholeFor3Points, wholeWithout2Points, curWithout2Points);
    }

    /// <summary>
    /// Builds the merge layout if the edges around the region are similar enough.
    /// </summary>
    private ShapeBorderLayout GroupRows(EdgeStyleResult<RectangleF, EdgeItemList, EdgeItemList> d, bool isVertical, bool direction, Segment3 cell1, Segment3 cell2, Segment3 cell0, float margin)
    {
        EdgeStyleResult<RectangleF, EdgeItemList, EdgeItemList> info = d;
        RectangleF borderB = info.aluh;
        EdgeItemList wholeWithout2Points = info.alui;
        EdgeItemList curWithout2Points = info.aluj;

        // The result is the mean cskn() over the three bounding edges and every inner edge. For
        // example, values 2, 2, 2 and one inner edge of 2 give 8 / 4 = 2.
        float distance = cell1.cskn() + cell2.cskn() + cell0.cskn();
        foreach (Segment3 cellUp in wholeWithout2Points)
        {
            distance += cellUp.cskn();
        }
        foreach (Segment3 cellDown in curWithout2Points)
        {
            distance += cellDown.cskn();
        }

        distance /= 3 + wholeWithout2Points.Count + curWithout2Points.Count;

        // Without any inner edge, or with a mean of at most 1e-10, no layout is built and null is
        // returned.
        if (wholeWithout2Points.Count > 0 || curWithout2Points.Count > 0)
        {
            if (distance > 1e-10f)
            {
                // The side flag decides whether cell0 takes the second or the fourth border slot
                // of the layout.
                Segment3 cell2B = direction ? cell0 : null;
                Segment3 cell1B = direction ? null : cell0;
                EdgeItemList edgeListC;
                if (isVertical)
                {
                    edgeListC = this.eqqp(borderB, margin, true);
                    return new ShapeBorderLayout(cell1, cell2B, cell2, cell1B, borderB, wholeWithout2Points, curWithout2Points, edgeListC, float.NaN);
                }

                // In the horizontal pass the rectangle is transposed by swapping X with Y and
                // width with height. The two lists and the cell slots are also swapped, so the
                // layout is always stated in vertical terms.
                RectangleF rectB = RectangleF.FromLTRB(borderB.Top, borderB.Left, borderB.Bottom, borderB.Right);
                EdgeItemList edgeListR = this.eqqp(rectB, margin, true);
                return new ShapeBorderLayout(cell2B, cell1, cell1B, cell2, rectB, curWithout2Points, wholeWithout2Points, edgeListR, float.NaN);
            }
        }
        return null;
    }
}
