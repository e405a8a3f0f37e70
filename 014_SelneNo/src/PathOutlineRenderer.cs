/*
 * Extends a CMX path's bounds for its outline. Each point is applied to topLeft and bottomRight
 * with the line width as margin. When an outline is present, miter joins and arrowheads then add
 * further extents. A miter join at an interior vertex contributes the tip computed from the angle
 * between its neighboring segments. Arrowheads take their direction from the first two or the last
 * two points.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo;

internal sealed partial class PathOutlineRenderer : BoundsCalculator2<CmxPathSpec>
{
    public PathOutlineRenderer(CmxPathSpec path) : base(path) { }

    public override void VisitOutline(CmxOutline outline, ref PointF topLeft, ref PointF bottomRight, ref bool hasBounds)
    {
        // A null outline gives a zero margin; the points still count, but joins and arrowheads are
        // skipped.
        var lineWidth = outline != null ? outline.LineWidth : 0;

        foreach (var point in state.Points)
        {
            ClampMaximum(ref topLeft, point.X, point.Y, lineWidth);
            ClampMinimum(ref bottomRight, point.X, point.Y, lineWidth);
            // hasBounds becomes true only when the path has at least one point.
            hasBounds = true;
        }

        {
            if (outline != null)
            {
                if (outline.JoinType == JoinTypes.Miter)
                {
                    var points = state.Points;
                    // Only interior points are visited, so paths with fewer than three points get
                    // no join bounds.
                    for (int index = 1, last = points.Length - 1; index < last; index++)
                    {
                        var current = points[index];

                        if (!current.IsClosedPath)
                        {
                            if (current.JumpType == PathJumpTypes.BezierTo || current.JumpType == PathJumpTypes.LineTo)
                            {
                                AddJoinBounds(current, points[index - 1], points[index + 1], outline.LineWidth, ref topLeft, ref bottomRight);
                            }
                        }
                    }
                }
                // An arrowhead needs a neighboring point for its direction, so a single-point path
                // gets none.
                if (state.Points.Length > 1)
                {
                    if (outline.StartArrowhead != null || outline.EndArrowhead != null)
                    {
                        if (outline.StartArrowhead != null)
                        {
                            var startPoint = state.Points[0];
                            var nextPoint = state.Points[1];

                            AddArrowheadBounds(outline.StartArrowhead, outline.LineWidth, startPoint, nextPoint, ref topLeft, ref bottomRight);
                        }

                        if (outline.EndArrowhead != null)
                        {
                            var count = state.Points.Length;
                            var endPoint = state.Points[count - 1];
                            var previousPoint = state.Points[count - 2];

                            AddArrowheadBounds(outline.EndArrowhead, outline.LineWidth, endPoint, previousPoint, ref topLeft, ref bottomRight);
                        }
                    }
                }
            }
        }
    }

    private void AddJoinBounds(CmxPathPointSpec current, CmxPathPointSpec previous, CmxPathPointSpec next, float width, ref PointF topLeft, ref PointF bottomRight)
    {
        var d0 = new Vector2(previous.X - current.X, previous.Y - current.Y);
        var d1 = new Vector2(next.X - current.X, next.Y - current.Y);

        var angle = d1.GetAngleTo(d0);

        // A NaN angle gives no usable direction, so the join adds nothing.
        if (float.IsNaN(angle))
        {
            return;
        }

        // Miter length is half the width divided by the sine of half the angle: width 2 at a right
        // angle gives 1 / sin(45°) ≈ 1.414, and an angle of 0 gives infinity, which is skipped
        // below.
        var miterLength = width / 2 / (float)global::System.Math.Sin(angle / 2);

        if (float.IsInfinity(miterLength) || float.IsNaN(miterLength))
        {
            return;
        }

        var v = d0.Rotate(angle / 2, miterLength).Negate();

        var x = current.X + v.X;
        var y = current.Y + v.Y;

        // The margin is 0 because the miter length already includes the half width.
        ClampMaximum(ref topLeft, x, y, 0);
        ClampMinimum(ref bottomRight, x, y, 0);
    }
}
