/*
 * Draws a six-point chevron outline and its text within a shape's bounds. CreatePath chooses the
 * points from ShapeSettings.ShapeKind and sizes the notch from the first geometry adjust value.
 * DrawContent narrows and rotates the text box before passing it to BrushTransforms.DrawText.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PolygonShape2 : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        float x = bounds.X;
        float y = bounds.Y;
        float width = bounds.Width;
        float height = bounds.Height;
        float size = Math.Min(width, height);
        float inset;
        if (ShapeSettings.GetGeometry() != null && ShapeSettings.GetGeometry().AdjustValues.Count > 0)
        {
            // The adjust value counts in 1/100000ths of the shorter side: for bounds 200×100 and a
            // value of 25000, size 100 gives inset 25. With no adjust value the inset is half the
            // shorter side.
            inset = size * (Convert.ToSingle(ShapeSettings.GetGeometry().AdjustValues[0]) / 100000f);
        }
        else
        {
            inset = size * 0.5f;
        }

        GraphicsPath path = new GraphicsPath();
        PointF[] points = new PointF[6];
        switch (ShapeSettings.ShapeKind)
        {
            // Kinds 1 and 2 point right. For 200×100 with inset 25, the tip is at (x+200, y+50),
            // the shoulders at x+175 and the notch at x+25.
            case 1:
            case 2:
                points[0] = new PointF(x, y);
                points[1] = new PointF(x + width - inset, y);
                points[2] = new PointF(x + width, y + height / 2f);
                points[3] = new PointF(x + width - inset, y + height);
                points[4] = new PointF(x, y + height);
                points[5] = new PointF(x + inset, y + height / 2f);
                path.AddPolygon(points);
                break;
            // Kinds 3 and 4 mirror this to point left and are drawn as six joined lines; any other
            // kind returns an empty path.
            case 3:
            case 4:
                points[0] = new PointF(x + width, y);
                points[1] = new PointF(x + inset, y);
                points[2] = new PointF(x, y + height / 2f);
                points[3] = new PointF(x + inset, y + height);
                points[4] = new PointF(x + width, y + height);
                points[5] = new PointF(x + width - inset, y + height / 2f);
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
                path.AddLine(points[2], points[3]);
                path.AddLine(points[3], points[4]);
                path.AddLine(points[4], points[5]);
                path.AddLine(points[5], points[0]);
                break;
        }
        return path;
    }

    internal override void DrawContent()
    {
        RectangleF textBounds = ShapeSettings.GetBounds();
        if (!ShapeSettings.GetLineFormat().IsNone())
        {
            // Shrinks the text box by half the line width on each side so the text stays inside
            // the stroke.
            textBounds.Inflate(-(ShapeSettings.GetLineFormat().GetWidth() / 2f), -(ShapeSettings.GetLineFormat().GetWidth() / 2f));
        }
        RectangleF shapeBounds = ShapeSettings.GetBounds();
        float third = shapeBounds.Width / 3f;
        float fontScale = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
        // Left or Top moves the box right by the font scale plus a third of the shape width
        // without narrowing it; Bottom or Right narrows it by the same amount instead.
        if (ShapeSettings.GetHorizontalAlignment() == AutoFitMode.Left || ShapeSettings.GetHorizontalAlignment() == AutoFitMode.Top)
        {
            textBounds.X += fontScale + third;
        }
        else if (ShapeSettings.GetHorizontalAlignment() == AutoFitMode.Bottom || ShapeSettings.GetHorizontalAlignment() == AutoFitMode.Right)
        {
            textBounds.Width -= fontScale + third;
        }
        // Text equal to a pooled marker string is not drawn.
        if (ShapeSettings.GetText().Equals(StringPool.Lookup(-187721542)))
        {
            return;
        }
        textBounds = CanvasPainter.RotateRectAround(ShapeSettings.GetBounds(), (float)ShapeSettings.GetRotation(), textBounds);
        BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, textBounds, ShapeSettings.GetText(), ShapeSettings.GetTextDirection(), ShapeSettings.GetFont(), ShapeSettings.GetFontColor(), ShapeSettings.GetHorizontalAlignment(), ShapeSettings.GetVerticalAlignment(), ShapeSettings.GetWrapMode());
    }

    /// <summary>
    /// Unlike CreatePath, this uses the adjustment directly as a fraction of the shorter side: for
    /// 100×60 with 0.5, the inset is 30, the top and bottom points sit at left+35 and the left
    /// point at left+30.
    /// </summary>
    internal static PointF[] ComputeDiamondPoints(RectangleF bounds, CopyableItem adjustments)
    {
        float left = bounds.X;
        float top = bounds.Y;
        float right = bounds.X + bounds.Width;
        float bottom = bounds.Y + bounds.Height;
        float middleY = top + bounds.Height / 2f;
        float width = bounds.Width;
        float height = bounds.Height;
        float size = Math.Min(width, height);
        float inset = size * 0.5f;
        if (adjustments != null && adjustments.GetOrCreateItems().Count > 0)
        {
            inset = size * (float)adjustments.GetOrCreateItems()[0].GetValue();
        }

        PointF[] points = new PointF[4];
        points[0] = new PointF(left + (width - inset) / 2f, top);
        points[1] = new PointF(left + inset, middleY);
        points[2] = new PointF(points[0].X, bottom);
        points[3] = new PointF(right, middleY);
        return points;
    }
}
