/*
 * Finds rectangular cell boxes made by connected horizontal and vertical border segments.
 * FindCellBoxes starts from each horizontal segment not yet reached. FindConnectedBounds then
 * walks a stack, with ExtendBounds growing one bounding rectangle over every segment that crosses
 * one already reached. A rectangle outside the width limits, or no taller than maxThickness, is
 * dropped; otherwise segments inside it are gathered for each axis, white segments at zero are
 * removed, and at least two per axis are needed before CreateBorderLayout builds the box. The two
 * visited arrays last for the whole scan, so each segment joins at most one group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class GridCellFinder : GridCalculatorBase
{
    /// <summary>
    /// A rectangle whose width and height are both within this of zero counts as empty. A white
    /// segment whose position or start is within it of zero is removed.
    /// </summary>
    private const float eps = 1e-10f;

    internal GridCellFinder(EdgeItemList horizontalSegments, EdgeItemList verticalSegments, PageLayout2 pageLayout)
        : base(horizontalSegments, verticalSegments, pageLayout)
    {
    }

    /// <summary>
    /// Finds boxes enclosed by connected horizontal and vertical border segments.
    /// </summary>
    /// <param name="tolerance">Distance within which segments are treated as connected.</param>
    /// <param name="minWidth">The minimum width of a box.</param>
    /// <param name="maxWidth">The maximum width of a box.</param>
    /// <param name="maxThickness">The maximum thickness of a border segment.</param>
    internal CellBoxList FindCellBoxes(float tolerance, float minWidth, float maxWidth, float maxThickness)
    {
        var tiles = new CellBoxList();

        // Without segments on both axes no box can close, so the empty list is returned at once.
        if (GetHorizontalSegments().Count == 0 || GetVerticalSegments().Count == 0)
            return tiles;

        // These arrays are shared by every start. Segments reached from an earlier start are
        // skipped at the top of the loop, so each group is explored once.
        bool[] visitedHorizontal = new bool[GetHorizontalSegments().Count];
        bool[] visitedVertical = new bool[GetVerticalSegments().Count];

        for (int i = 0; i < GetHorizontalSegments().Count; i++)
        {
            if (visitedHorizontal[i]) continue;

            RectangleF leftBottomAndRightTop = FindConnectedBounds(i, tolerance, visitedHorizontal, visitedVertical);
            SizeF leftBottomAndRightToptSize = leftBottomAndRightTop.Size;

            // For example, with minWidth 10 and maxWidth 500, a group 8 wide fails here, a group
            // 600 wide fails the next test, and a group 300 wide goes on.
            if (leftBottomAndRightToptSize.Width < minWidth)
                continue;

            leftBottomAndRightToptSize = leftBottomAndRightTop.Size;
            if (leftBottomAndRightToptSize.Width > maxWidth)
                continue;

            leftBottomAndRightToptSize = leftBottomAndRightTop.Size;
            //  Thin segments will be omitted.
            if (leftBottomAndRightToptSize.Height <= maxThickness)
                continue;

            // The search window is inset from the top and bottom by twice maxThickness and lies
            // within maxThickness of the left and right edges. For example, a box from y 100 to
            // 200 with maxThickness 1 searches from 102 to 198.
            var borderLeftSegments = GetHorizontalSegments()
                .FindInRange(leftBottomAndRightTop.Top + maxThickness * 2, leftBottomAndRightTop.Bottom - maxThickness * 2, leftBottomAndRightTop.Left - maxThickness, leftBottomAndRightTop.Left + maxThickness, leftBottomAndRightTop.Right - maxThickness, leftBottomAndRightTop.Right + maxThickness, -1e-10f);

            RemoveWhiteEdgeSegments(borderLeftSegments);

            // The same kind of window is built on the other axis for vertical segments: inset from
            // the left and right, and near the top and bottom edges.
            var borderTopOrBottomSegments = GetVerticalSegments()
                .FindInRange(leftBottomAndRightTop.Left + maxThickness * 2, leftBottomAndRightTop.Right - maxThickness * 2, leftBottomAndRightTop.Top - maxThickness, leftBottomAndRightTop.Top + maxThickness, leftBottomAndRightTop.Bottom - maxThickness, leftBottomAndRightTop.Bottom + maxThickness, -1e-10f);

            RemoveWhiteEdgeSegments(borderTopOrBottomSegments);

            // With fewer than two segments left on either axis, the group is not kept as a box.
            if (borderLeftSegments.Count < 2 || borderTopOrBottomSegments.Count < 2)
                continue;

            tiles.Add(CreateBorderLayout(leftBottomAndRightTop, borderLeftSegments, borderTopOrBottomSegments, maxThickness));
        }

        return tiles;
    }

    /// <summary>
    /// Walks from the end so that RemoveAt does not shift entries still waiting to be checked. A
    /// segment is removed only when its color equals White and its position or start lies within
    /// eps of zero.
    /// </summary>
    private static void RemoveWhiteEdgeSegments(EdgeItemList segments)
    {
        int i = segments.Count;
        while (--i >= 0)
        {
            Segment3 b = segments[i];

            if (Color.White != b.GetColor())
                continue;

            bool isAlmostZeroTopOrLeft = Math.Abs(b.GetPosition()) <= eps || Math.Abs(b.GetStart()) <= eps;

            if (isAlmostZeroTopOrLeft)
                segments.RemoveAt(i);
        }
    }

    /// <summary>
    /// For each found index not yet visited, marks it and pushes it with its orientation so its own
    /// crossings are searched later. It then merges the segment's zero-thickness line into the
    /// running bounds and returns the result.
    /// </summary>
    private static RectangleF ExtendBounds(EdgeItemList segments, List<int> visitedIndices, bool[] visited, Stack<Tuple<bool, int>> visitedLength, RectangleF visitedRect, bool isHorizontalSegment)
    {
        foreach (int i in visitedIndices)
        {
            if (visited[i])
                continue;

            visited[i] = true;
            visitedLength.Push(new Tuple<bool, int>(isHorizontalSegment, i));

            var p = segments[i];

            var tileForPoint = isHorizontalSegment
                ? RectangleF.FromLTRB(p.GetStart(), p.GetPosition(), p.GetEnd(), p.GetPosition())
                : RectangleF.FromLTRB(p.GetPosition(), p.GetStart(), p.GetPosition(), p.GetEnd());

            // An empty running rectangle is replaced rather than merged, because RectangleF.Union
            // keeps its location. For example, an empty rectangle at 0,0 merged with a line from
            // 50 to 90 would stretch the bounds back to 0.
            visitedRect = visitedRect.Width <= eps && visitedRect.Height <= eps
                ? tileForPoint
                : RectangleF.Union(visitedRect, tileForPoint);
        }

        return visitedRect;
    }

    /// <summary>
    /// Takes the first horizontal segment within maxThickness of the top edge and of the bottom
    /// edge, and the first vertical segment near the left and right edges. FirstOrDefault gives the
    /// default value wherever no segment is found.
    /// </summary>
    private ShapeBorderLayout CreateBorderLayout(RectangleF borderRect, EdgeItemList horizontalBorderSegments, EdgeItemList verticalBorderSegments, float maxThickness)
    {
        var topBorder = GetHorizontalSegments().FindInRange(borderRect.Top - maxThickness, borderRect.Top + maxThickness, borderRect.Left - maxThickness, borderRect.Left + maxThickness, borderRect.Right - maxThickness, borderRect.Right + maxThickness, 0f).FirstOrDefault();
        var bottomBorder = GetHorizontalSegments().FindInRange(borderRect.Bottom - maxThickness, borderRect.Bottom + maxThickness, borderRect.Left - maxThickness, borderRect.Left + maxThickness, borderRect.Right - maxThickness, borderRect.Right + maxThickness, 0f).FirstOrDefault();
        var leftBorder = GetVerticalSegments().FindInRange(borderRect.Left - maxThickness, borderRect.Left + maxThickness, borderRect.Top - maxThickness, borderRect.Top + maxThickness, borderRect.Bottom - maxThickness, borderRect.Bottom + maxThickness, 0f).FirstOrDefault();
        var rightBorder = GetVerticalSegments().FindInRange(borderRect.Right - maxThickness, borderRect.Right + maxThickness, borderRect.Top - maxThickness, borderRect.Top + maxThickness, borderRect.Bottom - maxThickness, borderRect.Bottom + maxThickness, 0f).FirstOrDefault();
        EdgeItemList widthsLeftBorder = GetHorizontalSegments(borderRect, maxThickness, true);
        return new ShapeBorderLayout(leftBorder, topBorder, rightBorder, bottomBorder, borderRect, horizontalBorderSegments, verticalBorderSegments, widthsLeftBorder, float.NaN);
    }

    // Collects the bounds of all segments connected to the horizontal segment at the given index.
    private RectangleF FindConnectedBounds(int index, float tolerance, bool[] visitedHorizontal, bool[] visitedVertical)
    {
        // Starts from the start segment as a zero-height rectangle. The start segment is not
        // marked here; it is marked only if a crossing vertical segment reaches it again.
        var result = new RectangleF(GetHorizontalSegments()[index].GetStart(), GetHorizontalSegments()[index].GetPosition(), GetHorizontalSegments()[index].GetLength(), 0f);
        //  Начнем поиск с горизонтальных сегментов.
        var visitedLength = new Stack<Tuple<bool, int>>();
        visitedLength.Push(new Tuple<bool, int>(true, index));

        while (visitedLength.Count > 0)
        {
            Tuple<bool, int> obj = visitedLength.Pop();
            int j = obj.Item2;
            bool isHorizontalSegment = obj.Item1;

            // A popped horizontal entry is searched against the vertical segments, and a vertical
            // entry against the horizontal ones. oppositeSegments is the list the popped index
            // belongs to.
            var segments = isHorizontalSegment ? GetVerticalSegments() : GetHorizontalSegments();
            var oppositeSegments = isHorizontalSegment ? GetHorizontalSegments() : GetVerticalSegments();

            // The search runs from start plus tolerance to end minus tolerance, and across the
            // position plus or minus tolerance. For example, a segment from 10 to 90 at 50 with
            // tolerance 2 gives 12 to 88 and 48 to 52.
            var indices = segments.FindInRange(oppositeSegments[j].GetStart() + tolerance, oppositeSegments[j].GetEnd() - tolerance, float.MinValue, oppositeSegments[j].GetPosition() - tolerance, oppositeSegments[j].GetPosition() + tolerance, float.MaxValue);

            // Found segments are checked against the visited array of their own axis and pushed
            // with the orientation flag flipped. The walk therefore alternates axes until the
            // stack is empty.
            result = ExtendBounds(
                    segments,
                    indices,
                    isHorizontalSegment
                        ? visitedVertical
                        : visitedHorizontal,
                    visitedLength,
                    result,
                    !isHorizontalSegment);
        }

        return result;
    }
}
