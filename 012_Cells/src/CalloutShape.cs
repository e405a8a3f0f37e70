/*
 * Draws a callout made of a rectangular frame and one straight leader line. The constructor may
 * first install a mirroring transform on the canvas, chosen by the shape kind. Draw places the
 * line's ends from four adjustment values, each scaled against the shape's height or width, or
 * from fixed defaults. It then fills the frame unless the handler's check says not to, strokes the
 * line, and draws the content last.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class CalloutShape : ShapeBase3
{
    internal CalloutShape(Canvas canvas, float left, float top, Shape2 shape) : base(canvas, left, top, shape)
    {
        RectangleF d0;
        Matrix t0;
        switch (ShapeSettings.ShapeKind)
        {
            // Kind 2 maps y to height minus y, a vertical mirror; kind 3 mirrors both axes; kind 4
            // maps x to width minus x. Any other kind leaves the canvas untouched, and lpw is
            // called before each transform is applied.
            case 2:
                d0 = ShapeSettings.GetRenderBounds();
                t0 = new Matrix(1f, 0f, 0f, -1f, 0f, d0.Height);
                GraphicsCanvas.lpw();
                GraphicsCanvas.lpn(t0);
                break;
            case 3:
                d0 = ShapeSettings.GetRenderBounds();
                t0 = new Matrix(-1f, 0f, 0f, -1f, d0.Width, d0.Height);
                GraphicsCanvas.lpw();
                GraphicsCanvas.lpn(t0);
                break;
            case 4:
                d0 = ShapeSettings.GetRenderBounds();
                t0 = new Matrix(-1f, 0f, 0f, 1f, d0.Width, 0f);
                GraphicsCanvas.lpw();
                GraphicsCanvas.lpn(t0);
                break;
        }
    }

    internal override void Draw()
    {
        float mirroredStartX;
        float mirroredEndX;
        float mirroredStartY;
        float mirroredEndY;
        GraphicsPath linePath = new GraphicsPath();
        float left = ShapeSettings.GetLeft();
        float top = ShapeSettings.GetTop();
        float width = ShapeSettings.GetWidth();
        float height = ShapeSettings.GetHeight();
        float adjustStartY = 0f;
        float adjustStartX = 0f;
        float adjustEndY = 0f;
        float adjustEndX = 0f;
        if (ShapeSettings.GetAdjustments() != null)
        {
            // At least four adjustments are needed; each is in units of 1/100000 of a side, so a
            // first value of 18750 with height 80 gives a start Y of 15.
            if (ShapeSettings.GetAdjustments().avsr.Count > 3)
            {
                adjustStartY = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 100000f * ShapeSettings.GetHeight();
                adjustStartX = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 100000f * ShapeSettings.GetWidth();
                adjustEndY = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[2]) / 100000f * ShapeSettings.GetHeight();
                adjustEndX = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[3]) / 100000f * ShapeSettings.GetWidth();
            }
            else
            {
                // The default ends put the start left of the frame and the end below it: width 120
                // and height 80 give a start near (-10, 15) and an end near (-46, 90).
                adjustStartY = 0.1875f * (ShapeSettings.GetHeight());
                adjustStartX = -0.08333f * (ShapeSettings.GetWidth());
                adjustEndY = 1.125f * (ShapeSettings.GetHeight());
                adjustEndX = -0.38333f * (ShapeSettings.GetWidth());
            }
        }
        else
        {
            adjustStartY = 0.1875f * (ShapeSettings.GetHeight());
            adjustStartX = -0.08333f * (ShapeSettings.GetWidth());
            adjustEndY = 1.125f * (ShapeSettings.GetHeight());
            adjustEndX = -0.38333f * (ShapeSettings.GetWidth());
        }
        float startX = adjustStartX;
        float startY = adjustStartY;
        float endX = adjustEndX;
        float endY = adjustEndY;
        float dx = 0;
        float dy = 0;
        PointF center = new PointF(ShapeSettings.GetWidth() / 2, ShapeSettings.GetHeight() / 2);
        // When the vertical flag is set, the X coordinates are mirrored about the centre, so each
        // becomes width minus its old value: with width 120 a start X of -10 becomes 130.
        if (ShapeSettings.GetIsFlippedV())
        {
            mirroredStartX = center.X - startX;
            mirroredEndX = center.X - endX;
            startX = center.X + mirroredStartX;
            endX = center.X + mirroredEndX;
        }
        // When the horizontal flag is set, the Y coordinates are mirrored the same way: with
        // height 80 a start Y of 15 becomes 65.
        if (ShapeSettings.GetIsFlippedH())
        {
            mirroredStartY = center.Y - startY;
            mirroredEndY = center.Y - endY;
            startY = center.Y + mirroredStartY;
            endY = center.Y + mirroredEndY;
        }
        GraphicsPath framePath = new GraphicsPath();

        if (ShapeSettings.swapAxes)
        {
            RectangleF rect = new RectangleF(left, top, width, height);
            framePath.AddRectangle(rect);
            // The line ends are offsets from the shape's top-left corner, so left and top are
            // added to place them on the canvas.
            linePath.AddLine(left + startX, top + startY, left + endX, top + endY);
        }
        else
        {
            RectangleF rect = new RectangleF(left + dx, top + dy, width, height);
            framePath.AddRectangle(rect);
            linePath.AddLine(left + startX + dx, top + startY + dy, left + endX + dx, top + endY + dy);
        }

        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
        Brush brush0 = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), framePath);

        // The frame fill is skipped when the handler's xgr returns true, but the leader line is
        // stroked in every case.
        if (!ShapeSettings.GetHandler().xgr())
        {
            GraphicsCanvas.lpn(brush0, framePath);
        }

        GraphicsCanvas.lpn(pen, linePath);

        // Content is drawn after the frame and line, so it sits on top of them.
        DrawContent();
    }
}
