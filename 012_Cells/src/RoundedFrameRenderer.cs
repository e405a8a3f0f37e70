/*
 * Draws a beveled frame by splitting an outer rectangle into four trapezoid edges around an inset
 * inner rectangle. Each edge is filled with the shape's base brush passed through a different
 * color transform, and the text is laid out in the inner rectangle. BuildArrowPoints separately
 * derives eight points from a bounding box and its adjustment list: an outer and an inner point at
 * each side's midpoint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RoundedFrameRenderer : ShapeBase3
{
    internal override void Draw()
    {
        // The state saved here is restored after drawing, so the anti-aliasing switched on next
        // does not carry over to later drawing.
        GraphicsState state = GraphicsCanvas.lpx();
        GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
        float left = currentX;
        float top = currentY;
        float width = ShapeSettings.bfmi().Width;
        float height = ShapeSettings.bfmi().Height;
        float ratio;
        RectangleF bounds = new RectangleF(left, top, width, height);
        GraphicsPath path = new GraphicsPath();
        path.AddRectangle(bounds);
        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
        if (ShapeSettings.bfno() != null && ShapeSettings.bfno().avsr.Count > 0)
        {
            // The first adjustment is in hundred-thousandths of the shorter side. For example,
            // 25000 on a 200×80 frame gives ratio 0.25 and inset 20; with no adjustments the inset
            // is one eighth, 10 here.
            ratio = Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
        }
        else
        {
            ratio = 0.125f;
        }
        float inset = (width > height ? height : width) * ratio;

        PointF topLeft = new PointF(left, top);
        PointF topRight = new PointF(left + width, top);
        PointF bottomRight = new PointF(left + width, top + height);
        PointF bottomLeft = new PointF(left, top + height);
        PointF innerTopLeft = new PointF(left + inset, top + inset);
        PointF innerTopRight = new PointF(left + width - inset, top + inset);
        PointF innerBottomRight = new PointF(left + width - inset, top + height - inset);
        PointF innerBottomLeft = new PointF(left + inset, top + height - inset);

        // Each edge lists two outer corners and then the matching inner corners in reverse order,
        // so its four points trace a closed trapezoid without crossing.
        PointF[] topEdge = new PointF[] { topLeft, topRight, innerTopRight, innerTopLeft };
        PointF[] rightEdge = new PointF[] { topRight, bottomRight, innerBottomRight, innerTopRight };
        PointF[] bottomEdge = new PointF[] { bottomRight, bottomLeft, innerBottomLeft, innerBottomRight };
        PointF[] leftEdge = new PointF[] { bottomLeft, topLeft, innerTopLeft, innerBottomLeft };
        PointF[] center = new PointF[] { innerTopLeft, innerTopRight, innerBottomRight, innerBottomLeft };

        // All five brushes come from the same fill settings and outer path, so the edges differ
        // only by their transform; the center keeps the untransformed brush.
        Brush topBrush = BrushTransforms.TransformColors(BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), path), new SolidPaintSource());
        Brush rightBrush = BrushTransforms.TransformColors(BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), path), new DarkColorFilter());
        Brush bottomBrush = BrushTransforms.TransformColors(BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), path), new TexturePaintSource());
        Brush leftBrush = BrushTransforms.TransformColors(BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), path), new BrightColorTransform());
        Brush centerBrush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), path);

        // Fill and outline are skipped independently, when bfmj().xgr() or bfmk().bcjx() is true.
        // Either way, the text is still drawn and every brush is still disposed.
        if (!ShapeSettings.bfmj().xgr())
        {
            GraphicsCanvas.lpo(topBrush, topEdge);
            GraphicsCanvas.lpo(rightBrush, rightEdge);
            GraphicsCanvas.lpo(bottomBrush, bottomEdge);
            GraphicsCanvas.lpo(leftBrush, leftEdge);
            GraphicsCanvas.lpo(centerBrush, center);
        }
        if (!ShapeSettings.bfmk().bcjx())
        {
            GraphicsCanvas.lpu(pen, topEdge);
            GraphicsCanvas.lpu(pen, rightEdge);
            GraphicsCanvas.lpu(pen, bottomEdge);
            GraphicsCanvas.lpu(pen, leftEdge);
            GraphicsCanvas.lpu(pen, center);
        }
        // Text is confined to the inner rectangle, which is the frame less twice the inset on each
        // axis.
        RectangleF textBounds = new RectangleF(innerTopLeft.X, innerTopLeft.Y, innerTopRight.X - innerTopLeft.X, innerBottomLeft.Y - innerTopLeft.Y);
        base.DrawText(textBounds);
        GraphicsCanvas.lpn(state);
        topBrush.Dispose();
        rightBrush.Dispose();
        bottomBrush.Dispose();
        leftBrush.Dispose();
        centerBrush.Dispose();
        pen?.Dispose();
        path.Dispose();
    }

    internal static PointF[] BuildArrowPoints(RectangleF bounds, CopyableItem adjustments)
    {
        float width = bounds.Width;
        float height = bounds.Height;
        float left = bounds.X;
        float top = bounds.Y;
        float right = bounds.X + width;
        float bottom = bounds.Y + height;
        float centerX = left + width / 2f;
        float centerY = top + height / 2f;
        // Depth is measured against the height in both branches, even for the left and right
        // points. A box 100 tall gives depth 12.5 by default, or 100 times the first adjustment's
        // argg().
        float depth = height * 0.125f;
        if (adjustments != null && adjustments.GetOrCreateItems().Count > 0)
        {
            depth = (float)(height * adjustments.GetOrCreateItems()[0].argg());
        }
        // Points come in outer-then-inner pairs, going right, bottom, left and top, and each inner
        // point sits depth toward the center from its side's midpoint.
        return new PointF[]
        {
            new PointF(right, centerY),
            new PointF(right - depth, centerY),
            new PointF(centerX, bottom),
            new PointF(centerX, bottom - depth),
            new PointF(left, centerY),
            new PointF(left + depth, centerY),
            new PointF(centerX, top),
            new PointF(centerX, top + depth)
        };
    }
}
