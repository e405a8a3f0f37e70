/*
 * Draws a rectangular shape. DrawShape paints the shadow, outline, fill and border and registers
 * any link. Draw calls it, works out the net flip through the parent frames, and then either
 * renders the content offscreen with effects or draws the text, mirrored when the flip code asks
 * for it. The mirror is applied after DrawShape, so it only affects that later output.
 */
using Aspose.Cells;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
internal sealed partial class ShapeRenderer5 : ShapeBase3
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool drawAsImage;
    private void DrawShape(Canvas canvas, Shape2 shape)
    {
        RectangleF bounds = shape.GetBounds();
        bool hasFill = !shape.GetHandler().IsEmpty();
        bool hasOutline = !shape.GetOutline().IsHidden();
        ShapeElement element = shape.model.GetElement();
        if (element != null && element.LeftMargin() > 0)
        {
            // LeftMargin is in points. At 96 DPI a margin of 9 gives 12 pixels, so the shadow
            // grows by 12 in width and height and its origin moves back by 6.
            float margin = (float)(UnitConverter3.ScreenDpi() * element.LeftMargin() / 72);
            DrawShadow(canvas, originX - margin / 2, originY - margin / 2, bounds.Width + margin, bounds.Height + margin, hasFill, hasOutline);
            DrawOutline(canvas, originX, originY, bounds.Width, bounds.Height);
        }
        else
        {
            DrawShadow(canvas, originX, originY, bounds.Width, bounds.Height, hasFill, hasOutline);
            DrawOutline(canvas, originX, originY, bounds.Width, bounds.Height);
        }
        if (!shape.GetHandler().IsEmpty())
        {
            GraphicsPath path = CreatePath(bounds);
            shape.SetOutlinePath(path);
            GradientFill2 gradient = shape.GetHandler().GetFill().GetGradient();
            float angle = gradient.Angle();
            // The gradient angle is negated when exactly one flip is set, unless TryAdjustAngle
            // handled it. It is restored after filling, so the shape keeps its own angle.
            if (!TryAdjustAngle(shape))
            {
                gradient.SetAngle(shape.GetIsFlippedV() ^ shape.GetIsFlippedH() ? -angle : angle);
            }
            DrawImageFill(canvas, originX, originY, bounds.Width, bounds.Height);
            gradient.SetAngle(angle);
        }
        if (!shape.GetOutline().IsHidden())
        {
            // Arrowheads are cleared before the pen is built so that the rectangle border has
            // none, and the saved types are put back afterwards.
            ArrowHeadType beginArrow = shape.GetOutline().GetBeginArrowType();
            ArrowHeadType endArrow = shape.GetOutline().GetEndArrowType();
            shape.GetOutline().SetBeginArrowType(ArrowHeadType.None);
            shape.GetOutline().SetEndArrowType(ArrowHeadType.None);
            OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
            // Weights up to 1 go through an integer rectangle, which truncates the coordinates;
            // heavier lines use the float StrokeRectangle.
            if (shape.GetOutline().GetWeight() <= 1)
            {
                Rectangle rectangle = new Rectangle((int)shape.GetLeft(), (int)shape.GetTop(), (int)shape.GetWidth(), (int)shape.GetHeight());
                canvas.DrawRectangle(pen, rectangle);
            }
            else
            {
                canvas.StrokeRectangle(pen, shape.GetLeft(), shape.GetTop(), shape.GetWidth(), shape.GetHeight());
            }
            shape.GetOutline().SetBeginArrowType(beginArrow);
            shape.GetOutline().SetEndArrowType(endArrow);
        }
        CellLink link = shape.model.GetLink();
        // A link is added only when it has a path and swapAxes is set.
        if (link != null && link.GetPath() != null && shape.swapAxes)
        {
            canvas.AddLink(shape.GetBounds(), link.GetPath());
        }
    }

    internal override GraphicsPath CreatePath(RectangleF a)
    {
        GraphicsPath path = new GraphicsPath();
        path.AddRectangle(a);
        return path;
    }

    internal override void Draw()
    {
        DrawShape(GraphicsCanvas, ShapeSettings);
        RectangleF bounds = ShapeSettings.GetBounds();
        bool flippedV = ShapeSettings.GetIsFlippedV();
        bool flippedH = ShapeSettings.GetIsFlippedH();
        // Outside the first pass, each Frame2 ancestor's flips are XORed in, stopping at the first
        // parent that is not a Frame2. A shape flipped horizontally inside a frame flipped
        // horizontally ends up unflipped.
        if (!ShapeSettings.isFirstPass)
        {
            Frame2 frame = ShapeSettings.model.GetParent() as Frame2;
            while (frame != null)
            {
                flippedV = flippedV ^ frame.IsFlippedV();
                flippedH = flippedH ^ frame.IsFlippedH();
                frame = frame.GetParent() as Frame2;
            }
        }
        float centerX = bounds.X + bounds.Width / 2;
        int code = BrushTransforms.GetCombinationCode(flippedV, flippedH);
        // Codes 2 and 4 mirror horizontally about the centre. With centerX = 50, a point at x = 30
        // maps to -30 + 100 = 70. The state is saved first and restored after drawing.
        GraphicsState mirrorState = null;
        if (code == 2 || code == 4)
        {
            mirrorState = GraphicsCanvas.Save();
            Matrix mirror = new Matrix(-1, 0, 0, 1, centerX * 2, 0);
            GraphicsCanvas.MultiplyTransform(mirror);
        }
        int mode = ImageFactory.ModeFixed;
        if (drawAsImage && !ShapeSettings.swapAxes)
        {
            // The image size rounds the bounds: 100.4 gives 100 and 100.6 gives 101.
            Canvas imageCanvas = ImageFactory.CreateImage(mode, (int)(bounds.Width + 0.5), (int)(bounds.Height + 0.5), ImageFormat.Png, GraphicsCanvas.GetRenderOptions(), null, null, new FontFallbackResolver());
            try
            {
                new ShapeRenderer5(imageCanvas, originX, originY, ShapeSettings).DrawContent();
                Bitmap image = new EffectRenderer(bounds, bounds, imageCanvas.GetBitmap(), ShapeSettings.model.GetEffects()).Render().ToBitmap();
                // The effect image may differ in size from the bounds and is centred on them:
                // bounds 100 wide and an image 120 wide put x at bounds.X - 10.
                float x = bounds.X + (bounds.Width - image.Width) / 2;
                float y = bounds.Y + (bounds.Height - image.Height) / 2;
                GraphicsCanvas.DrawImage(image, x, y, image.Width, image.Height);
                image.Dispose();
                // The mirror has to be restored here because this path returns before the restore
                // at the end.
                if (mirrorState != null)
                {
                    GraphicsCanvas.Restore(mirrorState);
                }
                return;
            }
            finally
            {
                if (imageCanvas != null)
                {
                    imageCanvas.Dispose();
                }
            }
        }
        base.DrawText(bounds);
        if (mirrorState != null)
        {
            GraphicsCanvas.Restore(mirrorState);
        }
    }
}
