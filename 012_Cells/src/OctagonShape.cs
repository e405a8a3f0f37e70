/*
 * Builds an octagon shape on a canvas. The constructor mirrors or rotates drawing for some shape
 * kinds, ApplyBounds shrinks a rectangle to the octagon's inner area, and GetOctagonPoints
 * computes the eight vertices. The vertices lie on the ellipse inscribed in the bounds, at every
 * 45 degrees, so the figure is a regular octagon when the bounds are square.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class OctagonShape : ShapeBase3
{
    internal OctagonShape(Canvas canvas, float x, float y, Shape2 shape)
        : base(canvas, x, y, shape)
    {
        // The matrix passed to lpn maps kind 2 to a vertical flip (y becomes height minus y), kind
        // 3 to a 180-degree turn and kind 4 to a horizontal flip, sized by the render bounds.
        // Other kinds get no matrix.
        switch (ShapeSettings.ShapeKind)
        {
            case 2:
                {
                    Matrix matrix = new Matrix(1f, 0f, 0f, -1f, 0f, ShapeSettings.GetRenderBounds().Height);
                    GraphicsCanvas.lpw();
                    GraphicsCanvas.lpn(matrix);
                    break;
                }
            case 3:
                {
                    Matrix matrix = new Matrix(-1f, 0f, 0f, -1f, ShapeSettings.GetRenderBounds().Width, ShapeSettings.GetRenderBounds().Height);
                    GraphicsCanvas.lpw();
                    GraphicsCanvas.lpn(matrix);
                    break;
                }
            case 4:
                {
                    Matrix matrix = new Matrix(-1f, 0f, 0f, 1f, ShapeSettings.GetRenderBounds().Width, 0f);
                    GraphicsCanvas.lpw();
                    GraphicsCanvas.lpn(matrix);
                    break;
                }
        }
    }

    internal override RectangleF ApplyBounds(RectangleF bounds)
    {
        // The factor is 0.5 minus sqrt(2)/4, about 0.1464; for a shape 100 wide, dx is about 14.64
        // and the width drops to about 70.71. The size comes from ShapeSettings, not from the
        // incoming rectangle.
        float factor = 0.5f - (float)Math.Sqrt(2.0) / 4f;
        float dx = ShapeSettings.GetBounds().Width * factor;
        float dy = ShapeSettings.GetBounds().Height * factor;
        bounds.X += dx;
        bounds.Y += dy;
        bounds.Width -= 2f * dx;
        bounds.Height -= 2f * dy;
        return base.ApplyBounds(bounds);
    }

    internal static PointF[] GetOctagonPoints(RectangleF bounds, CopyableItem adjustments)
    {
        float left = bounds.X;
        float top = bounds.Y;
        float right = bounds.X + bounds.Width;
        float bottom = bounds.Y + bounds.Height;
        float centerX = left + bounds.Width / 2f;
        float centerY = top + bounds.Height / 2f;
        float width = bounds.Width;
        float height = bounds.Height;
        float adjust = 0f;
        // The first adjustment value, when present, is read into adjust; it defaults to 0. The
        // eighth point is the top-right corner, cut like the other corners.
        if (adjustments != null && adjustments.GetOrCreateItems().Count > 0)
        {
            adjust = (float)adjustments.GetOrCreateItems()[0].argg();
        }
        float inset = (float)(0.5 - Math.Sqrt(2.0) / 4.0);
        // In screen coordinates where y grows downward, the points run from the right midpoint
        // through bottom-right, bottom, bottom-left, left, top-left and top.
        return new PointF[8]
        {
            new PointF(right, centerY),
            new PointF(left + width * (1f - inset), top + height * (1f - inset)),
            new PointF(centerX, bottom),
            new PointF(left + width * inset, top + height * (1f - inset)),
            new PointF(left, centerY),
            new PointF(left + width * inset, top + height * inset),
            new PointF(centerX, top),
            new PointF(left + width * (1f - inset), top + height * inset)
        };
    }
}
