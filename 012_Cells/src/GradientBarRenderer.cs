/*
 * Draws a rectangular frame, a three-segment leader line through four points, and the shape's
 * text. The constructor sets the canvas transform for the shape kind. Draw computes the points
 * from adjustment values or defaults, shifts the frame so the points land at non-negative offsets,
 * fills the frame, strokes the segments and then calls DrawContent. DrawContent repeats the same
 * geometry to place the text, so both methods must compute the points identically for the text to
 * sit in the frame.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientBarRenderer : ShapeBase3
{
    internal GradientBarRenderer(Canvas canvas, float left, float top, Shape2 shape) : base(canvas, left, top, shape)
    {
        RectangleF bounds;
        Matrix verticalTransform, rotatedTransform;
        // Kind 2 mirrors vertically (y becomes height - y). Kind 3 negates both axes and
        // translates by width and height, a half-turn about the bounds' centre. Kind 4 mirrors
        // horizontally (x becomes width - x). Any other kind leaves the transform as it was.
        switch (ShapeSettings.ShapeKind)
        {
            case 2:
                float verticalM11 = 1F;
                float verticalM12 = 0F;
                float verticalM21 = 0F;
                float verticalM22 = -1F;
                float verticalDx = 0F;
                RectangleF verticalBounds = ShapeSettings.GetRenderBounds();
                Matrix verticalMatrix = new Matrix(verticalM11, verticalM12, verticalM21, verticalM22, verticalDx, verticalBounds.Height);
                verticalTransform = verticalMatrix;
                // The transform is reset first, so the mirror replaces any earlier canvas
                // transform instead of compounding with it.
                GraphicsCanvas.ResetTransform();
                GraphicsCanvas.Transform(verticalTransform);
                return;
            case 3:
                float rotatedM11 = -1F;
                float rotatedM12 = 0F;
                float rotatedM21 = 0F;
                float rotatedM22 = -1F;
                bounds = ShapeSettings.GetRenderBounds();
                float rotatedDx = bounds.Width;
                bounds = ShapeSettings.GetRenderBounds();
                rotatedTransform = new Matrix(rotatedM11, rotatedM12, rotatedM21, rotatedM22, rotatedDx, bounds.Height);
                GraphicsCanvas.ResetTransform();
                GraphicsCanvas.Transform(rotatedTransform);
                return;
            case 4:
                float horizontalM11 = -1F;
                float horizontalM12 = 0F;
                float horizontalM21 = 0F;
                float horizontalM22 = 1F;
                bounds = ShapeSettings.GetRenderBounds();
                Matrix horizontalTransform = new Matrix(horizontalM11, horizontalM12, horizontalM21, horizontalM22, bounds.Width, 0F);
                GraphicsCanvas.ResetTransform();
                GraphicsCanvas.Transform(horizontalTransform);
                return;
        }
    }
    internal override void Draw()
    {
        float x2, y2, x1, y1, x3, y3, x4, y4, shiftX, shiftY, left, top, width, height, minX, maxX, minY, maxY;
        OutlinePen
        pen;
        GraphicsPath fillPath = new GraphicsPath();
        left = ShapeSettings.GetLeft();
        top = ShapeSettings.GetTop();
        width = ShapeSettings.GetWidth();
        height = ShapeSettings.GetHeight();
        x1 = (float)0;
        y1 = (float)0;
        x2 = (float)0;
        y2 = (float)0;
        x3 = (float)0;
        y3 = (float)0;
        x4 = (float)0;
        y4 = (float)0;
        // Adjustment values are parts of 100000 of the size. Odd indices give x as a share of
        // width and even indices give y as a share of height. For example, Values[1] = -8333 with
        // width 120 gives an x1 of about -10.
        if (ShapeSettings.GetAdjustments() != null)
        {
            // The list is indexed up to 7, so it must hold at least eight values.
            if (ShapeSettings.GetAdjustments().Values.Count > 7)
            {
                x1 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f * (float)ShapeSettings.GetWidth();
                y1 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f * (float)ShapeSettings.GetHeight();
                x2 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[3]) / 100000f * (float)ShapeSettings.GetWidth();
                y2 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000f * (float)ShapeSettings.GetHeight();
                x3 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[5]) / 100000f * (float)ShapeSettings.GetWidth();
                y3 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[4]) / 100000f * (float)ShapeSettings.GetHeight();
                x4 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[7]) / 100000f * (float)ShapeSettings.GetWidth();
                y4 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[6]) / 100000f * (float)ShapeSettings.GetHeight();
            }
            else
            {
                // With width 120 and height 80, the default points are (-10, 15), (-20, 15), (-20,
                // 80) and (-10, 90.37). The leader therefore lies left of the shape and ends below
                // it.
                x1 = -0.08333f * (float)ShapeSettings.GetWidth();
                y1 = 0.1875f * (float)ShapeSettings.GetHeight();
                x2 = -0.16667f * (float)ShapeSettings.GetWidth();
                y2 = 0.1875f * (float)ShapeSettings.GetHeight();
                x3 = -0.16667f * (float)ShapeSettings.GetWidth();
                y3 = (float)ShapeSettings.GetHeight();
                x4 = -0.08333f * (float)ShapeSettings.GetWidth();
                y4 = 1.12963f * (float)ShapeSettings.GetHeight();
            }
        }
        else
        {
            x1 = -0.08333f * (float)ShapeSettings.GetWidth();
            y1 = 0.1875f * (float)ShapeSettings.GetHeight();
            x2 = -0.16667f * (float)ShapeSettings.GetWidth();
            y2 = 0.1875f * (float)ShapeSettings.GetHeight();
            x3 = -0.16667f * (float)ShapeSettings.GetWidth();
            y3 = (float)ShapeSettings.GetHeight();
            x4 = -0.08333f * (float)ShapeSettings.GetWidth();
            y4 = 1.12963f * (float)ShapeSettings.GetHeight();
        }
        // Bounding box of the four points: each bound is the minimum or maximum of x1 and x2, then
        // of x3, then of x4.
        minX = x3 > (x1 > x2 ? x2 : x1) ? x1 > x2 ? x2 : x1 : x3;
        minX = x4 > minX ? minX : x4;
        maxX = x3 < (x1 < x2 ? x2 : x1) ? x1 < x2 ? x2 : x1 : x3;
        maxX = x4 < maxX ? maxX : x4;
        minY = y3 > (y1 > y2 ? y2 : y1) ? y1 > y2 ? y2 : y1 : y3;
        minY = y4 > minY ? minY : y4;
        maxY = y3 < (y1 < y2 ? y2 : y1) ? y1 < y2 ? y2 : y1 : y3;
        maxY = y4 < maxY ? maxY : y4;
        shiftX = (float)0;
        float overflowRight = (float)0;
        shiftY = (float)0;
        float overflowBottom = (float)0;
        // A point left of or above the origin moves the frame by that amount, so the whole figure
        // starts at zero. With the defaults at width 120, minX is -20, so shiftX is 20 and shiftY
        // stays 0.
        if (minX < 0f)
        {
            shiftX = -minX;
        }
        // The overflow past the right and bottom edges is kept for the flipped case. With the
        // defaults at height 80, maxY of 90.37 gives an overflowBottom of about 10.37.
        if (maxX > (float)width)
        {
            overflowRight = maxX - (float)width;
        }
        if (maxY > (float)height)
        {
            overflowBottom = maxY - (float)height;
        }
        if (minY < 0f)
        {
            shiftY = -minY;
        }
        // When flipped, x is mirrored within the width, so the leftmost point becomes the
        // rightmost and the right overflow becomes the horizontal shift.
        if (ShapeSettings.GetIsFlippedH())
        {
            x1 = -x1 + (float)width;
            x2 = -x2 + (float)width;
            x3 = -x3 + (float)width;
            x4 = -x4 + (float)width;
            shiftX = overflowRight;
        }
        // The same flag also mirrors y within the height and takes the bottom overflow as the
        // vertical shift.
        if (ShapeSettings.GetIsFlippedH())
        {
            y1 = -y1 + (float)height;
            y2 = -y2 + (float)height;
            y3 = -y3 + (float)height;
            y4 = -y4 + (float)height;
            shiftY = overflowBottom;
        }
        GraphicsPath
        boundsPath;
        // The frame keeps the shape's size and only moves by the shifts. The line endpoints below
        // get the same offsets, so they stay attached to the frame.
        RectangleF frame = new RectangleF(left + shiftX, top + shiftY, (float)width, (float)height);
        boundsPath = new GraphicsPath();
        boundsPath.AddRectangle(frame);
        // The brush is built on the frame's path, so its extent matches the frame. It is created
        // even when no fill is drawn and is disposed with the other objects below.
        Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), boundsPath);
        pen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
        // The frame is filled only when the fill handler is not empty. The three segments are
        // drawn either way.
        if (!ShapeSettings.GetHandler().IsEmpty())
        {
            fillPath.AddRectangle(frame);
            GraphicsCanvas.FillPath(brush, fillPath);
        }
        // The segments join point 1 to 2, 2 to 3 and 3 to 4, each offset by the frame position
        // plus the shifts.
        GraphicsCanvas.DrawLine(pen, left + x1 + shiftX, top + y1 + shiftY, left + x2 + shiftX, top + y2 + shiftY);
        GraphicsCanvas.DrawLine(pen, left + x2 + shiftX, top + y2 + shiftY, left + x3 + shiftX, top + y3 + shiftY);
        GraphicsCanvas.DrawLine(pen, left + x3 + shiftX, top + y3 + shiftY, left + x4 + shiftX, top + y4 + shiftY);
        // These objects are disposed before DrawContent runs, since it draws the text with its own
        // calls.
        fillPath.Dispose();
        boundsPath.Dispose();
        brush.Dispose();
        pen.Dispose();
        DrawContent();
    }
    /// <summary>
    /// Recomputes the points and shifts exactly as Draw does, because the text box must sit in the
    /// same shifted frame. A change to the geometry in one method has to be made in the other.
    /// </summary>
    internal override void DrawContent()
    {
        float x1, y1, x2, y2, x3, y3, x4, y4, width, height, minX, maxX, minY, maxY, shiftX, shiftY, overflowRight, overflowBottom, fontScale;
        float left = ShapeSettings.GetLeft();
        float top = ShapeSettings.GetTop();
        width = ShapeSettings.GetWidth();
        height = ShapeSettings.GetHeight();
        x1 = (float)0;
        y1 = (float)0;
        x2 = (float)0;
        y2 = (float)0;
        x3 = (float)0;
        y3 = (float)0;
        x4 = (float)0;
        y4 = (float)0;
        // As in Draw, adjustments are read at indices 0 to 7 only when at least eight values are
        // present.
        if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 7)
        {
            x1 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f * (float)ShapeSettings.GetWidth();
            y1 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f * (float)ShapeSettings.GetHeight();
            x2 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[3]) / 100000f * (float)ShapeSettings.GetWidth();
            y2 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000f * (float)ShapeSettings.GetHeight();
            x3 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[5]) / 100000f * (float)ShapeSettings.GetWidth();
            y3 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[4]) / 100000f * (float)ShapeSettings.GetHeight();
            x4 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[7]) / 100000f * (float)ShapeSettings.GetWidth();
            y4 = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[6]) / 100000f * (float)ShapeSettings.GetHeight();
        }
        else
        {
            x1 = -0.08333f * (float)ShapeSettings.GetWidth();
            y1 = 0.1875f * (float)ShapeSettings.GetHeight();
            x2 = -0.16667f * (float)ShapeSettings.GetWidth();
            y2 = 0.1875f * (float)ShapeSettings.GetHeight();
            x3 = -0.16667f * (float)ShapeSettings.GetWidth();
            y3 = (float)ShapeSettings.GetHeight();
            x4 = -0.08333f * (float)ShapeSettings.GetWidth();
            y4 = 1.12963f * (float)ShapeSettings.GetHeight();
        }
        minX = x3 > (x1 > x2 ? x2 : x1) ? x1 > x2 ? x2 : x1 : x3;
        minX = x4 > minX ? minX : x4;
        maxX = x3 < (x1 < x2 ? x2 : x1) ? x1 < x2 ? x2 : x1 : x3;
        maxX = x4 < maxX ? maxX : x4;
        minY = y3 > (y1 > y2 ? y2 : y1) ? y1 > y2 ? y2 : y1 : y3;
        minY = y4 > minY ? minY : y4;
        maxY = y3 < (y1 < y2 ? y2 : y1) ? y1 < y2 ? y2 : y1 : y3;
        maxY = y4 < maxY ? maxY : y4;
        shiftX = (float)0;
        overflowRight = (float)0;
        shiftY = (float)0;
        overflowBottom = (float)0;
        if (minX < 0f)
        {
            shiftX = -minX;
        }
        if (maxX > (float)width)
        {
            overflowRight = maxX - (float)width;
        }
        if (maxY > (float)height)
        {
            overflowBottom = maxY - (float)height;
        }
        if (minY < 0f)
        {
            shiftY = -minY;
        }
        if (ShapeSettings.GetIsFlippedH())
        {
            x1 = -x1 + (float)width;
            x2 = -x2 + (float)width;
            x3 = -x3 + (float)width;
            x4 = -x4 + (float)width;
            shiftX = overflowRight;
        }
        if (ShapeSettings.GetIsFlippedH())
        {
            y1 = -y1 + (float)height;
            y2 = -y2 + (float)height;
            y3 = -y3 + (float)height;
            y4 = -y4 + (float)height;
            shiftY = overflowBottom;
        }
        RectangleF textBounds = new RectangleF(left + shiftX, top + shiftY, (float)width, (float)height);
        // A visible outline shrinks the box by half its weight on each side. For example, a weight
        // of 2 turns a 120 by 80 box into 118 by 78.
        if (!ShapeSettings.GetOutline().IsHidden())
        {
            textBounds.Inflate(-(ShapeSettings.GetOutline().GetWeight() / 2f), -(ShapeSettings.GetOutline().GetWeight() / 2f));
        }
        fontScale = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
        // For left alignments the box moves right by the font scale and keeps its width. For right
        // alignments it keeps its position and loses that much width. Either way the text gains a
        // margin on the aligned side.
        if (ShapeSettings.GetStartArrow() == AutoFitMode.Left || ShapeSettings.GetStartArrow() == AutoFitMode.BottomLeft)
        {
            textBounds.X += fontScale;
        }
        else if (ShapeSettings.GetStartArrow() == AutoFitMode.Right || ShapeSettings.GetStartArrow() == AutoFitMode.BottomRight)
        {
            textBounds.Width -= fontScale;
        }
        // Returns without drawing when the text equals a particular pooled string.
        if (ShapeSettings.GetText().Equals(StringPool.Lookup(-187721542)))
        {
            return;
        }
        // Text is drawn inside the adjusted box with the shape's alignment, font, colour, start
        // and end settings and fill.
        BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, textBounds, ShapeSettings.GetText(), ShapeSettings.GetAlignment(), ShapeSettings.GetFont(), ShapeSettings.GetTextColor(), ShapeSettings.GetStartArrow(), ShapeSettings.GetEndArrow(), ShapeSettings.GetFill());
    }
}
