/*
 * Handles an elliptical shape. It builds an ellipse path inside given bounds and draws text inside
 * a shrunk rectangle, mirrored horizontally for some shape kinds. It also computes eight vertices
 * placed on the ellipse and the points where a line crosses the ellipse.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class EllipseShape : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddEllipse(bounds);
        return graphicsPath;
    }

    internal override void DrawContent()
    {
        RectangleF rectangleF = ShapeSettings.bfmi();
        rectangleF = ItemPainter2.ShrinkToEllipse(rectangleF);
        ShapeSettings.bfmk().bcjx();
        // For kinds 2 and 4 the matrix maps x to 2·centerX − x, a reflection about the vertical
        // centre line. With centerX 50, x = 30 lands at 70.
        int kind = ShapeSettings.ShapeKind;
        if (kind == 2 || kind == 4)
        {
            float centerX = rectangleF.X + rectangleF.Width / 2f;
            Matrix mirror = new Matrix(-1f, 0f, 0f, 1f, centerX * 2f, 0f);
            GraphicsCanvas.lpn(mirror);
        }

        base.DrawText(rectangleF);
    }

    internal static PointF[] GetOctagonVertices(RectangleF bounds)
    {
        float left = bounds.X;
        float top = bounds.Y;
        float right = bounds.X + bounds.Width;
        float bottom = bounds.Y + bounds.Height;
        // The inset is 0.5 − √2/4 ≈ 0.1464, the offset of a 45° point on the inscribed ellipse.
        // For bounds (0,0,100,100) the upper-left vertex is about (14.64, 14.64).
        float inset = (float)(0.5 - Math.Sqrt(2d) / 4d);
        float x = left + bounds.Width / 2f;
        float y = top + bounds.Height / 2f;
        // Vertices run top, upper-left, left, lower-left, bottom, lower-right, right, upper-right.
        return new[]
        {
            new PointF(x, top), new PointF(left + bounds.Width * inset, top +
                bounds.Height * inset),
            new PointF(left, y),
            new PointF(left + bounds.Width * inset,
                top + bounds.Height * (1f - inset)), new PointF(x, bottom),
            new PointF(left + bounds.Width * (1f - inset), top + bounds.Height *
                (1f - inset)),
            new PointF(right, y), new PointF(left + bounds.Width *
                (1f - inset), top + bounds.Height * inset)
        };
    }

    private PointF[] GetLineIntersections(RectangleF bounds, PointF start, PointF end, bool segmentOnly)
    {
        // A degenerate rectangle or a zero-length line gives no intersections, which also avoids
        // dividing by a zero radius or a zero quadA.
        if (bounds.Width == 0f || bounds.Height == 0f || (start.X == end.X && start.Y == end.Y))
        {
            return new PointF[0];
        }

        // Negative sizes are flipped so that bounds describes the same area with a positive width
        // and height.
        if (bounds.Width < 0f)
        {
            bounds.X = bounds.Right;
            bounds.Width = 0f - bounds.Width;
        }

        if (bounds.Height < 0f)
        {
            bounds.Y = bounds.Bottom;
            bounds.Height = 0f - bounds.Height;
        }

        // Everything is moved so the ellipse is centred at the origin. Then P(t) = start + t·(end
        // − start) is put into x²/rx² + y²/ry² = 1, which gives quadA·t² + quadB·t + quadC = 0.
        float centerX = bounds.Left + bounds.Width / 2f;
        float centerY = bounds.Top + bounds.Height / 2f;
        bounds.X -= centerX;
        bounds.Y -= centerY;
        start.X -= centerX;
        start.Y -= centerY;
        end.X -= centerX;
        end.Y -= centerY;
        float radiusX = bounds.Width / 2f;
        float radiusY = bounds.Height / 2f;
        float quadA = (end.X - start.X) * (end.X - start.X) / radiusX / radiusX +
                    (end.Y - start.Y) * (end.Y - start.Y) / radiusY / radiusY;
        float quadB = 2f * start.X * (end.X - start.X) / radiusX / radiusX + 2f * start.Y *
            (end.Y - start.Y) / radiusY / radiusY;
        float quadC = start.X * start.X / radiusX / radiusX + start.Y * start.Y / radiusY / radiusY -
                     1f;
        ArrayList roots = new ArrayList();
        // A zero discriminant means the line touches the ellipse at one point. A negative one adds
        // no roots and so returns an empty array.
        float discriminant = quadB * quadB - 4f * quadA * quadC;
        if (discriminant == 0f)
        {
            roots.Add((float)(-quadB) / 2f / quadA);
        }
        else if ((double)discriminant > 0.0)
        {
            roots.Add((float)(((double)(-quadB) + Math.Sqrt(discriminant)) /
                2.0 / (double)quadA));
            roots.Add((float)(((double)(-quadB) - Math.Sqrt(discriminant)) /
                2.0 / (double)quadA));
        }

        ArrayList points = new ArrayList();
        foreach (float root in roots)
        {
            // When segmentOnly is set, only roots with t in [0,1] are kept, which limits the
            // points to the segment itself. For bounds (0,0,2,2) and a line from (−1,1) to (3,1),
            // t = 0.75 and t = 0.25 give (2,1) and (0,1).
            if (!segmentOnly || ((double)root >= 0.0 && (double)root <= 1.0))
            {
                float x = start.X + (end.X - start.X) * root + centerX;
                float y = start.Y + (end.Y - start.Y) * root + centerY;
                points.Add(new PointF(x, y));
            }
        }

        PointF[] result = new PointF[points.Count];
        points.CopyTo(result);
        return result;
    }
}
