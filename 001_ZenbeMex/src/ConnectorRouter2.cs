/*
 * Finds rectangular frames made of a horizontal segment, two vertical segments found near its two
 * ends, and a horizontal segment joining the far ends of those verticals, and turns each frame
 * into a ShapeBorderLayout entry. CollectBridges searches the base class's horizontal and vertical
 * segment lists and passes each frame to BuildModifications. BuildModifications averages the
 * border thickness and looks for inner segments. A frame with inner lines is recorded directly,
 * while a frame with only zero-thickness inner verticals goes to BuildNewRowModification, which
 * uses the layout's text runs to find a bound and builds a new frame from fresh segments. Every
 * result is added to the one CellBoxList that CollectBridges returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class ConnectorRouter2 : GridCalculatorBase
{
    internal ConnectorRouter2(EdgeItemList graph1, EdgeItemList graph2, PageLayout2 layout) : base(graph1, graph2, layout)
    {
    }

    /// <summary>
    /// Constant gap added after the last absorbed text line by the single-rectangle
    /// IndexOfTopBoundRectangless overload.
    /// </summary>
    internal float LineSpacing()
    {
        return 1f;
    }

    internal CellBoxList CollectBridges(float y0, float y1, float tolerance)
    {
        CellBoxList u = new CellBoxList();
        foreach (Segment3 v0 in HorizontalSegments())
        {
            // Only horizontal segments whose length lies within y0 to y1, both ends included, can
            // be a frame's base.
            if (v0.Length() < y0 || v0.Length() > y1)
            {
                continue;
            }

            // Candidates for the side at v0's start, with windows centred on v0.Start() and
            // v0.Position() and a range that begins 10 units past v0.Position(); if either side
            // has no candidate, the segment is skipped.
            EdgeItemList n1 = VerticalSegments().Search(v0.Start() - tolerance, v0.Start() + tolerance, v0.Position() - tolerance, v0.Position() + tolerance, v0.Position() + 10, float.MaxValue, 0f);
            if (n1.Count == 0)
            {
                continue;
            }

            EdgeItemList n2 = VerticalSegments().Search(v0.End() - tolerance, v0.End() + tolerance, v0.Position() - tolerance, v0.Position() + tolerance, v0.Position() + 10, float.MaxValue, 0f);
            if (n2.Count == 0)
            {
                continue;
            }

            foreach (Segment3 v1 in n1)
            {
                foreach (Segment3 v2 in n2)
                {
                    float t = Math.Min(v1.Length(), v2.Length());
                    // Both sides must end at about the same coordinate, within a quarter of the
                    // shorter side; for example, sides of length 40 and 60 allow a difference of
                    // 10.
                    if (!FloatComparer.AreEqual(v1.End(), v2.End(), t / 4))
                    {
                        continue;
                    }

                    // A horizontal segment near the shared end, reaching from v1 to v2, closes the
                    // frame; only the first match is used, passed with v1 as topLeft, v0 as
                    // bottomLeft, v2 as topRight and s[0] as bottomRight.
                    EdgeItemList s = HorizontalSegments().Search(v1.End() - tolerance, v1.End() + tolerance, v1.Position() - tolerance, v1.Position() + tolerance, v2.Position() - tolerance, v2.Position() + tolerance, 0f);
                    if (s.Count == 0)
                    {
                        continue;
                    }

                    BuildModifications(v1, v0, v2, s[0], u, tolerance);
                }
            }
        }

        return u;
    }

    /// <summary>
    /// Splits the frame at each deleted node in list order, each rectangle starting where the
    /// previous one ended, so N nodes give N+1 rectangles; for example, first at 0, nodes at 30 and
    /// 70, and last at 100 give widths 30, 40 and 30.
    /// </summary>
    private static List<RectangleF> BuildSafeZone(Segment3 first, Segment3 firstCounterpart, Segment3 last, Segment3 lastCounterpart, EdgeItemList deletedNodes)
    {
        List<RectangleF> rs = new List<RectangleF>();
        Segment3 tn = first;
        foreach (Segment3 n3 in deletedNodes)
        {
            rs.Add(new RectangleF(tn.Position(), firstCounterpart.Position(), n3.Position() - tn.Position(), lastCounterpart.Position() - firstCounterpart.Position()));
            tn = n3;
        }

        rs.Add(new RectangleF(tn.Position(), firstCounterpart.Position(), last.Position() - tn.Position(), lastCounterpart.Position() - firstCounterpart.Position()));
        return rs;
    }

    /// <summary>
    /// Returns the last segment in delta within tolerance of node's position, start and end, or
    /// node itself when none matches, so the caller always gets a segment.
    /// </summary>
    private static Segment3 TextNodeAboveOf(Segment3 node, EdgeItemList delta, float tolerance)
    {
        EdgeItemList deltas = delta.Search(node.Position() - tolerance, node.Position() + tolerance, node.Start() - tolerance, node.Start() + tolerance, node.End() - tolerance, node.End() + tolerance, float.Epsilon);
        if (deltas.Count <= 0)
        {
            return node;
        }
        return deltas[deltas.Count - 1];
    }

    private static IEnumerable<Segment3> GetDeltaNodes(EdgeItemList collection, float tolerance)
    {
        // Start and end are shifted back by tolerance, the position is kept, and position plus
        // tolerance is the fourth argument; ToList builds the copies once.
        return collection.Select(node => new Segment3(node.Start() - tolerance, node.End() - tolerance, node.Position(), node.Position() + tolerance)).ToList();
    }

    private static int IndexOfBigger(List<RectangleF> rectangles, RectangleF rectangle)
    {
        // Returns -1 when no rectangle qualifies; for example, a run with top 100 and height 20
        // matches the first rectangle whose top is 110 or more.
        return rectangles.FindIndex(item => item.Top - rectangle.Top >= rectangle.Height / 2);
    }

    private void BuildModifications(Segment3 topLeft, Segment3 bottomLeft, Segment3 topRight, Segment3 bottomRight, CellBoxList modifications, float tolerance)
    {
        RectangleF area = RectangleF.FromLTRB(bottomLeft.Start(), bottomLeft.Position(), topRight.Position(), bottomRight.Position());

        // Inner segments are those lying more than twice the tolerance inside the area that span
        // it from one border to the opposite one.
        EdgeItemList newbottomTextNode = HorizontalSegments().Search(bottomLeft.Position() + (tolerance * 2), bottomRight.Position() - (tolerance * 2), area.Left - tolerance, area.Left + tolerance, area.Right - tolerance, area.Right + tolerance, 0f);
        EdgeItemList NewTopTextNode = VerticalSegments().Search(area.Left + (tolerance * 2), area.Right - (tolerance * 2), area.Top - tolerance, area.Top + tolerance, area.Bottom - tolerance, area.Bottom + tolerance, 0f);
        float totalCounterpartHeight = topLeft.Thickness() + topRight.Thickness() + bottomLeft.Thickness() + bottomRight.Thickness();
        totalCounterpartHeight += newbottomTextNode.Sum(item => item.Thickness());
        totalCounterpartHeight += NewTopTextNode.Sum(item => item.Thickness());
        // For example, four borders of thickness 1 and one inner line of thickness 2 give 6 / 5 =
        // 1.2.
        totalCounterpartHeight /= 4 + newbottomTextNode.Count + NewTopTextNode.Count;
        if ((newbottomTextNode.Count > 0 || NewTopTextNode.Count > 0) && totalCounterpartHeight > 1e-010f)
        {
            modifications.Add(new ShapeBorderLayout(topLeft, bottomLeft, topRight, bottomRight, area, newbottomTextNode, NewTopTextNode, FindSegments(area, tolerance, true), float.NaN));
            return;
        }
        // This branch is reached only when the average is at most float.Epsilon, that is, zero
        // thickness, with inner verticals and no inner horizontals.
        if (newbottomTextNode.Count == 0 && NewTopTextNode.Count > 0 && totalCounterpartHeight <= float.Epsilon)
        {
            this.BuildNewRowModification(topLeft, bottomLeft, topRight, bottomRight, NewTopTextNode, modifications, tolerance);
        }
    }

    private void BuildNewRowModification(Segment3 topLeft, Segment3 bottomLeft, Segment3 topRight, Segment3 bottomRight, EdgeItemList NewTopTextNode, CellBoxList modifications, float tolerance)
    {
        List<RectangleF> safeZone = BuildSafeZone(topLeft, bottomLeft, topRight, bottomRight, NewTopTextNode);
        // Roles are shifted here: topLeft goes in as bottomleft, topRight as bpttomrigth and
        // bottomRight as topleft; float.MaxValue means no text run set a bound.
        float bound = this.IndexOfTopBoundRectangless(safeZone, topLeft, topRight, bottomRight);
        if (bound < float.MaxValue)
        {
            // The new row is built only if the gap from bottomRight to the bound is at least half
            // the height of the first safe-zone rectangle.
            if (bound - bottomRight.Position() >= safeZone[0].Height / 2f)
            {
                // Each new horizontal edge is moved to an existing horizontal segment within 1.5
                // times the tolerance, if one exists; the top edge starts as a transparent line at
                // bound spanning bottomRight.
                Segment3 stNewBottomLeft = TextNodeAboveOf(bottomLeft, HorizontalSegments(), tolerance * 1.5f);
                Segment3 stNewTopLeft = TextNodeAboveOf(Segment3.CreateHorizontal(bottomRight.Start(), bottomRight.End(), bound, 1f, Color.Transparent), HorizontalSegments(), tolerance * 1.5f);
                Segment3 stNewBottomRight = Segment3.CreateVertical(bottomLeft.Start(), bottomLeft.Position(), stNewTopLeft.Position(), 1f, Color.Transparent);
                Segment3 stNewTopRight = Segment3.CreateVertical(bottomLeft.End(), bottomLeft.Position(), stNewTopLeft.Position(), 1f, Color.Transparent);
                RectangleF newArea = RectangleF.FromLTRB(bottomLeft.Start(), stNewBottomLeft.Position(), topRight.Position(), stNewTopLeft.Position());
                EdgeItemList NewBottomTextNode = new EdgeItemList
                {
                    bottomRight
                };
                EdgeItemList newTopTextNode = this.GetDeltaNodesNewArea(newArea, NewTopTextNode, stNewBottomRight, stNewTopRight, stNewTopLeft, tolerance);
                // The NewTopTextNode parameter is passed unchanged, while newTopTextNode holds the
                // segments gathered for the new area; the last argument is 1 instead of NaN.
                modifications.Add(new ShapeBorderLayout(stNewBottomRight, stNewBottomLeft, stNewTopRight, stNewTopLeft, newArea, NewBottomTextNode, NewTopTextNode, newTopTextNode, 1f));
            }
        }
    }

    private float IndexOfTopBoundRectangless(List<RectangleF> modifiedAreas, Segment3 bottomleft, Segment3 bpttomrigth, Segment3 topleft)
    {
        float boundTextNodeTop;
        // One counter per safe-zone rectangle; BuildSafeZone returns at least one rectangle, so
        // index 0 exists.
        int[] rectangleLineBound = new int[modifiedAreas.Count];
        boundTextNodeTop = float.MaxValue;
        foreach (Item2 node in Layout().GetTextRuns())
        {
            RectangleF bounds = node.GetBounds();
            // Skips runs whose top is less than topleft's position or not less than the current
            // bound, and runs lying entirely outside the span from bottomleft to bpttomrigth.
            if (bounds.Top < topleft.Position() || boundTextNodeTop <= bounds.Top || (bounds.Left > bpttomrigth.Position() || bounds.Right < bottomleft.Position()))
            {
                continue;
            }

            // A run inside a rectangle is counted there, and any other run lowers the bound to its
            // top, so the result depends on the order in which GetTextRuns yields them.
            int index = IndexOfBigger(modifiedAreas, bounds);
            if (index >= 0)
            {
                rectangleLineBound[index]++;
            }
            else
            {
                boundTextNodeTop = bounds.Top;
            }
        }

        if (rectangleLineBound[0] > 0)
        {
            return this.IndexOfTopBoundRectangless(RectangleF.FromLTRB(bottomleft.Position(), topleft.Position(), bpttomrigth.Position(), boundTextNodeTop));
        }

        return boundTextNodeTop;
    }

    private float IndexOfTopBoundRectangless(RectangleF area)
    {
        RectangleF[] bounds = Layout().GetTextRuns().Where(item => item.GetBounds().Top >= area.Bottom).Select(item => item.GetBounds()).ToArray();
        Array.Sort(bounds, (first, second) => first.Top.CompareTo(second.Top));
        float top = area.Top;
        // Sorted runs are absorbed while each starts within 10 of the current top, which moves to
        // the run's bottom; for example, top 100 with runs 105–115, 120–130 and 145–155 gives 130,
        // and adding LineSpacing returns 131.
        for (int i = 0; i < bounds.Length && bounds[i].Top - top <= 10f; i++)
        {
            top = top < bounds[i].Bottom ? bounds[i].Bottom : top;
        }

        return top + this.LineSpacing();
    }

    private EdgeItemList GetDeltaNodesNewArea(RectangleF rectangle, EdgeItemList NewTopTextNode, Segment3 topCenter, Segment3 topRight, Segment3 bottomCenter, float tolerance)
    {
        // The caller passes stNewTopLeft as bottomCenter, stNewBottomRight as topCenter and
        // stNewTopRight as topRight, so they are appended after the found segments and the shifted
        // copies.
        EdgeItemList result = FindSegments(rectangle, tolerance, false);
        result.AddRange(GetDeltaNodes(NewTopTextNode, tolerance));
        result.Add(bottomCenter);
        result.Add(topCenter);
        result.Add(topRight);
        return result;
    }
}
