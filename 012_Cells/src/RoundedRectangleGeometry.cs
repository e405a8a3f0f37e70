/*
 * Builds a rectangle with cut corners from bounds, where the corner size comes from an adjustment
 * value when one exists. CreatePath traces the outline with straight lines, ApplyBounds shrinks
 * bounds by the corner size, and ComputeVertices returns the eight cut points for given bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed class RoundedRectangleGeometry : ShapeBase3
{
    /// <summary>
    /// An adjustment value is scaled by 1/100000, so 16667 on a 50 by 80 box gives about 8.33.
    /// Without one, the default is 0.3 of the shorter side, which is 15.
    /// </summary>
    private float GetCornerSize(RectangleF bounds)
    {
        float result;
        if (bssi.bfno() != null && bssi.bfno().avsr.Count > 0)
        {
            result = Math.Min(bounds.Width, bounds.Height) * (Convert.ToSingle(bssi.bfno().avsr[0]) / 100000f);
        }
        else
        {
            result = Math.Min(bounds.Width, bounds.Height) * 0.3f;
        }
        return result;
    }

    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        GraphicsPath gp = new GraphicsPath();
        float corner;
        // A zero or negative corner falls back to a plain rectangle.
        if ((corner = GetCornerSize(bounds)) <= 0f)
        {
            gp.AddRectangle(bounds);
            gp.CloseFigure();
            return gp;
        }
        // The points are offset by currentX and currentY, not by bounds.X and bounds.Y. Each
        // corner is cut by a single straight edge.
        PointF[] points = new PointF[8]
        {
        new PointF(corner + currentX, currentY),
        new PointF(bounds.Width - corner + currentX, currentY),
        new PointF(bounds.Width + currentX, corner + currentY),
        new PointF(bounds.Width + currentX, bounds.Height - corner + currentY),
        new PointF(bounds.Width - corner + currentX, bounds.Height + currentY),
        new PointF(corner + currentX, bounds.Height + currentY),
        new PointF(currentX, bounds.Height - corner + currentY),
        new PointF(currentX, corner + currentY)
        };
        gp.AddLine(points[0], points[1]);
        gp.AddLine(points[1], points[2]);
        gp.AddLine(points[2], points[3]);
        gp.AddLine(points[3], points[4]);
        gp.AddLine(points[4], points[5]);
        gp.AddLine(points[5], points[6]);
        gp.AddLine(points[6], points[7]);
        gp.AddLine(points[7], points[0]);
        gp.CloseFigure();
        return gp;
    }

    /// <summary>
    /// Each side moves inward by half the corner, so a 15 corner takes 15 off both the width and
    /// the height.
    /// </summary>
    internal override RectangleF ApplyBounds(RectangleF bounds)
    {
        float corner = GetCornerSize(bounds);
        bounds.X += corner / 2f;
        bounds.Y += corner / 2f;
        bounds.Width -= corner;
        bounds.Height -= corner;
        return base.ApplyBounds(bounds);
    }

    /// <summary>
    /// The default corner uses 0.3 of the width alone, while an item value scales the shorter side.
    /// The points run clockwise from the right edge.
    /// </summary>
    internal static PointF[] ComputeVertices(RectangleF bounds, CopyableItem item)
    {
        float left = bounds.X;
        float top = bounds.Y;
        float right = bounds.X + bounds.Width;
        float bottom = bounds.Y + bounds.Height;
        float width = bounds.Width;
        float height = bounds.Height;
        float corner = width * 0.3f;
        if (item != null && item.GetOrCreateItems().Count > 0)
        {
            corner = (float)(Math.Min(width, height) * item.GetOrCreateItems()[0].argg());
        }
        PointF[] points = new PointF[8];
        points[0] = new PointF(right, top + corner);
        points[1] = new PointF(right, bottom - corner);
        points[2] = new PointF(right - corner, bottom);
        points[3] = new PointF(left + corner, bottom);
        points[4] = new PointF(left, points[1].Y);
        points[5] = new PointF(left, points[0].Y);
        points[6] = new PointF(points[3].X, top);
        points[7] = new PointF(points[2].X, top);
        return points;
    }
}
