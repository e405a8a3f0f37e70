/*
 * Draws a box with a polyline of three segments plus a vertical line, then the shape's text. The
 * constructor may install a mirroring matrix on the canvas, chosen by ShapeSettings.nesting. Draw
 * and DrawContent both derive four points from eight adjustment values or from fixed defaults,
 * then compute offsets that shift everything so points left of or above the box still land inside
 * the drawing. DrawContent repeats that math so its text rectangle lines up with the box Draw
 * filled, and Draw calls DrawContent after its strokes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PolygonShape : ShapeBase3
{
    internal PolygonShape(Canvas canvas, float x, float y, Shape2 shape) : base(canvas, x, y, shape)
    {
        // Each case builds a matrix that mirrors points within the render bounds: case 2 maps (x,
        // y) to (x, H - y), case 3 to (W - x, H - y) and case 4 to (W - x, y). For example, with H
        // = 100 the point y = 30 moves to 70. Any other value installs no matrix.
        int kind = ShapeSettings.nesting;
        RectangleF bounds;
        switch (kind)
        {
        case 2:
            bounds = ShapeSettings.GetRenderBounds();
            Matrix flipVertical = new Matrix(1f, 0f, 0f, -1f, 0f, bounds.Height);
            GraphicsCanvas.lpw();
            GraphicsCanvas.lpn(flipVertical);
            break;
        case 3:
            bounds = ShapeSettings.GetRenderBounds();
            Matrix flipBoth = new Matrix(-1f, 0f, 0f, -1f, bounds.Width, bounds.Height);
            GraphicsCanvas.lpw();
            GraphicsCanvas.lpn(flipBoth);
            break;
        case 4:
            bounds = ShapeSettings.GetRenderBounds();
            Matrix flipHorizontal = new Matrix(-1f, 0f, 0f, 1f, bounds.Width, 0f);
            GraphicsCanvas.lpw();
            GraphicsCanvas.lpn(flipHorizontal);
            break;
        }
    }

    internal override void Draw()
    {
        float x1;
        float y1;
        float x2;
        float y2;
        float x3;
        float y3;
        float x4;
        float y4;
        float minX;
        float maxX;
        float minY;
        float maxY;
        float offsetX;
        float offsetY;
        GraphicsPath fillPath = new GraphicsPath();
        float left = ShapeSettings.GetLeft();
        float top = ShapeSettings.GetTop();
        float width = ShapeSettings.GetWidth();
        float height = ShapeSettings.GetHeight();
        // Adjustments are in thousandths of a percent: index 1 gives x and index 0 gives y, so
        // 50000 maps to half the width. Indices 0 to 7 are read only when all eight exist.
        if (ShapeSettings.GetAdjustments() != null)
        {
            if (ShapeSettings.GetAdjustments().avsr.Count > 7)
            {
                x1 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 100000f * ShapeSettings.GetWidth();
                y1 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 100000f * ShapeSettings.GetHeight();
                x2 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[3]) / 100000f * ShapeSettings.GetWidth();
                y2 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[2]) / 100000f * ShapeSettings.GetHeight();
                x3 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[5]) / 100000f * ShapeSettings.GetWidth();
                y3 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[4]) / 100000f * ShapeSettings.GetHeight();
                x4 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[7]) / 100000f * ShapeSettings.GetWidth();
                y4 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[6]) / 100000f * ShapeSettings.GetHeight();
            }
            else
            {
                // These are the default points used when fewer than eight adjustments exist. For
                // example, width 120 and height 80 give (-10, 15), (-20, 15), (-20, 80) and (-10,
                // 90.37), all at or left of the box's left edge.
                x1 = -0.08333f * ShapeSettings.GetWidth();
                y1 = 0.1875f * ShapeSettings.GetHeight();
                x2 = -0.16667f * ShapeSettings.GetWidth();
                y2 = 0.1875f * ShapeSettings.GetHeight();
                x3 = -0.16667f * ShapeSettings.GetWidth();
                y3 = ShapeSettings.GetHeight();
                x4 = -0.08333f * ShapeSettings.GetWidth();
                y4 = 1.12963f * ShapeSettings.GetHeight();
            }
        }
        else
        {
            // The same defaults apply when there is no adjustments object at all.
            x1 = -0.08333f * ShapeSettings.GetWidth();
            y1 = 0.1875f * ShapeSettings.GetHeight();
            x2 = -0.16667f * ShapeSettings.GetWidth();
            y2 = 0.1875f * ShapeSettings.GetHeight();
            x3 = -0.16667f * ShapeSettings.GetWidth();
            y3 = ShapeSettings.GetHeight();
            x4 = -0.08333f * ShapeSettings.GetWidth();
            y4 = 1.12963f * ShapeSettings.GetHeight();
        }
        // The nested ternaries take the minimum of x1, x2 and x3, and the next line folds in x4.
        // The three pairs that follow do the same for maxX, minY and maxY. The defaults above give
        // minX -20, maxX -10, minY 15 and maxY 90.37.
        minX = x3 > (x1 > x2 ? x2 : x1) ? x1 > x2 ? x2 : x1 : x3;
        minX = x4 > minX ? minX : x4;
        maxX = x3 < (x1 < x2 ? x2 : x1) ? x1 < x2 ? x2 : x1 : x3;
        maxX = x4 < maxX ? maxX : x4;
        minY = y3 > (y1 > y2 ? y2 : y1) ? y1 > y2 ? y2 : y1 : y3;
        minY = y4 > minY ? minY : y4;
        maxY = y3 < (y1 < y2 ? y2 : y1) ? y1 < y2 ? y2 : y1 : y3;
        maxY = y4 < maxY ? maxY : y4;
        offsetX = 0f;
        float overflowX = 0f;
        offsetY = 0f;
        float overflowY = 0f;
        // A negative minimum becomes a positive shift, so the leftmost or topmost point lands on
        // left or top. Overflow past width or height is only used by the flipped cases below. With
        // the defaults, offsetX is 20, overflowY is 10.37 and offsetY is 0.
        if (minX < 0f)
        {
            offsetX = -minX;
        }
        if (maxX > width)
        {
            overflowX = maxX - width;
        }
        if (maxY > height)
        {
            overflowY = maxY - height;
        }
        if (minY < 0f)
        {
            offsetY = -minY;
        }
        // When GetIsFlippedV is true, the x values are mirrored about the box width and the
        // horizontal shift becomes the right-side overflow. For example, width 120 maps x = -20 to
        // 140. The extents were taken before mirroring, so the offsets come from the unmirrored
        // points.
        if (ShapeSettings.GetIsFlippedV())
        {
            x1 = -x1 + width;
            x2 = -x2 + width;
            x3 = -x3 + width;
            x4 = -x4 + width;
            offsetX = overflowX;
        }
        // GetIsFlippedH does the same for y against the height, and uses overflowY as the vertical
        // shift.
        if (ShapeSettings.GetIsFlippedH())
        {
            y1 = -y1 + height;
            y2 = -y2 + height;
            y3 = -y3 + height;
            y4 = -y4 + height;
            offsetY = overflowY;
        }
        GraphicsPath brushPath = null;
        // The box is moved by the same offsets as the line points, so it keeps its place relative
        // to them.
        RectangleF rect = new RectangleF(left + offsetX, top + offsetY, width, height);
        brushPath = new GraphicsPath();
        brushPath.AddRectangle(rect);
        // The brush is built over the shifted box path, but the fill is skipped when the handler's
        // xgr() returns true. The pen is used for all four strokes in either case.
        Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), brushPath);
        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
        if (!ShapeSettings.GetHandler().xgr())
        {
            fillPath.AddRectangle(rect);
            GraphicsCanvas.lpn(brush, fillPath);
        }
        // The three strokes join p1 to p2, p2 to p3 and p3 to p4, and each point gets the same
        // left/top plus offset as the box.
        GraphicsCanvas.lpo(pen, left + x1 + offsetX, top + y1 + offsetY, left + x2 + offsetX, top + y2 + offsetY);
        GraphicsCanvas.lpo(pen, left + x2 + offsetX, top + y2 + offsetY, left + x3 + offsetX, top + y3 + offsetY);
        GraphicsCanvas.lpo(pen, left + x3 + offsetX, top + y3 + offsetY, left + x4 + offsetX, top + y4 + offsetY);
        // The vertical line runs from the box top to the box bottom.
        GraphicsCanvas.lpo(pen, left + x1 + offsetX, top + offsetY, left + x1 + offsetX, top + height + offsetY);
        // Releasing the GDI+ objects here stops handles from building up over repeated draws.
        // DrawContent runs after the strokes, so the text paints over them.
        fillPath.Dispose();
        brushPath.Dispose();
        brush.Dispose();
        pen.Dispose();
        DrawContent();
    }

    internal override void DrawContent()
    {
        float x1;
        float y1;
        float x2;
        float y2;
        float x3;
        float y3;
        float x4;
        float y4;
        float minX;
        float maxX;
        float minY;
        float maxY;
        float offsetX;
        float overflowX;
        float overflowY;
        float fontScale;
        float left = ShapeSettings.GetLeft();
        float top = ShapeSettings.GetTop();
        float width = ShapeSettings.GetWidth();
        float height = ShapeSettings.GetHeight();
        // This recomputes the same points and offsets as Draw, with the null check and the count
        // check combined. Only the resulting offsets matter here, to lay the text rectangle over
        // the box Draw filled.
        if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().avsr.Count > 7)
        {
            x1 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 100000f * ShapeSettings.GetWidth();
            y1 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 100000f * ShapeSettings.GetHeight();
            x2 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[3]) / 100000f * ShapeSettings.GetWidth();
            y2 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[2]) / 100000f * ShapeSettings.GetHeight();
            x3 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[5]) / 100000f * ShapeSettings.GetWidth();
            y3 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[4]) / 100000f * ShapeSettings.GetHeight();
            x4 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[7]) / 100000f * ShapeSettings.GetWidth();
            y4 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[6]) / 100000f * ShapeSettings.GetHeight();
        }
        else
        {
            x1 = -0.08333f * ShapeSettings.GetWidth();
            y1 = 0.1875f * ShapeSettings.GetHeight();
            x2 = -0.16667f * ShapeSettings.GetWidth();
            y2 = 0.1875f * ShapeSettings.GetHeight();
            x3 = -0.16667f * ShapeSettings.GetWidth();
            y3 = ShapeSettings.GetHeight();
            x4 = -0.08333f * ShapeSettings.GetWidth();
            y4 = 1.12963f * ShapeSettings.GetHeight();
        }
        minX = x3 > (x1 > x2 ? x2 : x1) ? x1 > x2 ? x2 : x1 : x3;
        minX = x4 > minX ? minX : x4;
        maxX = x3 < (x1 < x2 ? x2 : x1) ? x1 < x2 ? x2 : x1 : x3;
        maxX = x4 < maxX ? maxX : x4;
        minY = y3 > (y1 > y2 ? y2 : y1) ? y1 > y2 ? y2 : y1 : y3;
        minY = y4 > minY ? minY : y4;
        maxY = y3 < (y1 < y2 ? y2 : y1) ? y1 < y2 ? y2 : y1 : y3;
        maxY = y4 < maxY ? maxY : y4;
        offsetX = 0f;
        overflowX = 0f;
        float offsetY = 0f;
        overflowY = 0f;
        if (minX < 0f)
        {
            offsetX = -minX;
        }
        if (maxX > width)
        {
            overflowX = maxX - width;
        }
        if (maxY > height)
        {
            overflowY = maxY - height;
        }
        if (minY < 0f)
        {
            offsetY = -minY;
        }
        if (ShapeSettings.GetIsFlippedV())
        {
            x1 = -x1 + width;
            x2 = -x2 + width;
            x3 = -x3 + width;
            x4 = -x4 + width;
            offsetX = overflowX;
        }
        if (ShapeSettings.GetIsFlippedH())
        {
            y1 = -y1 + height;
            y2 = -y2 + height;
            y3 = -y3 + height;
            y4 = -y4 + height;
            offsetY = overflowY;
        }
        RectangleF textRect = new RectangleF(left + offsetX, top + offsetY, width, height);
        // When the outline's bcjx() is false, the rectangle shrinks by half of bckf() on every
        // side. For example, bckf() of 2 takes 1 off each edge, so width 120 becomes 118.
        if (!ShapeSettings.GetOutline().bcjx())
        {
            textRect.Inflate(-(ShapeSettings.GetOutline().bckf() / 2f), -(ShapeSettings.GetOutline().bckf() / 2f));
        }
        // Left and Distributed move X right by fontScale and keep the width, so the right edge
        // moves too. General and Right trim fontScale off the width instead, and any other value
        // leaves the rectangle unchanged.
        fontScale = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
        if (ShapeSettings.GetStartArrow() == AutoFitMode.Left || ShapeSettings.GetStartArrow() == AutoFitMode.Distributed)
        {
            textRect.X += fontScale;
        }
        else if (ShapeSettings.GetStartArrow() == AutoFitMode.General || ShapeSettings.GetStartArrow() == AutoFitMode.Right)
        {
            textRect.Width -= fontScale;
        }
        // Text equal to one pooled string is not drawn at all.
        if (ShapeSettings.GetText().Equals(StringPool.Lookup(-187721542)))
        {
            return;
        }
        BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, textRect, ShapeSettings.GetText(), ShapeSettings.GetAlignment(), ShapeSettings.GetFont(), ShapeSettings.GetTextColor(), ShapeSettings.GetStartArrow(), ShapeSettings.GetEndArrow(), ShapeSettings.GetFill());
    }
}
