/*
 * Outlines a trapezoid inside the given bounds, with one horizontal edge inset from both ends by a
 * corner size. The corner size comes from the first adjustment value in ShapeSettings.bfno(), read
 * as 1/100000 of the smaller side. Without such a value it is 25% of the smaller side, and in
 * either case it is capped at half the width. ShapeKind chooses whether the short edge lies on top
 * or on the bottom. ApplyBounds reuses the corner size to shrink an inner rectangle, and
 * ComputeCornerPoints returns four edge points from its own adjustment list.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class CornerShape : ShapeBase3
{
    /// <summary>
    /// Example: bounds of 200 by 100 with adjustment 50000 give 100 * 0.5 = 50, and no adjustment
    /// gives 100 * 0.25 = 25. Adjustment 300000 gives 300, which is cut to the half width of 100,
    /// so the two insets never cross.
    /// </summary>
    private float GetCornerSize(System.Drawing.RectangleF bounds)
    {
        float size;
        if (ShapeSettings.bfno() != null && ShapeSettings.bfno().avsr.Count > 0)
        {
            size = Math.Min(bounds.Width, bounds.Height) * (System.Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f);
        }
        else
        {
            size = Math.Min(bounds.Width, bounds.Height) * 0.25f;
        }
        float half = bounds.Width / 2f;
        if (size > half)
        {
            size = half;
        }
        return size;
    }

    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
    {
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        float corner = GetCornerSize(bounds);
        // A zero or negative corner leaves nothing to cut off, so a plain rectangle is returned
        // instead.
        if (corner <= 0f)
        {
            path.AddRectangle(bounds);
            path.CloseFigure();
            return path;
        }
        System.Drawing.PointF[] points = new System.Drawing.PointF[4];
        // Kinds 1 and 4 narrow the top edge and kinds 2 and 3 narrow the bottom edge; any other
        // kind adds no lines to the path.
        if (ShapeSettings.ShapeKind == 1 || ShapeSettings.ShapeKind == 4)
        {
            points[0] = new System.Drawing.PointF(corner + bounds.X, bounds.Y);
            points[1] = new System.Drawing.PointF(bounds.Width - corner + bounds.X, bounds.Y);
            points[2] = new System.Drawing.PointF(bounds.Width + bounds.X, bounds.Height + bounds.Y);
            points[3] = new System.Drawing.PointF(bounds.X, bounds.Height + bounds.Y);
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
            path.AddLine(points[2], points[3]);
            path.AddLine(points[3], points[0]);
        }
        if (ShapeSettings.ShapeKind == 2 || ShapeSettings.ShapeKind == 3)
        {
            points[0] = new System.Drawing.PointF(bounds.X, bounds.Y);
            points[1] = new System.Drawing.PointF(bounds.Width + bounds.X, bounds.Y);
            points[2] = new System.Drawing.PointF(bounds.Width - corner + bounds.X, bounds.Height + bounds.Y);
            points[3] = new System.Drawing.PointF(corner + bounds.X, bounds.Height + bounds.Y);
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
            path.AddLine(points[2], points[3]);
            path.AddLine(points[3], points[0]);
        }
        path.CloseFigure();
        return path;
    }

    internal override System.Drawing.RectangleF ApplyBounds(System.Drawing.RectangleF bounds)
    {
        bounds = base.ApplyBounds(bounds);
        System.Drawing.RectangleF shapeBounds = ShapeSettings.bfmi();
        float corner = GetCornerSize(shapeBounds);
        // The corner is taken from the shape's own bounds in bfmi(), not from the passed
        // rectangle. A corner near zero leaves the base result unchanged, which also covers a zero
        // width before it is divided by.
        if (corner < 1e-05)
        {
            return bounds;
        }
        float span = shapeBounds.Width * 0.8f;
        // Example: a 100 by 50 shape has corner 12.5 and span 80, so insetX = 12.5 * 80 / 92.5 ≈
        // 10.81 and insetY = 50 / 100 * 10.81 ≈ 5.41. This shrinks the width by about 21.6 and the
        // height by about 10.8.
        float insetX = corner * span / (corner + span);
        float insetY = shapeBounds.Height / shapeBounds.Width * insetX;
        bounds.X += insetX;
        bounds.Y += insetY;
        bounds.Width -= insetX * 2f;
        bounds.Height -= insetY * 2f;
        return bounds;
    }

    internal static System.Drawing.PointF[] ComputeCornerPoints(System.Drawing.RectangleF bounds, CopyableItem adjustments)
    {
        float width = bounds.Width;
        float height = bounds.Height;
        float left = bounds.X;
        float top = bounds.Y;
        float right = bounds.X + width;
        float bottom = bounds.Y + height;
        float centerX = left + width / 2f;
        float centerY = top + height / 2f;
        // The argg() adjustment here is a plain fraction of the smaller side, not a 1/100000
        // value. Example: 100 by 60 at the origin with no adjustment gives corner 15 and points
        // (50,0), (7.5,30), (50,60) and (92.5,30).
        float corner = Math.Min(width, height) * 0.25f;
        if (adjustments != null && adjustments.GetOrCreateItems().Count > 0)
        {
            corner = (float)(Math.Min(width, height) * adjustments.GetOrCreateItems()[0].argg());
        }
        return new System.Drawing.PointF[]
        {
            new System.Drawing.PointF(centerX, top),
            new System.Drawing.PointF(left + corner / 2f, centerY),
            new System.Drawing.PointF(centerX, bottom),
            new System.Drawing.PointF(right - corner / 2f, centerY)
        };
    }
}
