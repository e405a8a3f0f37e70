/*
 * Builds fill figures for shapes centred on the points of ChildNodes. Each point gets an
 * axis-aligned box of the size ComputeSize returns. The single layout adds one rectangle around
 * the first point. The multi layout pairs each point with the one before it and merges the two
 * boxes' edges side by side, keeping the outermost edge of each side. It turns the result into a
 * closed outline figure. All figures go into the cached fill. The cached fill is returned when
 * arbg reports 2, and the transformed fill is returned otherwise.
 */
using System;
using System.Drawing;
using System.Linq;

internal sealed class PathShapeBuilder : ShapeLayoutBase
{
    public PathShapeBuilder(ScaledPen pen, PathOptions options, IShapeTransform transform, ContextOptions2 context) : base(pen, options, transform, context)
    {
    }

    protected override DrawingShape BuildMultiLayout()
    {
        // The first arbc call positions ChildNodes on the first point, and the loop then pairs
        // each later point with the one saved before it.
        ChildNodes.arbc();
        EdgeSet current;
        PointF prevPointPosition = ChildNodes.arbd();
        // ComputeSize is called once per point, right after the point is read, so each box can
        // have its own size.
        SizeF prevSize = ComputeSize();
        while (ChildNodes.arbc())
        {
            PointF currPointPosition = ChildNodes.arbd();
            SizeF currSize = ComputeSize();

            // The previous box is rebuilt from the saved position and size instead of being kept
            // from the last iteration.
            EdgeSet prev = CreateQuad(prevPointPosition, prevSize.Width, prevSize.Height);
            current = CreateQuad(currPointPosition, currSize.Width, currSize.Height);

            Segment top = MergeTop(prev, current);
            Segment right = MergeRight(prev, current);
            Segment bottom = MergeBottom(prev, current);
            Segment left = MergeLeft(prev, current);

            PointList2 path = BuildOutline(top, right, bottom, left);
            // Each pair of neighbouring points adds one figure, so n points produce n - 1 figures.
            GetCachedFill().dbye().aeha().Add(PathFigure.copg(path, false, true));

            prevPointPosition = currPointPosition;
            prevSize = currSize;
        }

        if (ChildNodes.arbg() == 2)
        {
            return GetCachedFill();
        }

        return GetTransformedFill();
    }

    /// <summary>
    /// Walks the outline from the top edge's start, along the top, down the right, back along the
    /// bottom and up the left. Points are read as x = cfkt, y = cfku and length = cfkv, and a
    /// corner is skipped where two edges meet at the same point. For two identical boxes at x 0..1
    /// and y 0..1, every join coincides and only the four corners are added. The last point is also
    /// left out when it equals the starting point, so the result holds at most 8 points.
    /// </summary>
    private static PointList2 BuildOutline(Segment top, Segment right, Segment bottom, Segment left)
    {
        PointList2 path = new PointList2(8);
        PointF point;
        PointF beginPoint;
        point = new PointF(top.cfkt(), top.cfku());
        beginPoint = new PointF(top.cfkt() + top.cfkv(), top.cfku());
        path.Add(point);
        path.Add(beginPoint);
        point = new PointF(right.cfkt(), right.cfku());
        if (point != beginPoint)
        {
            path.Add(point);
        }

        beginPoint = new PointF(right.cfkt(), right.cfku() + right.cfkv());
        path.Add(beginPoint);
        point = new PointF(bottom.cfkt() + bottom.cfkv(), bottom.cfku());
        if (point != beginPoint)
        {
            path.Add(point);
        }

        beginPoint = new PointF(bottom.cfkt(), bottom.cfku());
        path.Add(beginPoint);
        point = new PointF(left.cfkt(), left.cfku() + left.cfkv());
        if (point != beginPoint)
        {
            path.Add(point);
        }

        beginPoint = new PointF(left.cfkt(), left.cfku());
        if (left.cfkt() != top.cfkt() || left.cfku() != top.cfku())
        {
            path.Add(beginPoint);
        }

        return path;
    }

    private static Segment MergeLeft(EdgeSet first, EdgeSet second)
    {
        // The edge with the smaller x wins. On a tie, one segment spans both: left edges at x 0
        // covering y 0..2 and y 1..4 merge into (0, 0, length 4).
        Segment p1first = first.czcm();
        Segment p2first = second.czcm();
        if (p1first.cfkt() < p2first.cfkt())
        {
            return p1first;
        }

        if (p1first.cfkt() > p2first.cfkt())
        {
            return p2first;
        }

        float min = Math.Min(p1first.cfku(), p2first.cfku());
        float p1Bottom = p1first.cfku() + p1first.cfkv();
        float p2Bottom = p2first.cfku() + p2first.cfkv();
        float max = Math.Max(p1Bottom, p2Bottom);

        return new Segment(p1first.cfkt(), min, max - min, true);
    }

    private static Segment MergeRight(EdgeSet first, EdgeSet second)
    {
        // Mirror of MergeLeft: the larger x is the outer right edge, and ties are merged over the
        // combined vertical extent.
        Segment p1last = first.czco();
        Segment p2last = second.czco();
        if (p1last.cfkt() > p2last.cfkt())
        {
            return p1last;
        }

        if (p1last.cfkt() < p2last.cfkt())
        {
            return p2last;
        }

        float min = Math.Min(p1last.cfku(), p2last.cfku());
        float p1Bottom = p1last.cfku() + p1last.cfkv();
        float p2Bottom = p2last.cfku() + p2last.cfkv();
        float max = Math.Max(p1Bottom, p2Bottom);

        return new Segment(p1last.cfkt(), min, max - min, true);
    }

    private static Segment MergeTop(EdgeSet first, EdgeSet second)
    {
        // The smaller y is the outer top edge; ties produce one horizontal segment from the
        // smallest left x to the largest right end.
        Segment p1first = first.czcn();
        Segment p2first = second.czcn();
        if (p1first.cfku() < p2first.cfku())
        {
            return p1first;
        }

        if (p1first.cfku() > p2first.cfku())
        {
            return p2first;
        }

        float min = Math.Min(p1first.cfkt(), p2first.cfkt());
        float p1Right = p1first.cfkt() + p1first.cfkv();
        float p2Right = p2first.cfkt() + p2first.cfkv();
        float max = Math.Max(p1Right, p2Right);

        return new Segment(min, p1first.cfku(), max - min, false);
    }

    private static Segment MergeBottom(EdgeSet first, EdgeSet second)
    {
        // The larger y is the outer bottom edge; ties are merged over the combined horizontal
        // extent like MergeTop.
        Segment p1last = first.czcp();
        Segment p2last = second.czcp();
        if (p1last.cfku() > p2last.cfku())
        {
            return p1last;
        }

        if (p1last.cfku() < p2last.cfku())
        {
            return p2last;
        }

        float min = Math.Min(p1last.cfkt(), p2last.cfkt());
        float p1Right = p1last.cfkt() + p1last.cfkv();
        float p2Right = p2last.cfkt() + p2last.cfkv();
        float max = Math.Max(p1Right, p2Right);

        return new Segment(min, p1last.cfku(), max - min, false);
    }

    /// <summary>
    ///     Generates a shape border.
    /// </summary>
    /// <param name="point">Current point.</param>
    /// <param name="width">Shape width.</param>
    /// <param name="height">Shape height.</param>
    /// <returns>Shape's border.</returns>
    internal static EdgeSet CreateQuad(PointF point, float width, float height)
    {
        // Example, point (10, 20) with size 4 x 6: top starts at (8, 17) with length 4, right at
        // (12, 17) with length 6, bottom at (8, 23) with length 4, and left at (8, 17) with length
        // 6.
        var halfWidth = width / 2f;
        var halfHeight = height / 2f;

        var top = new Segment(point.X - halfWidth, point.Y - halfHeight, width, false);
        var right = new Segment(point.X + halfWidth, top.cfku(), height, true);

        var bottom = new Segment(top.cfkt(), point.Y + halfHeight, width, false);
        var left = new Segment(top.cfkt(), top.cfku(), height, true);

        return new EdgeSet(left, top, right, bottom);
    }

    protected override DrawingShape BuildSingleLayout()
    {
        // Only the first point is used. Unlike the multi layout, the size is computed before the
        // point is read.
        ChildNodes.arbc();
        SizeF size = ComputeSize();
        PointF point = ChildNodes.arbd();
        // The rectangle is centred on the point by offsetting its corner by half the width and
        // half the height.
        PathFigure path = PathFigure.copg(
            new RectangleF(point.X - size.Width / 2, point.Y - size.Height / 2, size.Width, size.Height));
        GetCachedFill().dbye().aeha().Add(path);
        return GetCachedFill();
    }
}
