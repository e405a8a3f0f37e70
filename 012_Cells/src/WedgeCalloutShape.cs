/*
 * Draws a rectangular callout with a triangular pointer whose tip position comes from two
 * adjustment values. BuildWedgePaths turns bounds and adjustments into an outline path and a text
 * path. CreatePath returns the outline and keeps only the text path's bounds in textBounds, which
 * DrawContent uses as the text area. Because textBounds holds the constructor's rectangle until
 * CreatePath runs, drawing text before building the path uses the unadjusted area.
 * ComputeWedgePoints separately returns the four edge midpoints and the tip, using the same
 * default offsets.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class WedgeCalloutShape : ShapeBase3
{
    internal WedgeCalloutShape(Canvas anchor, float left, float top, Shape2 aggregate) : base(anchor, left, top, aggregate)
    {
        this.textBounds = new RectangleF(left, top, aggregate.GetBounds().Width, aggregate.GetBounds().Height);
    }

    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        // BuildWedgePaths always fills both slots of a two-element array, so this check passes.
        // The text path is needed only for its bounds and is disposed, while the outline goes to
        // the caller.
        GraphicsPath[] paths = WedgeCalloutShape.BuildWedgePaths(this.bssi, bounds);
        if (paths.Length > 1)
        {
            this.textBounds = ImageTextHelper.GetPathBounds(paths[1]);
            paths[1].Dispose();
        }
        return paths[0];
    }

    /// <summary>
    /// Returns the outline at index 0 and the text rectangle at index 1, both as new paths.
    /// Adjustments are on a 100000 scale: each reach is half the side plus the side times the
    /// absolute adjustment, measured from the left or top edge.
    /// </summary>
    internal static GraphicsPath[] BuildWedgePaths(Shape2 aggregate, RectangleF bounds)
    {
        GraphicsPath[] paths = new GraphicsPath[2];
        paths[0] = new GraphicsPath();
        GraphicsPath calloutPath = paths[0];
        paths[1] = new GraphicsPath();
        GraphicsPath textPath = paths[1];
        float reachX = 0f;
        float reachY = 0f;
        float adjustX = 0f;
        float adjustY = 0f;
        PointF[] points = new PointF[7];
        // Both adjustments fall back to -20473 and 61957 when there is no adjustment list, or when
        // it holds fewer than two values.
        if (aggregate.GetAdjustments() != null)
        {
            // The list is read only when it holds at least two values, X then Y.
            if (aggregate.GetAdjustments().avsr.Count > 1)
            {
                adjustX = Convert.ToSingle(aggregate.GetAdjustments().avsr[0]);
                adjustY = Convert.ToSingle(aggregate.GetAdjustments().avsr[1]);
            }
            else
            {
                adjustX = -20473f;
                adjustY = 61957f;
            }
        }
        else
        {
            adjustX = -20473f;
            adjustY = 61957f;
        }
        // With a 100 by 100 box and the defaults, reachX = 50 + 100 * 0.20473 = 70.473 and reachY
        // = 50 + 100 * 0.61957 = 111.957.
        reachX = bounds.Width / 2f + bounds.Width * Math.Abs(adjustX / 100000f);
        reachY = bounds.Height / 2f + bounds.Height * Math.Abs(adjustY / 100000f);
        // When neither reach leaves the box the tip would lie inside it, so both paths are just
        // the bounds rectangle and no pointer is drawn.
        if (reachX <= bounds.Width && reachY <= bounds.Height)
        {
            calloutPath.AddRectangle(bounds);
            textPath.AddRectangle(bounds);
            return paths;
        }
        // diagonalAngle is the diagonal's angle from the vertical side, in degrees. The quadrant
        // of angle comes from the signs of the adjustments, and its size comes from atan(reachY /
        // reachX), which stays between 0 and 90 because both reaches are positive.
        float diagonalAngle = (float)(Math.Atan((double)(bounds.Width / bounds.Height)) * 180.0 / 3.141592653589793);
        float angle = 0f;
        if (adjustX > 0f && adjustY > 0f)
        {
            angle = (float)(Math.Atan((double)(reachY / reachX)) * 180.0 / 3.141592653589793);
        }
        else if (adjustX <= 0f && adjustY > 0f)
        {
            angle = 180f - (float)(Math.Atan((double)(reachY / reachX)) * 180.0 / 3.141592653589793);
        }
        else if (adjustX < 0f && adjustY <= 0f)
        {
            angle = 180f + (float)(Math.Atan((double)(reachY / reachX)) * 180.0 / 3.141592653589793);
        }
        else
        {
            angle = 360f - (float)(Math.Atan((double)(reachY / reachX)) * 180.0 / 3.141592653589793);
        }
        // Each sector fills seven points: the tip, one wedge base point, the four corners in order
        // around the box, then the other base point. The base sits at 0.17 and 0.42, or at 0.58
        // and 0.83, of the edge facing the tip. Neighbouring sectors share only their boundary
        // angle, and there the earlier test wins.
        if (angle >= 0f && angle <= 90f - diagonalAngle)
        {
            points[0] = new PointF(bounds.X + reachX, bounds.Y + reachY);
            points[1] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.83f);
            points[2] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
            points[3] = new PointF(bounds.X, bounds.Y + bounds.Height);
            points[4] = new PointF(bounds.X, bounds.Y);
            points[5] = new PointF(bounds.X + bounds.Width, bounds.Y);
            points[6] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.58f);
            // In every sector the text rectangle runs from the top-left corner to the bottom-right
            // corner, so it equals bounds.
            textPath.AddRectangle(new RectangleF(points[4].X, points[4].Y, points[2].X - points[4].X, points[2].Y - points[4].Y));
        }
        else if (angle >= 90f - diagonalAngle && angle <= 90f)
        {
            points[0] = new PointF(bounds.X + reachX, bounds.Y + reachY);
            points[1] = new PointF(bounds.X + bounds.Width * 0.58f, bounds.Y + bounds.Height);
            points[2] = new PointF(bounds.X, bounds.Y + bounds.Height);
            points[3] = new PointF(bounds.X, bounds.Y);
            points[4] = new PointF(bounds.X + bounds.Width, bounds.Y);
            points[5] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
            points[6] = new PointF(bounds.X + bounds.Width * 0.83f, bounds.Y + bounds.Height);
            textPath.AddRectangle(new RectangleF(points[3].X, points[3].Y, points[5].X - points[3].X, points[5].Y - points[3].Y));
        }
        else if (angle > 90f && angle <= 90f + diagonalAngle)
        {
            // With the defaults on a 100 by 100 box, angle = 180 - atan(111.957 / 70.473) ≈ 122.2
            // and diagonalAngle = 45, so this sector applies. The tip lands at (X + 29.527, Y +
            // 111.957), and the wedge base lies on the bottom edge between 0.17 and 0.42 of the
            // width.
            points[0] = new PointF(bounds.X + bounds.Width - reachX, reachY + bounds.Y);
            points[1] = new PointF(0.17f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
            points[2] = new PointF(bounds.X, bounds.Height + bounds.Y);
            points[3] = new PointF(bounds.X, bounds.Y);
            points[4] = new PointF(bounds.Width + bounds.X, bounds.Y);
            points[5] = new PointF(bounds.Width + bounds.X, bounds.Height + bounds.Y);
            points[6] = new PointF(0.42f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
            textPath.AddRectangle(new RectangleF(points[3].X, points[3].Y, points[5].X - points[3].X, points[5].Y - points[3].Y));
        }
        else if (angle >= 90f + diagonalAngle && angle <= 180f)
        {
            // For a tip left of the box, the overshoot past the width, reachX - bounds.Width, is
            // applied to the left of bounds.X, mirroring the reach; the upward sectors do the same
            // with reachY.
            float overshootX = reachX - bounds.Width;
            points[0] = new PointF(bounds.X - overshootX, reachY + bounds.Y);
            points[1] = new PointF(bounds.X, bounds.Height * 0.58f + bounds.Y);
            points[2] = new PointF(bounds.X, bounds.Y);
            points[3] = new PointF(bounds.X + bounds.Width, bounds.Y);
            points[4] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
            points[5] = new PointF(bounds.X, bounds.Height + bounds.Y);
            points[6] = new PointF(bounds.X, bounds.Height * 0.83f + bounds.Y);
            textPath.AddRectangle(new RectangleF(points[2].X, points[2].Y, points[4].X - points[2].X, points[4].Y - points[2].Y));
        }
        else if (angle > 180f && angle <= 180f + (90f - diagonalAngle))
        {
            float overshootX = reachX - bounds.Width;
            points[0] = new PointF(bounds.X - overshootX, bounds.Height - reachY + bounds.Y);
            points[1] = new PointF(bounds.X, bounds.Height * 0.17f + bounds.Y);
            points[2] = new PointF(bounds.X, bounds.Y);
            points[3] = new PointF(bounds.X + bounds.Width, bounds.Y);
            points[4] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
            points[5] = new PointF(bounds.X, bounds.Height + bounds.Y);
            points[6] = new PointF(bounds.X, bounds.Height * 0.42f + bounds.Y);
            textPath.AddRectangle(new RectangleF(points[2].X, points[2].Y, points[4].X - points[2].X, points[4].Y - points[2].Y));
        }
        else if (angle >= 180f + (90f - diagonalAngle) && angle <= 270f)
        {
            float overshootY = reachY - bounds.Height;
            points[0] = new PointF(bounds.X + bounds.Width - reachX, bounds.Y - overshootY);
            points[1] = new PointF(0.42f * bounds.Width + bounds.X, bounds.Y);
            points[2] = new PointF(bounds.Width + bounds.X, bounds.Y);
            points[3] = new PointF(bounds.Width + bounds.X, bounds.Y + bounds.Height);
            points[4] = new PointF(bounds.X, bounds.Y + bounds.Height);
            points[5] = new PointF(bounds.X, bounds.Y);
            points[6] = new PointF(bounds.Width * 0.17f + bounds.X, bounds.Y);
            textPath.AddRectangle(new RectangleF(points[5].X, points[5].Y, points[3].X - points[5].X, points[3].Y - points[5].Y));
        }
        else if (angle > 270f && angle <= 270f + diagonalAngle)
        {
            float overshootY = reachY - bounds.Height;
            points[0] = new PointF(bounds.X + reachX, bounds.Y - overshootY);
            points[1] = new PointF(0.83f * bounds.Width + bounds.X, bounds.Y);
            points[2] = new PointF(bounds.Width + bounds.X, bounds.Y);
            points[3] = new PointF(bounds.Width + bounds.X, bounds.Y + bounds.Height);
            points[4] = new PointF(bounds.X, bounds.Y + bounds.Height);
            points[5] = new PointF(bounds.X, bounds.Y);
            points[6] = new PointF(0.58f * bounds.Width + bounds.X, bounds.Y);
            textPath.AddRectangle(new RectangleF(points[5].X, points[5].Y, points[3].X - points[5].X, points[3].Y - points[5].Y));
        }
        else if (angle >= 270f + diagonalAngle && angle <= 360f)
        {
            points[0] = new PointF(bounds.X + reachX, bounds.Y + bounds.Height - reachY);
            points[1] = new PointF(bounds.Width + bounds.X, 0.42f * bounds.Height + bounds.Y);
            points[2] = new PointF(bounds.Width + bounds.X, bounds.Height + bounds.Y);
            points[3] = new PointF(bounds.X, bounds.Height + bounds.Y);
            points[4] = new PointF(bounds.X, bounds.Y);
            points[5] = new PointF(bounds.Width + bounds.X, bounds.Y);
            points[6] = new PointF(bounds.Width + bounds.X, bounds.Height * 0.17f + bounds.Y);
            textPath.AddRectangle(new RectangleF(points[4].X, points[4].Y, points[2].X - points[4].X, points[2].Y - points[4].Y));
        }
        // AddPolygon joins the seven points in order, so the outline runs from the tip along one
        // wedge side, around the corners and back along the other side.
        calloutPath.AddPolygon(points);
        calloutPath.CloseFigure();
        return paths;
    }

    internal override void DrawContent()
    {
        // For nesting 2 or 4 the matrix maps x to 2 * centerX - x, a horizontal flip about the
        // text area's centre that is passed to bsse.lpn before the text is drawn. For example,
        // with X = 10 and Width = 80, centerX = 50 and x = 10 maps to 90.
        int kind = this.bssi.nesting;
        if (kind == 2 || kind == 4)
        {
            float centerX = this.textBounds.X + this.textBounds.Width / 2f;
            Matrix matrix = new Matrix(-1f, 0f, 0f, 1f, centerX * 2f, 0f);
            this.bsse.lpn(matrix);
        }
        base.DrawText(this.textBounds);
    }

    /// <summary>
    /// Returns the midpoints of the top, left, bottom and right edges, then the tip. The tip is
    /// offset from the centre by the width and height times two fractions read with argg(), and
    /// these fractions are applied directly, not divided by 100000.
    /// </summary>
    internal static PointF[] ComputeWedgePoints(RectangleF shapeBounds, CopyableItem avList)
    {
        float width = shapeBounds.Width;
        float height = shapeBounds.Height;
        float x = shapeBounds.X;
        float y = shapeBounds.Y;
        float x2 = shapeBounds.X + width;
        float y2 = shapeBounds.Y + height;
        float centerX = x + width / 2f;
        float centerY = y + height / 2f;
        // The fallback fractions equal BuildWedgePaths' defaults; a 200 by 100 box at the origin
        // puts the tip at (100 - 40.946, 50 + 61.957) = (59.054, 111.957).
        float offsetX = width * -0.20473f;
        float offsetY = height * 0.61957f;
        // The list is read only when it holds at least two items.
        if (avList != null && avList.GetOrCreateItems().Count > 1)
        {
            offsetX = width * (float)avList.GetOrCreateItems()[0].argg();
            offsetY = height * (float)avList.GetOrCreateItems()[1].argg();
        }
        return new PointF[]
        {
            new PointF(centerX, y),
            new PointF(x, centerY),
            new PointF(centerX, y2),
            new PointF(x2, centerY),
            new PointF(centerX + offsetX, centerY + offsetY)
        };
    }

    /// <summary>
    /// Text area read by DrawContent and replaced on each CreatePath call.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RectangleF textBounds;
}
