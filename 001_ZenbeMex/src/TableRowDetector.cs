/*
 * Finds candidate table regions on a page from horizontal and vertical ruling edges. FindRowGroups
 * scans horizontal edges in list order. For each edge of acceptable length, it gathers later edges
 * whose start and end stay within tolerance of it until one fails IsRowCandidate, and a large
 * enough run yields a region from the first edge to the last gathered one. TryAddRowGroup keeps
 * that region only if several tests pass: crossing vertical edges line up, every text run it
 * touches lies inside it, at least ten runs do, it has inner rows or columns, and any large gap
 * between rows holds enough text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class TableRowDetector : GridCalculatorBase
{
    internal TableRowDetector(EdgeItemList horizontalEdges, EdgeItemList verticalEdges, PageLayout2 layout) : base(horizontalEdges, verticalEdges, layout)
    {
    }

    internal CellBoxList FindRowGroups(float minLength, float maxLength, float tolerance)
    {
        // Fewer than two edges cannot bound a region, so an empty list is returned.
        if (this.GetHorizontalEdges().Count < 2)
        {
            return new CellBoxList();
        }
        CellBoxList result = new CellBoxList();
        Segment3 edge;
        // Marks edges already absorbed into an earlier group so that they never start a group of
        // their own.
        bool[] used = new bool[this.GetHorizontalEdges().Count];
        EdgeItemList group = new EdgeItemList();
        for (int i = 0; i < this.GetHorizontalEdges().Count; i++)
        {
            edge = this.GetHorizontalEdges()[i];
            // Only the starting edge must fall between minLength and maxLength; later edges need
            // only reach minLength.
            if (!(edge.GetLength() < minLength) && !(edge.GetLength() > maxLength) && !used[i])
            {
                group.Clear();
                for (int j = i + 1; j < this.GetHorizontalEdges().Count; j++)
                {
                    Segment3 next = this.GetHorizontalEdges()[j];
                    // Shorter edges are passed over without ending the run.
                    if (!(next.GetLength() < minLength))
                    {
                        // An edge whose ends drift more than tolerance from the starting edge ends
                        // the scan. With tolerance 1 and ends at 10 and 200, ends at 10.5 and
                        // 199.2 are accepted, but a start of 12 is not.
                        if (Math.Abs(next.GetStart() - edge.GetStart()) > tolerance || Math.Abs(next.GetEnd() - edge.GetEnd()) > tolerance)
                        {
                            break;
                        }
                        // The band runs from the starting edge's position to the candidate's
                        // position across the candidate's horizontal extent.
                        RectangleF band = RectangleF.FromLTRB(next.GetStart(), edge.GetPosition(), next.GetEnd(), next.GetPosition());
                        if (!this.IsRowCandidate(band))
                        {
                            break;
                        }
                        group.Add(next);
                        used[j] = true;
                    }
                }
                // group holds only the edges after the starting one, so a count of at least two
                // means at least three edges in total.
                if (group.Count >= 2)
                {
                    // The last gathered edge becomes the bottom of the region.
                    Segment3 last = group[group.Count - 1];
                    this.TryAddRowGroup(edge, last, result, tolerance);
                }
            }
        }
        return result;
    }

    private bool AreEdgesAligned(Segment3 top, Segment3 bottom, EdgeItemList verticalEdges, float tolerance)
    {
        // With no crossing vertical edges, the alignment test passes.
        if (verticalEdges.Count == 0)
        {
            return true;
        }
        // Otherwise there must be at least two verticals, and the first must start within
        // tolerance of the top edge and end before the midpoint. For a top at 100 and a bottom at
        // 300, it must end before 200.
        if (verticalEdges.Count > 1 && verticalEdges[0].GetEnd() < (bottom.GetPosition() + top.GetPosition()) / 2f && Math.Abs(verticalEdges[0].GetStart() - top.GetPosition()) <= tolerance)
        {
            // Every other vertical must match the first one's start and end within tolerance.
            for (int i = 1; i < verticalEdges.Count; i++)
            {
                if (Math.Abs(verticalEdges[0].GetStart() - verticalEdges[i].GetStart()) > tolerance || Math.Abs(verticalEdges[0].GetEnd() - verticalEdges[i].GetEnd()) > tolerance)
                {
                    return false;
                }
            }
            return true;
        }
        // A single vertical edge, or a first one that fails those tests, rejects the region.
        return false;
    }

    private bool ContainsEnoughText(RectangleF area)
    {
        List<RectangleF> inside = new List<RectangleF>();
        // Runs may extend up to 0.3 past each side and still count as inside.
        RectangleF inflated = RectangleF.Inflate(area, 0.3f, 0.3f);
        foreach (Item2 run in this.GetPageLayout().GetTextRuns())
        {
            RectangleF runBounds = run.GetBounds();
            // Only runs overlapping the area are considered; a run that merely touches an edge
            // does not count.
            if (!(runBounds.Right <= area.Left) && !(runBounds.Left >= area.Right) && !(runBounds.Bottom <= area.Top) && !(runBounds.Top >= area.Bottom))
            {
                if (runBounds.Left >= inflated.Left && runBounds.Right <= inflated.Right && runBounds.Top >= inflated.Top && runBounds.Bottom <= inflated.Bottom)
                {
                    inside.Add(runBounds);
                }
                else
                {
                    // A run that overlaps the area but extends beyond the inflated bounds rejects
                    // the area at once.
                    return false;
                }
            }
        }
        // At least ten runs must lie inside.
        return inside.Count >= 10;
    }

    private bool AreGapsFilled(RectangleF area, EdgeItemList rows)
    {
        int i;
        // Only gaps taller than half the page height need text. On an 800-high page, a gap of 450
        // is checked and a gap of 300 is not.
        float maxGap = this.GetPageLayout().GetHeight() * 0.5f;
        if (rows.Count > 0)
        {
            float lastPosition = rows.Last().GetPosition();
            float previous;
            float firstPosition = rows[0].GetPosition();
            // Checks the strip above the first row edge and the strip below the last one.
            if (firstPosition - area.Top > maxGap && !this.ContainsEnoughText(new RectangleF(area.X, area.Y, area.Width, firstPosition - area.Top)) || area.Bottom - lastPosition > maxGap && !this.ContainsEnoughText(new RectangleF(area.X, lastPosition, area.Width, area.Bottom - lastPosition)))
            {
                return false;
            }
            for (i = 1; i < rows.Count; i++)
            {
                float current = rows[i].GetPosition();
                previous = rows[i - 1].GetPosition();
                RectangleF gap = new RectangleF(area.X, previous, area.Width, current - previous);
                if (current - previous > maxGap && !this.ContainsEnoughText(gap))
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void TryAddRowGroup(Segment3 top, Segment3 bottom, CellBoxList result, float tolerance)
    {
        // Gathers vertical edges using bounds taken from the top edge's span, widened by
        // tolerance, and from the top and bottom positions, widened by twice tolerance.
        EdgeItemList crossing = this.GetVerticalEdges().Filter(top.GetStart() - tolerance, top.GetEnd() + tolerance, float.MinValue, bottom.GetPosition() - tolerance * 2f, top.GetPosition() + tolerance * 2f, float.MaxValue, 0f);
        if (this.AreEdgesAligned(top, bottom, crossing, tolerance))
        {
            // The region runs from the top edge's start and position to the bottom edge's end and
            // position.
            RectangleF bounds = RectangleF.FromLTRB(top.GetStart(), top.GetPosition(), bottom.GetEnd(), bottom.GetPosition());
            if (!this.ContainsEnoughText(bounds))
            {
                return;
            }
            // Rows are horizontal edges and columns are vertical edges selected with bounds around
            // the region, widened by tolerance or twice tolerance. At least one of either is
            // required below.
            EdgeItemList rows = this.GetHorizontalEdges().Filter(bounds.Top - tolerance * 2f, bounds.Bottom + tolerance * 2f, bounds.Left - tolerance, bounds.Left + tolerance, bounds.Right - tolerance, bounds.Right + tolerance, 0f);
            EdgeItemList columns = this.GetVerticalEdges().Filter(bounds.Left + tolerance * 2f, bounds.Right - tolerance * 2f, bounds.Top - tolerance, bounds.Top + tolerance, bounds.Bottom - tolerance, bounds.Bottom + tolerance, 0f);
            if (Enumerable.Any(rows) || Enumerable.Any(columns))
            {
                if (this.AreGapsFilled(bounds, rows))
                {
                    EdgeItemList inner = this.GetHorizontalEdges(bounds, tolerance, true);
                    result.Add(new ShapeBorderLayout(null, top, null, bottom, bounds, rows, columns, inner, float.NaN));
                }
            }
        }
    }
}
