/*
 * Draws a scene tree of text, paths, clipped shape groups and pictures onto a GDI+ Graphics. It
 * does this by acting as the visitor that the tree's Accept calls back. Each public entry point
 * builds a fresh CanvasContext, and RenderPage switches the target to point units for the walk and
 * restores it afterwards. Paired Add/Remove callbacks push and pop transforms, clips, layers and
 * inherited fill and stroke frames. The path callbacks only feed a GraphicsPathBuilder, which
 * RemoveClip then fills and strokes. Pictures are drawn through GDI+ or, for bitwise raster
 * operations, by combining raw 32-bit pixels directly into pageBitmap.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/// <summary>
/// All visiting methods share the fields below, so the calls belonging to one tree walk must not
/// interleave with another walk on the same instance.
/// </summary>
internal class PageRenderer2 : ElementVisitor
{
    /// <summary>
    /// Innermost fill and stroke, set by AddClip. Each frame links to the enclosing one, and
    /// RemoveClip steps back to the parent after drawing, so nested composite shapes inherit
    /// whatever they leave null.
    /// </summary>
    private StyleFrame styleFrame;
    /// <summary>
    /// Collects the geometry reported between AddClip and RemoveClip (brushes, polylines, Bézier
    /// curves) into one path that RemoveClip measures, fills and strokes.
    /// </summary>
    private readonly GraphicsPathBuilder pathBuilder = new GraphicsPathBuilder();
    /// <summary>
    /// verStack holds transforms and clipStack holds clip regions saved by RenderTransform;
    /// RenderState pops them, so every node that pushed must later reach RenderState exactly once.
    /// </summary>
    private readonly Stack verStack = new Stack(), clipStack = new Stack();
    
    /// <summary>
    /// Shared typographic format that also measures trailing spaces; callers that need other flags
    /// clone it first, as ApplyState does for right-to-left text.
    /// </summary>
    private static readonly StringFormat Format =  new StringFormat(StringFormat.GenericTypographic);

    static PageRenderer2()
    {
        Format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
    }

    /// <summary>
    /// Read once per instance. When true, text gets its own graphics container, clips are reduced
    /// to a scaled bounding rectangle, and pictures use clamped, pixel-rounded drawing with a
    /// device-space fallback.
    /// </summary>
    private readonly bool supportForCroppedImages = RuntimePlatform.IsNeverEnabled();

    /// <summary>
    /// A temporary cache of the target image
    /// </summary>
    public Bitmap pageBitmap;

    /// <summary>
    /// Handed to every CanvasContext and cloned by packedImage to decode pictures piece by piece;
    /// packedImage dereferences it, so it must be set before pictures reach that path.
    /// </summary>
    public IGraphicsCanvas decoderFactory;

    /// <summary>
    /// Rebuilt at the start of each public entry point from decoderFactory, the target graphics and
    /// pageBitmap; drawing goes through its current or root layer rather than through the graphics
    /// argument directly.
    /// </summary>
    private CanvasContext Context;
    private Graphics gfx;
    /// <summary>
    /// Valid only while RenderPage's using block runs; text drawing resolves fonts through it, so
    /// visiting methods must be called from inside record.Accept.
    /// </summary>
    private PrivateFontLoader fontCache;

    /// <summary>
    /// Renders the page content onto the <paramref name="graphics"/>.
    /// </summary>
    /// <param name="record">the top level node of the page</param>
    /// <param name="graphics">the target</param>
    public void RenderPage(SceneNode record, Graphics graphics)
    {
        this.Context = new CanvasContext(this.decoderFactory, graphics, pageBitmap);
        if (record == null)
        {
            throw new ArgumentNullException("Record can not be null.");
        }
        if (graphics == null)
        {
            throw new ArgumentNullException("Graphics context can not be null.");
        }
        // Page unit and scale are saved and forced to points at scale 1, so every coordinate in
        // the tree is read as points; both are put back after the walk.
        GraphicsUnit prevPageUnit = graphics.PageUnit;
        graphics.PageUnit = GraphicsUnit.Point;
        float prevPageScale = graphics.PageScale;
        graphics.PageScale = 1.0f;
        this.gfx = graphics;
        // The font loader lives exactly as long as the tree walk and is disposed when Accept
        // returns or throws.
        using (PrivateFontLoader cache = this.fontCache =  new PrivateFontLoader())
        {
            record.Accept(this);
        }
        graphics.PageScale = prevPageScale;
        graphics.PageUnit = prevPageUnit;
    }

    /// <summary>
    /// Renders a page fragment with the given zoom, performing the equivalent of <see cref="RenderPage(SceneNode,Graphics)"/>,
    /// and determines the size of the fragment on the target <paramref name="graphics"/>.
    /// </summary>
    /// <param name="record">the top level node of the fragment to measure</param>
    /// <param name="size">the size of the fragment</param>
    /// <param name="graphics">the target</param>
    /// <param name="x">the X-coordinate of the top left corner of the fragment</param>
    /// <param name="y">the Y-coordinate of the top left corner of the fragment</param>
    /// <param name="zoom">the scaling factor</param>
    /// <returns>the scaled size of the fragment</returns>
    /// <exception cref="ArgumentNullException">one of the parameters is null</exception>
    public SizeF RenderScaledSize(SceneNode record, SizeF size, Graphics graphics, float x, float y, float zoom)
    {
        this.Context = new CanvasContext(this.decoderFactory, graphics, pageBitmap);

        if (record == null)
        {
            throw new ArgumentNullException("record");
        }
        if (graphics == null)
        {
            throw new ArgumentNullException("graphics");
        }
        // Zoom must be positive; zero or a negative value throws before anything is drawn.
        if (zoom <= 0f)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312833014));
        }

        // The existing transform is rebuilt with its offsets converted to internal units, and the
        // translation to (x, y) is added to it.
        Matrix matrix = calculateMatrix(graphics, x, y); // transform
        // Prepending scales the fragment's own coordinates before the translation, so the zoom
        // enlarges content about the fragment origin instead of moving it. For example, with zoom
        // 2 and x = 10, a point at 5 lands at 2 × 5 + 10 = 20 in the base space.
        matrix.Scale(zoom, zoom, MatrixOrder.Prepend); // zoom

        Matrix prevTransform = graphics.Transform;
        graphics.Transform = matrix;
        RenderPage(record, graphics);
        // RenderPage restores PageUnit and PageScale itself, so only the transform is put back
        // here.
        graphics.Transform = prevTransform;

        // By now the caller's page unit is back in place, so the inverse conversion maps internal
        // units to the caller's units. With PageUnit Point and PageScale 2, a size of (100, 50)
        // becomes (50, 25), and zoom 3 then yields (150, 75).
        var convertedSizeF = calculateInvertedPoint(size.ToPointF(), graphics);

        return new SizeF(
            convertedSizeF.X * zoom,
            convertedSizeF.Y * zoom
            );
    }

    /// <summary>
    /// Measures a fragment, adjusts its scale to fit into (<paramref name="maxWidth"/>, <paramref name="maxHeight"/>) box 
    /// and returns the scaling factor.
    /// </summary>
    /// <param name="record">the fragment to render</param>
    /// <param name="size">the size of the fragment</param>
    /// <param name="graphics">the target</param>
    /// <param name="x">the x coordinate where the fragment resides on the target graphics surface</param>
    /// <param name="y">the y coordinate where the fragment resides on the target graphics surface</param>
    /// <param name="maxWidth">Maximum width</param>
    /// <param name="maxHeight">Maximum height</param>
    /// <returns>the scale factor that fits the fragment into the (<paramref name="maxWidth"/>, <paramref name="maxHeight"/>) box</returns>
    public float FitScale(SceneNode record, SizeF size, Graphics graphics, float x, float y, float maxWidth, float maxHeight)
    {
        this.Context = new CanvasContext(this.decoderFactory, graphics, pageBitmap);
        if (record == null)
        {
            throw new ArgumentNullException("record");
        }
        if (graphics == null)
        {
            throw new ArgumentNullException("graphics");
        }
        if (maxWidth <= 0f)
        {
            throw new ArgumentOutOfRangeException("maxWidth");
        }
        if (maxHeight <= 0f)
        {
            throw new ArgumentOutOfRangeException("maxHeight");
        }

        float scale;
        Matrix matrix = calculateMatrix(graphics, x, y); // transform
        // The box is converted into internal units so that both ratios compare values in the same
        // unit.
        PointF scaledPoint = calculatePoint(new PointF(maxWidth, maxHeight), graphics);

        float fitScaleX = (scaledPoint.X / size.Width);
        float fitScaleY = (scaledPoint.Y / size.Height);
        // The smaller ratio keeps both axes inside the box. For example, a box of (200, 100) in
        // points at scale 1 and a fragment of (400, 100) give ratios 0.5 and 1, so the scale is
        // 0.5.
        scale = Math.Min(fitScaleX, fitScaleY);

        // Prepended just like the zoom in RenderScaledSize, so the scaling acts in fragment space
        // and leaves the translated position fixed.
        matrix.Scale(scale, scale, MatrixOrder.Prepend); // zoom

        Matrix prevTransform = graphics.Transform;
        graphics.Transform = matrix;
        RenderPage(record, graphics);
        graphics.Transform = prevTransform;

        return scale;
    }


    /// <summary>
    /// Calculates the transformation matrix respecting the <paramref name="graphics"/>' <see cref="Graphics.PageUnit"/>.
    /// </summary>
    /// <param name="graphics">the graphics whose matrix serves as a base</param>
    /// <param name="x">the accumulated offset on the X axis</param>
    /// <param name="y">the accumulated offset on the Y axis</param>
    /// <returns>Matrix</returns>
    private static Matrix calculateMatrix(Graphics graphics, float x, float y)
    {
        // Keeps the linear part of the current transform but replaces its offsets with their
        // converted values. It then prepends the converted (x, y) translation so that the
        // translation is applied in the transformed space. The caller owns the returned Matrix.
        Matrix transform = graphics.Transform;
        PointF point = calculatePoint(new PointF(transform.OffsetX, transform.OffsetY), graphics);
        float[] elements = transform.Elements;
        Matrix result = new Matrix(elements[0], elements[1], elements[2], elements[3], point.X, point.Y);
        point = calculatePoint(new PointF(x, y), graphics);
        result.Translate(point.X, point.Y, MatrixOrder.Prepend);
        return result;
    }

    /// <summary>
    /// Converts a <see cref="Point"/> to internal measurement units
    /// </summary>
    /// <param name="point">The point to convert</param>
    /// <param name="graphics">Gives the page units</param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    private static PointF calculatePoint(PointF point, Graphics graphics)
    {
        // Each unit is first converted through MathHelper and then falls through to the World
        // case, which multiplies by PageScale; Point and World skip the conversion. For example,
        // PageUnit Point with PageScale 2 turns (10, 5) into (20, 10).
        switch (graphics.PageUnit)
        {
            case GraphicsUnit.Inch:
                point.X = (float)MathHelper.FromInches(point.X);
                point.Y = (float)MathHelper.FromInches(point.Y);
                goto case GraphicsUnit.World;
            case GraphicsUnit.Millimeter:
                point.X = (float)MathHelper.FromMillimeters(point.X);
                point.Y = (float)MathHelper.FromMillimeters(point.Y);
                goto case GraphicsUnit.World;
            case GraphicsUnit.Pixel:
                point.X = (float)MathHelper.ScaleByDpi(point.X, graphics.DpiX);
                point.Y = (float)MathHelper.ScaleByDpi(point.Y, graphics.DpiY);
                goto case GraphicsUnit.World;
            case GraphicsUnit.Display:

                if (graphics.DpiX >= 300.0f && graphics.DpiY >= 300.0f)
                {
                    //Display pints with dpi >= 300 is the real pixels
                    point.X = (float) MathHelper.ScaleByDpi(point.X, 100.0);
                    point.Y = (float) MathHelper.ScaleByDpi(point.Y, 100.0);
                }
                else
                {
                    //Display points with dpi < 300 is the logical pixels 
                    point.X = (float) MathHelper.ScaleByDpi(point.X, graphics.DpiX);
                    point.Y = (float) MathHelper.ScaleByDpi(point.Y, graphics.DpiY);

                }
                goto case GraphicsUnit.World;
            case GraphicsUnit.Document:
                // Document units are converted at a fixed 300 dpi, independent of the device
                // resolution.
                point.X = (float) MathHelper.ScaleByDpi(point.X, 300.0);
                point.Y = (float) MathHelper.ScaleByDpi(point.Y, 300.0);
                goto case GraphicsUnit.World;
            case GraphicsUnit.Point: 
            case GraphicsUnit.World:
                return new PointF(point.X * graphics.PageScale, point.Y * graphics.PageScale);
            default:
                // Every named GraphicsUnit has a case above, so only a value outside the enum
                // reaches this throw.
                throw new InvalidOperationException("Only support metric page unit");
        }
    }

    /// <summary>
    /// Inverts a <see cref="Point"/> from internal measurement units
    /// </summary>
    /// <param name="point">The point to convert</param>
    /// <param name="graphics">Gives the page units</param>
    /// <returns></returns>
    private static PointF calculateInvertedPoint(PointF point, Graphics graphics)
    {
        // Converting (1, 1) yields the per-axis factor, and dividing by it inverts calculatePoint
        // because each axis is scaled linearly. For example, a factor of (2, 2) maps (10, 6) to
        // (5, 3).
        var pt = calculatePoint(new PointF(1, 1), graphics);
        return new PointF(point.X / pt.X, point.Y / pt.Y);
    }

    /// <summary>
    /// Draws the string.
    /// </summary>
    /// <param name="text">The text.</param>
    public override void ApplyState(TextShape2 text)
    {
        GraphicsContainer container = null;

        // Text is wrapped in a container only in this mode and only under a non-identity
        // transform. The container is ended after RenderState, so changes made inside it are
        // discarded together.
        if (this.supportForCroppedImages)
        {
            if (!TransformMatrix.IsIdentity(text.RenderTransform))
            {
                // The page unit is read before BeginContainer and written back inside the
                // container, so the text keeps the unit the renderer works in.
                GraphicsUnit unit = this.Context.GetCurrent().gdiGraphics().PageUnit;
                container = this.Context.GetCurrent().gdiGraphics().BeginContainer();
                this.Context.GetCurrent().gdiGraphics().PageUnit = unit;
            }
        }


        using (Font theFont = FontResolver.GetFont(text.Font, this.fontCache))
        {
            var format = Format;
            if (text.IsRightToLeftText)
            {
                format = (StringFormat)format.Clone();
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                // A private copy gets the right-to-left flag and a mirrored alignment. With Near =
                // 0, Center = 1 and Far = 2, |a − 2| turns Near into Far and Far into Near, and
                // leaves Center unchanged.
                format.Alignment = (StringAlignment) Math.Abs(((int) format.Alignment) - 2);
            }
            
            try
            {
                DrawStringInternal(text, theFont, format);
            }
            finally
            {
                // Only the clone is disposed; the shared Format must survive for later text.
                if (!ReferenceEquals(format, Format))
                {
                    format.Dispose();
                }
            }
        }
        // Pops the transform and clip that DrawStringInternal pushed through RenderTransform.
        RenderState(text);

        if (container != null)
        {
            this.Context.GetCurrent().gdiGraphics().EndContainer(container);
        }
    }

    /// <summary>
    /// Applies the node's transform and clip, then chooses between drawing through one shared glyph
    /// path and drawing through GDI+ string calls.
    /// </summary>
    private void DrawStringInternal(TextShape2 text, Font font, StringFormat format)
    {
        RenderTransform(text);

        // The cell ascent in design units, scaled to the font size, gives the distance from the
        // top of the line to the baseline. For example, an ascent of 1854 in an em of 2048 at size
        // 12 is about 10.86.
        var emSize = ((font.FontFamily.GetCellAscent(font.Style) * font.Size) /
              font.FontFamily.GetEmHeight(font.Style));

        var origin = text.Left;
        var lty = text.Origin;
        // text.Origin.Y is treated as the baseline, so subtracting the ascent gives the top-left
        // point that DrawString and AddString expect. With the numbers above, a baseline at 100
        // starts drawing at about 89.14.
        var point = new PointF(origin, lty.Y - emSize);

        // When both fill and outline are visible, one path is built and shared so both follow
        // identical glyph outlines. OutlineUnderFill then decides which of the two is painted on
        // top.
        if (IsDrawn(text))
        {
            using (var path = new GraphicsPath())
            {
                path.AddString(text.Text, font.FontFamily, (int) font.Style, text.Font.SizePoints, point, format);


                if (text.OutlineUnderFill)
                {
                    DrawOutline(text, path);
                    DrawFill(text, path);
                }
                else
                {
                    DrawFill(text, path);
                    DrawOutline(text, path);
                }
            }
        }
        else
        {
            // Here at most one of fill and outline is visible; each helper checks its own brush,
            // so the other one does nothing.
            DrawFill(text, font, point, format);
            DrawOutline(text, font, point, format);
        }

        try
        {
            if (supportForCroppedImages)
            {
                // reset mactrix that can't invert
                this.Context.GetCurrent().gdiGraphics().Transform = this.Context.GetCurrent().gdiGraphics().Transform;
            }
        }
        catch (ExternalException)
        {
            // A GDI+ ExternalException raised while reassigning the transform is rethrown as
            // IValueHolder, carrying the text in its message.
            throw new IValueHolder("Error drawing image: " + text.Text);
        }
    }

    /// <summary>
    /// Fills the prepared glyph path when the text's brush is visible; the brush is converted on
    /// each call and disposed right away.
    /// </summary>
    private void DrawFill(TextShape2 text, GraphicsPath path)
    {
        if (CompareBrush(text.Brush))
        {
            using (var fb = BrushConverter.BrushConvert(text.Brush))
            {
                this.Context.GetCurrent().gdiGraphics().FillPath(fb, path);
            }
        }
    }

    /// <summary>
    /// Strokes the prepared glyph path. The pen is built from the current transform so that its
    /// width follows page coordinates.
    /// </summary>
    private void DrawOutline(TextShape2 text, GraphicsPath path)
    {
        if (text.Outline != null && CompareBrush(text.Outline.GetBrush()))
        {
            using (var b = PenFactory.PenConvert(text.Outline, this.Context.GetCurrent().gdiGraphics().Transform))
            {
                this.Context.GetCurrent().gdiGraphics().DrawPath(b, path);
            }
        }
    }

    /// <summary>
    /// Outlines the text
    /// </summary>
    /// <param name="text"></param>
    /// <param name="font"></param>
    /// <param name="point"></param>
    /// <param name="format"></param>
    private void DrawOutline(TextShape2 text, Font font, PointF point, StringFormat format)
    {
        // Reached only when fill and outline are not both visible. It builds its own path from the
        // same text, font, size, origin and format as the shared-path case.
        if (text.Outline != null && CompareBrush(text.Outline.GetBrush()))
        {
            // To outline a string, we convert it to a Path
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddString(text.Text, font.FontFamily, (int)font.Style, text.Font.SizePoints, point, format);

                // First, convert the Pen to the graphics page coordinates
                using (var p = PenFactory.PenConvert(text.Outline, this.Context.GetCurrent().gdiGraphics().Transform))
                {
                    // Draw the path
                    this.Context.GetCurrent().gdiGraphics().DrawPath(p, path);
                }
            }
        }
    }

    /// <summary>
    /// Determines whether the text has both a visible outline and a visible fill.
    /// </summary>
    /// <param name="text">The text to draw</param>
    private bool IsDrawn(TextShape2 text)
    {
        bool outline = ((text.Outline != null) && CompareBrush(text.Outline.GetBrush()));
        bool fill = CompareBrush(text.Brush);
        return outline && fill;
    }

    /// <summary>
    /// Fills the text
    /// </summary>
    /// <param name="text"></param>
    /// <param name="font"></param>
    /// <param name="point"></param>
    /// <param name="format"></param>
    private void DrawFill(TextShape2 text, Font font, PointF point, StringFormat format)
    {
        String outStr = text.Text;
        if (CompareBrush(text.Brush))
        {
            using (Brush brush = BrushConverter.BrushConvert(text.Brush))
            {
                // Multiline text is laid out in a rectangle of text.Size anchored at the computed
                // top-left so it can wrap; single-line text is drawn from the point.
                if (!text.Multiline)
                    this.Context.GetCurrent().gdiGraphics().DrawString(outStr, font, brush, point, format);
                else this.Context.GetCurrent().gdiGraphics().DrawString(outStr, font, brush, new RectangleF(point, text.Size), format);
            }
        }
    }

    /// <summary>
    /// Determines whether the brush is visible
    /// </summary>
    /// <param name="brush">Linked to text</param>
    /// <returns>Whether item can be drawn</returns>
    private static bool CompareBrush(BrushDescriptor brush)
    {
        // Null means there is nothing to draw, and any non-solid brush type counts as visible
        // without further checks.
        if (brush == null)
        {
            return false;
        }
        if (brush.GetBrushType() != BrushType.Solid)
        {
            return true;
        }
        // A solid brush is drawn only when its color is not fully transparent
        return ((SolidFill)brush).GetColor().GetAlpha() != 0;
    }

    public override void AddPath(ShapeGroup2 group)
    {
        // The group's transform and clip are applied first. A group with an outline then pushes a
        // layer covering the whole current bitmap, so the layer is opened under the group's
        // transform.
        RenderTransform(group);
        if (group.GetOutline() != null)
        {
            Bitmap bitmap = this.Context.GetCurrent().gdiBitmap();
            this.Context.PushLayer(group.GetOutline(), new RectangleF(0f, 0f, bitmap.Width, bitmap.Height), true);
        }
    }

    public override void RemovePath(ShapeGroup2 group)
    {
        // Mirrors AddPath: the layer is popped before RenderState restores the clip and transform
        // saved for this group.
        if (group.GetOutline() != null)
        {
            this.Context.PopLayer();
        }
        RenderState(group);
    }

    public override void AddClip(CompositeShape shape)
    {
        // Path collection starts for the shape before its transform is applied.
        pathBuilder.AddClip(shape);
        RenderTransform(shape);
        // A nested shape gets a new frame that inherits the stroke or fill from the enclosing
        // frame wherever its own is null. For example, a shape with a pen but no brush inside a
        // parent with a red fill is stroked with its own pen and filled red.
        if (styleFrame != null)
        {
            StyleFrame frame = new StyleFrame();
            frame.SetStroke(shape.GetPen() == null ? styleFrame.GetStroke() : shape.GetPen());
            frame.SetFill(shape.GetBrush() == null ? styleFrame.GetFill() : shape.GetBrush());
            frame.SetParent(styleFrame);
            styleFrame = frame;
            return;
        }
        // At top level nothing is inherited, so a null pen or brush here means that part is not
        // drawn.
        styleFrame = new StyleFrame();
        styleFrame.SetParent(null);
        styleFrame.SetFill(shape.GetBrush());
        styleFrame.SetStroke(shape.GetPen());
    }

    /// <summary>
    /// Draws the collected path of the shape with the current fill and stroke
    /// </summary>
    /// <param name="shape">The shape</param>
    public override void RemoveClip(CompositeShape shape)
    {
        // Path collection is closed before the frame is read; the current frame is the one AddClip
        // pushed for this same shape.
        pathBuilder.RemoveClip(shape);
        StrokeStyle stroke = styleFrame.GetStroke();
        BrushDescriptor fill = styleFrame.GetFill();

        if (shape.GetOutline() != null)
        {
            // The layer bounds are the path's bounds mapped through the context transform. Corners
            // are truncated to integers, so (10.7, 20.2) becomes (10, 20), and Math.Abs keeps the
            // size positive when the transform flips an axis.
            RectangleF bounds = pathBuilder.GetPath().GetBounds();
            Point[] points = new Point[2];
            points[0] = new Point((int)bounds.X, (int)bounds.Y);
            points[1] = new Point((int)bounds.Right, (int)bounds.Bottom);
            this.Context.GetTransform().TransformPoints(points);
            bounds.X = points[0].X;
            bounds.Y = points[0].Y;
            bounds.Width = Math.Abs(points[1].X - points[0].X);
            bounds.Height = Math.Abs(points[1].Y - points[0].Y);
            this.Context.PushLayer(shape.GetOutline(), bounds, false);
        }

        // The fill is drawn before the stroke so the outline lies on top.
        if (fill != null)
        {
            Brush b = BrushConverter.BrushConvert(fill);

            try
            {
                // Group level 9 is filled through an offscreen bitmap combined with SrcAnd instead
                // of through FillPath.
                if (shape.GetGroupLevel() == 9)
                {
                    this.RenderEllipsePatBltClone(b, pathBuilder.GetPath(), shape.GetGroupLevel());
                }
                else
                {
                    this.Context.GetCurrent().gdiGraphics().FillPath(b, pathBuilder.GetPath());
                }
            }
            finally
            {
                if (b != null)
                    b.Dispose();
            }
        }

        // The pen follows the current transform. An OutOfMemoryException from DrawPath skips only
        // the stroke, and the pen is still disposed.
        if (stroke != null)
        {
            Pen p = PenFactory.PenConvert(stroke, Context.GetCurrent().gdiGraphics().Transform);

            try
            {
                Context.GetCurrent().gdiGraphics().DrawPath(p, pathBuilder.GetPath());
            }
            catch (System.OutOfMemoryException)
            {
                //when the outline is too wide to be drawn properly
                //for example pen.Width = 100 000.0f;
            }
            finally
            {
                if (p != null)
                    p.Dispose();
            }
        }

        // The layer is popped before RenderState, so it closes under the same transform and clip
        // it was opened with.
        if (shape.GetOutline() != null)
        {
            this.Context.PopLayer();
        }

        RenderState(shape);
        // Returns to the enclosing frame; after the outermost shape this becomes null.
        styleFrame = styleFrame.GetParent();
    }

    /// <summary>
    /// Fills the path onto a white, page-sized bitmap that uses the current unit, scale and
    /// transform, then ANDs it into pageBitmap. Because 0xFF &amp; d = d, white source pixels leave
    /// page pixels that already have alpha unchanged. pageBitmap must be set, since its size is
    /// read here.
    /// </summary>
    private void RenderEllipsePatBltClone(Brush b, GraphicsPath path, int groupLevel)
    {
        if (groupLevel == 9)
        {
            using (Bitmap semitrans = new Bitmap(pageBitmap.Width, pageBitmap.Height))
            {
                semitrans.SetResolution(pageBitmap.HorizontalResolution, pageBitmap.VerticalResolution);
                using (Graphics g = Graphics.FromImage(semitrans))
                {
                    g.Clear(Color.White);
                    Graphics current = this.Context.GetCurrent().gdiGraphics();
                    g.PageUnit = current.PageUnit;
                    g.PageScale = current.PageScale;
                    // Graphics.Transform returns a copy, so the copy is disposed once it has been
                    // assigned to g.
                    using (Matrix transform = current.Transform)
                    {
                        g.Transform = transform;
                    }
                    g.FillPath(b, path);
                }
                BlendImage(semitrans, new RectangleF(0, 0, semitrans.Width, semitrans.Height), RasterOperation.SrcAnd);
            }
        }
    }

    /// <summary>
    /// This and the next three callbacks only forward geometry to pathBuilder; nothing is drawn
    /// until RemoveClip runs for the enclosing composite shape.
    /// </summary>
    public override void AddBrush(ClosedShape shape)
    {
        pathBuilder.AddBrush(shape);
    }

    public override void RemoveBrush(ClosedShape shape)
    {
        pathBuilder.RemoveBrush(shape);
    }

    public override void ApplyOperation(PolylineShape shape)
    {
        pathBuilder.ApplyOperation(shape);
    }

    public override void ApplyFilter(BezierCurve2 curve)
    {
        pathBuilder.ApplyFilter(curve);
    }

    /// <summary>
    /// Draws the picture.
    /// </summary>
    /// <param name="img">The picture.</param>
    public override void ApplyStyle(PictureShape img)
    {
        try
        {
            // The first attempt decodes the whole picture at once; a null array tells ReadBitmap
            // to decode the stream.
            Rectangle destRect = Rectangle.Empty;
            int[] array = null;
            this.Visit(destRect, array, img);
        }
        catch
        {
            try
            {
                // If the single-pass draw throws anything, the picture is drawn again in pieces
                // through packedImage.
                this.packedImage(img);
            }
            catch (Exception)
            {
                //drawing  empty cropped image
                Rectangle destRect = Rectangle.Empty;
                // As a last resort a blank clone of the picture is drawn; an exception at this
                // stage propagates to the caller.
                int[] array = null;
                PictureShape record = PictureShape.CloneBlank(img);
                this.Visit(destRect, array, record);
            }
        }
    }
    
    /// <summary>
    /// Decodes the stream with a cloned canvas and draws the picture as a series of rectangles
    /// through ImageScaleState.ReflowImage, which moves the picture's Size and Origin as it goes.
    /// The finally block restores both, so the node is unchanged afterwards.
    /// </summary>
    private void packedImage(PictureShape img)
    {
        ImageScaleState creator = new ImageScaleState();
        creator.picture = img;
        creator.owner = this;
        // The earlier attempt may have read the stream, so it is rewound before decoding.
        creator.picture.Stream.Position = 0;
        creator.originalWidth = creator.picture.Size.Width;
        float height = creator.picture.Size.Height;
        PointF origin = creator.picture.Origin;
        IGraphicsCanvas canvas = decoderFactory.Clone();
        try
        {
            canvas.DrawFromStream(creator.picture.Stream);
            // These factors map decoded pixels to picture units. For example, a picture 200 units
            // wide decoded at 400 pixels gives scaleX 0.5.
            creator.scaleX = creator.originalWidth / canvas.GetWidth();
            creator.scaleY = height / canvas.GetHeight();
            // The handler is registered before ClipTo covers the full decoded area, so rectangles
            // reported during that call are drawn.
            canvas.SetRectangleHandler(new RectangleVisitor(creator.ReflowImage));
            canvas.ClipTo(new Rectangle(0, 0, canvas.GetWidth(), canvas.GetHeight()));
        }
        finally
        {
            // The canvas is flushed even when decoding fails.
            canvas.Flush();
            creator.picture.Size = new SizeF(creator.originalWidth, height);
            creator.picture.Origin = origin;
        }
    }

    /// <summary>
    /// Draws one picture, or one piece of it, at imageRequest.Bounds. A null array means the
    /// picture stream is decoded; otherwise array holds the pixels of rect. The image is disposed
    /// on every path.
    /// </summary>
    private void Visit(Rectangle rect, int[] array, PictureShape imageRequest)
    {
        CropSettings crop = imageRequest.Crop;
        Image img = ReadBitmap(rect, array, imageRequest);
        try
        {
            GraphicsUnit units = GraphicsUnit.Pixel;
            RectangleF srcRect = img.GetBounds(ref units);
            RectangleF destRect = imageRequest.Bounds;

            // Normal, non-specific bitmap drawing
            if ((imageRequest.TernaryRasterOperation != RasterOperation.SrcPaint) &&
                (imageRequest.TernaryRasterOperation != RasterOperation.SrcAnd) &&
                (imageRequest.TernaryRasterOperation != RasterOperation.SrcInvert))
            {
                // Any raster operation other than SrcPaint, SrcAnd and SrcInvert is drawn through
                // GDI+ with optional color keying and cropping.
                ImageAttributes attributes = new ImageAttributes();
                try
                {
                    if (imageRequest.ChromaKey != null)
                    {
                        attributes.SetColorKey(imageRequest.ChromaKey.LowColor.ToGdiColor(),
                            imageRequest.ChromaKey.HighColor.ToGdiColor());
                    }

                    // The three points are the destination's upper-left, upper-right and
                    // lower-left corners, the parallelogram form that DrawImage accepts.
                    PointF[] destPoints = { destRect.Location, new PointF(destRect.X + destRect.Width, destRect.Y), new PointF(destRect.X, destRect.Y + destRect.Height) };

                    // When cropping, only the cropped part of the source is drawn
                    if (!CropSettings.IsNullOrEmpty(crop))
                    {
                        // Cropping narrows only the source rectangle; the destination keeps its
                        // full bounds, so the cropped part is stretched to fill them.
                        srcRect = crop.ApplyToRectangleF(srcRect);
                    }

                    // In the default mode the parallelogram overload draws the image and the
                    // method returns.
                    if (!supportForCroppedImages)
                    {
                        this.Context.GetCurrent().gdiGraphics().DrawImage(img, destPoints, srcRect, units, attributes);
                        return;
                    }

                    // Clamp keeps edge pixels from sampling wrapped-around texels when the source
                    // is scaled.
                    attributes.SetWrapMode(WrapMode.Clamp);
                    Rectangle destRect1 = Rectangle.Round(new RectangleF
                    {
                        Width = (float)MathHelper.RoundValue(destRect.Width),
                        Height = (float)MathHelper.RoundValue(destRect.Height),
                        X = (float)MathHelper.RoundValue(destRect.Left),
                        Y = (float)MathHelper.RoundValue(destRect.Top),
                    });
                    // GDI+ draws the rounded rectangle when it is non-empty. A rectangle rounded
                    // to zero width or height falls through to device-space blending instead.
                    if (destRect1.Width != 0 && destRect1.Height != 0)
                    {
                        this.Context.GetCurrent().gdiGraphics().DrawImage(img, destRect1, srcRect.Left, srcRect.Top, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, attributes);
                        return;
                    }

                    // The bounds are mapped into device pixels, and a result that is still empty
                    // after rounding draws nothing.
                    Rectangle destRect2 = Rectangle.Round(scaleRectangle(destRect));
                    if (destRect2.Width == 0 || destRect2.Height == 0) return;

                    this.BlendImage(img, destRect2, RasterOperation.SrcCopy);
                }
                finally
                {
                    attributes.Dispose();
                }
            }
            else
            {
                // Bitwise raster operations are combined pixel by pixel in BlendImage, so the
                // bounds are first mapped to device pixels. Anything under one pixel in either
                // dimension is skipped.
                RectangleF scaledRect = scaleRectangle(destRect);
                if ((int)scaledRect.Width == 0 || (int)scaledRect.Height == 0) return;
                this.BlendImage(img, scaledRect, imageRequest.TernaryRasterOperation);
            }
        }
        finally
        {
            if (img != null)
                img.Dispose();
        }
    }

    /// <summary>
    /// Fallback decoder for a bitmap that GDI+ rejected. It checks the two-byte Windows BMP
    /// signature, reads the pixel-data offset, width and height from the fixed header, and copies
    /// rows as 32 bits per pixel. It returns null on a bad signature or size, and restores the
    /// stream position on success.
    /// </summary>
    private unsafe Image ReadDibBitmap(System.IO.Stream s)
    {
        long position = s.Position;
        byte[] header = new byte[30];
        s.Read(header, 0, 30);

        if ((header.Length == 0) || ((header[0] != 0x42) || (header[1] != 0x4d))) return null;

        int dibOffset = BitConverter.ToInt16(header, 10);
        int fileSize = BitConverter.ToInt32(header, 14);
        int width = BitConverter.ToInt32(header, 18);
        int height = BitConverter.ToInt32(header, 22);
        if (width <= 0 || height <= 0) return null;
        // Each source row is taken as width × 4 bytes. Checked arithmetic throws instead of
        // wrapping, and totals above int.MaxValue are refused. For example, width 3 and height 2
        // give 12-byte rows and 24 bytes in all.
        int lineSize = checked(width * 4);
        checked
        {
            long totalSize = (long)lineSize * height;
            if (totalSize > int.MaxValue) return null;
        }

        // The offset is counted from where the file begins in the stream, not from the stream
        // start.
        s.Seek(dibOffset + position, System.IO.SeekOrigin.Begin);
        Bitmap img = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        img.SetResolution(96, 96);

        BitmapData bd1 = img.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

        try
        {
            byte* pix1 = (byte*)bd1.Scan0;
            int stride = Math.Abs(bd1.Stride);
            // Copying at most the smaller of row length and stride keeps every write inside the
            // locked row.
            int rowBytes = Math.Min(lineSize, stride);
            byte[] FromFile = new byte[lineSize];
            for (int i = 0; i < height; i++)
            {
                // The buffer is cleared so that a short read leaves zeros rather than bytes from
                // the previous row.
                Array.Clear(FromFile, 0, lineSize);
                s.Read(FromFile, 0, lineSize);
                // Rows are written from the last bitmap row upward, because BMP rows with a
                // positive height are stored bottom to top.
                byte* row = pix1 + (long)(height - 1 - i) * bd1.Stride;
                for (int j = 0; j < rowBytes; j++)
                {
                    row[j] = FromFile[j];
                }
            }
        }
        finally
        {
            img.UnlockBits(bd1);
        }
        s.Position = position;
        return img;
    }

    /// <summary>
    /// Decodes with GDI+. On failure the stream is rewound and, when
    /// RuntimePlatform.IsNeverEnabled() is true, the BMP fallback is tried before a
    /// BadImageFormatException is thrown.
    /// </summary>
    private Image ReadBitmap(System.IO.Stream s)
    {
        long pos = s.Position;
        try
        {
            var img = Image.FromStream(s);
            return img;
        }
        catch
        {
            s.Position = pos;
            if (RuntimePlatform.IsNeverEnabled())
            {
                Image imgDibInCrop = ReadDibBitmap(s);
                if (imgDibInCrop != null) return imgDibInCrop;
            }
            throw new BadImageFormatException("Metafile contains an invalid image of unknown Mono-style format or bad data");
        }
    }

    private Image ReadBitmap(Rectangle rect, int[] array, PictureShape image)
    {
        // A null array selects stream decoding; otherwise the ints in array become a 32-bit ARGB
        // bitmap of rect's size.
        if (array == null) return ReadBitmap(image.Stream);
        else
        {
            Bitmap bmp = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
            int size = checked(rect.Width * rect.Height);
            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, rect.Width, rect.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                // The block copy runs only when each locked row holds exactly rect.Width pixels
                // with no padding. The element count is computed with checked arithmetic, so an
                // oversized rect throws instead of wrapping.
                if ((bmpData.Stride >> 2) == rect.Width) Marshal.Copy(array, 0, bmpData.Scan0, size);
            }
            finally
            {
                bmp.UnlockBits(bmpData);
            }
            return bmp;
        }
    }

    /// <summary>
    /// Combines image into pageBitmap in device pixels. Page pixels with alpha 0 take the source
    /// color with alpha 255; all other pixels combine blue, green and red bitwise by the raster
    /// operation and keep the page's alpha. Without a pageBitmap nothing happens.
    /// </summary>
    public void BlendImage(Image image, RectangleF destRect, RasterOperation ternaryRasterOperation)
    {
        if (pageBitmap == null) return;

        // Negative sizes from flipped transforms are normalized by moving the origin to the other
        // edge. For example, X 50 with width −20 becomes X 30 with width 20.
        if (destRect.Width < 0)
        {
            destRect.X = destRect.X + destRect.Width;
            destRect.Width = -destRect.Width;
        }

        if (destRect.Height < 0)
        {
            destRect.Y = destRect.Y + destRect.Height;
            destRect.Height = -destRect.Height;
        }

        // Rectangles lying entirely right of or below the page, or entirely left of or above it,
        // draw nothing.
        if (destRect.X > pageBitmap.Width || destRect.Y > pageBitmap.Height)
        {
            return;
        }

        if (destRect.Right < 0 || destRect.Bottom < 0)
        {
            return;
        }
                
        Bitmap resized = null;
        // The source must be a Bitmap of exactly the truncated destination size, because pixels
        // are then copied one to one. Otherwise a resampled copy is made here and disposed in the
        // finally block.
        if ((image.Width != (int)destRect.Width) || (image.Height != (int)destRect.Height) || !(image is Bitmap))
        {
            image = resized = CreateBitmap(image, (int)destRect.Width, (int)destRect.Height);
        }

        unsafe
        {
            Bitmap source = (Bitmap)image;
            // Both bitmaps are locked as 32-bit ARGB, which stores each pixel as blue, green, red
            // and alpha bytes, the order the loop reads them in.
            BitmapData srcData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData dstData = pageBitmap.LockBits(new Rectangle(0, 0, pageBitmap.Width, pageBitmap.Height),
                ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            byte* pSrc = (byte*) srcData.Scan0.ToPointer();
            byte* pDest = (byte*) dstData.Scan0.ToPointer();
            int dstStride = dstData.Stride;
            int srcStride = srcData.Stride;
            // The destination starts at the clamped top-left corner. The source skips whatever
            // lies left of or above the page: X = −5 starts the page at column 0 and the source 5
            // × 4 = 20 bytes into each row.
            int dstOffset = (int)(destRect.X >= 0 ? destRect.X : 0) * 4 + ((int)(destRect.Y >= 0 ? destRect.Y : 0) * dstData.Stride);
            int srcOffset = (int)(destRect.X > 0 ? 0 : Math.Abs(destRect.X)) * 4 + ((int)(destRect.Y > 0 ? 0 : Math.Abs(destRect.Y)) * srcData.Stride);
            GraphicsUnit units = GraphicsUnit.Pixel;
            // Loop counts come from the overlap with the page, so writes stay inside pageBitmap.
            // For example, X −5 with width 20 on a 100-pixel page gives 15 columns.
            RectangleF intersectRect = RectangleF.Intersect(pageBitmap.GetBounds(ref units), destRect);
            int height = (int)intersectRect.Height;
            int width = (int)intersectRect.Width;
            try
            {
                for (int i = 0; i < height; ++i)
                {
                    byte* psrcRow = pSrc + srcOffset;
                    byte* pdestRow = pDest + dstOffset;
                    for (int j = 0; j < width; ++j)
                    {
                        byte* blueSrc = psrcRow++;
                        byte* greenSrc = psrcRow++;
                        byte* redSrc = psrcRow++;
                        byte* alphaSrc = psrcRow++;
                        byte* blueDest = pdestRow++;
                        byte* greenDest = pdestRow++;
                        byte* redDest = pdestRow++;

                        byte* alphaDest = pdestRow++;
                        // A page pixel with alpha 0 is treated as empty and replaced outright,
                        // whatever the operation.
                        if (*alphaDest == 0)
                        {
                            *alphaDest = 0xFF;
                            *blueDest = *blueSrc;
                            *greenDest = *greenSrc;
                            *redDest = *redSrc;
                        }
                        else
                        {
                            // SrcAnd, SrcInvert and SrcPaint map to AND, XOR and OR of each color
                            // byte; under SrcAnd, 0xF0 with 0x3C gives 0x30. Any other operation
                            // copies the source color.
                            switch (ternaryRasterOperation)
                            {
                                case RasterOperation.SrcAnd:
                                    *blueDest = (byte) (*blueSrc & *blueDest);
                                    *greenDest = (byte) (*greenSrc & *greenDest);
                                    *redDest = (byte) (*redSrc & *redDest);
                                    break;
                                case RasterOperation.SrcInvert:
                                    *blueDest = (byte) (*blueSrc ^ *blueDest);
                                    *greenDest = (byte) (*greenSrc ^ *greenDest);
                                    *redDest = (byte) (*redSrc ^ *redDest);
                                    break;
                                default:
                                    switch (ternaryRasterOperation)
                                    {
                                        case RasterOperation.SrcPaint:
                                            *blueDest = (byte) (*blueSrc | *blueDest);
                                            *greenDest = (byte) (*greenSrc | *greenDest);
                                            *redDest = (byte) (*redSrc | *redDest);
                                            break;
                                        default:
                                            *blueDest = *blueSrc;
                                            *greenDest = *greenSrc;
                                            *redDest = *redSrc;
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                    // Rows advance by each bitmap's own stride, which can include padding beyond
                    // width × 4.
                    dstOffset += dstStride;
                    srcOffset += srcStride;
                    
                }
            }
            finally
            {
                // Unlocking and disposal of the resampled copy run even if the loop throws; the
                // image passed in by the caller is not disposed here.
                source.UnlockBits(srcData);
                pageBitmap.UnlockBits(dstData);
                if (resized != null)
                    resized.Dispose();
            }

        }
    }

    /// <summary>
    /// Creates the bitmap.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns></returns>        
    private static Bitmap CreateBitmap(Image image, int width, int height)
    {
        // Resamples image to exactly width × height with bicubic filtering; the resolution is
        // copied only when both axes are positive.
        Rectangle imgDestRect = new Rectangle(0, 0, width, height);
        var newImg = new Bitmap(width, height);
        if (image.HorizontalResolution > 0)
        {
            if (image.VerticalResolution > 0)
            {
                newImg.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            }
        }

        using (Graphics gr = Graphics.FromImage(newImg))
        {
            // SourceCopy writes the source alpha as it is, instead of blending it over the new
            // bitmap's transparent background.
            gr.CompositingMode = CompositingMode.SourceCopy;
            gr.CompositingQuality = CompositingQuality.HighQuality;
            gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gr.SmoothingMode = SmoothingMode.HighQuality;
            gr.PixelOffsetMode = PixelOffsetMode.HighQuality;
            using (ImageAttributes imgAttrs = new ImageAttributes())
            {
                // TileFlipXY makes edge filtering sample mirrored pixels instead of transparent
                // ones beyond the border.
                imgAttrs.SetWrapMode(WrapMode.TileFlipXY);
                gr.DrawImage(image, imgDestRect,  0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imgAttrs);
            }
        }

        return newImg;
    }

    /// <summary>
    /// Maps the two corners through the current transform into device pixels and rounds each one.
    /// Width and height are differences of the rounded corners, so they are negative when the
    /// transform flips an axis, a case BlendImage normalizes.
    /// </summary>
    private RectangleF scaleRectangle(RectangleF rect)
    {
        PointF[] pnts = { rect.Location, new PointF(rect.Right, rect.Bottom) };
        this.Context.GetCurrent().gdiGraphics().Transform.TransformPoints(pnts);

        float left = (float)MathHelper.RoundValue(pnts[0].X);
        float top = (float)MathHelper.RoundValue(pnts[0].Y);
        var px = (float)MathHelper.RoundValue(pnts[1].X);
        var py = (float)MathHelper.RoundValue(pnts[1].Y);

        return new RectangleF(left, top, px - left, py - top);
    }

    /// <summary>
    /// Applies the transform and the clip of the specified state.
    /// </summary>
    /// <param name="state">The state.</param>
    private void RenderTransform(IClipState state)
    {
        // The root transform is saved before the node's transform is prepended, so node
        // coordinates are mapped first and then by everything enclosing the node.
        if (RenderRequirements.HasNonIdentityTransform(state))
        {
            verStack.Push(this.Context.GetRoot().gdiGraphics().Transform.Clone());
            using (Matrix gdiTransform = MatrixFactory2.CreateGdiTransform(state.RenderTransform))
            {
                this.Context.GetRoot().gdiGraphics()
                    .MultiplyTransform(gdiTransform, MatrixOrder.Prepend);
            }
        }


        // processing clip in other way
        if (RenderRequirements.HasClip(state))
        {
            // The root clip is saved, then the node's clip shape is walked by ClipRegionTracker to
            // build a region.
            clipStack.Push(this.Context.GetRoot().gdiGraphics().Clip.Clone());
            ClipRegionTracker devRenderer = new ClipRegionTracker();
            state.Clip.Accept(devRenderer);

            // In this mode only the region's bounding rectangle is intersected, divided by the
            // current transform's X and Y scale elements, with zero read as 1. An X scale of 2,
            // for example, halves the width. Exceptions are swallowed, leaving the clip as it was.
            if (supportForCroppedImages)
            {
                float mX = 1;
                float mY = 1;
                //if there is no any transform yet
                if (this.Context.GetRoot().gdiGraphics().Transform != null)
                {
                    float[] elements = this.Context.GetCurrent().gdiGraphics().Transform.Elements;
                    mX = elements[0] == 0 ? 1 : elements[0];
                    mY = elements[3] == 0 ? 1 : elements[3];
                }

                try
                {
                    var realGraphicPath = devRenderer.GetClipRegion().GetBounds(this.Context.GetRoot().gdiGraphics());
                    //with current graphics region.
                    realGraphicPath.Width = realGraphicPath.Width / mX;
                    realGraphicPath.Height = realGraphicPath.Height / mY;
                    this.Context.GetRoot().gdiGraphics().SetClip(realGraphicPath,
                        CombineMode.Intersect);
                }
                catch (Exception)
                {
                }
                // This path returns before Context.ApplyState; that call is made only when no clip
                // was applied or when the region was intersected directly.
                return;
            }
            else
            {
                // The full region is intersected with the existing clip, so nested clips can only
                // shrink it.
                this.Context.GetRoot().gdiGraphics().SetClip(devRenderer.GetClipRegion(),
                    CombineMode.Intersect);
            }
        }
        
        this.Context.ApplyState();
    }

    /// <summary>
    /// Undoes RenderTransform for the same node, clip first and then transform. It decides what to
    /// pop using the same tests RenderTransform used, so pushes and pops stay paired.
    /// </summary>
    private void RenderState(IClipState record)
    {
        if (RenderRequirements.HasClip(record))
        {
            this.Context.GetCurrent().gdiGraphics().Clip = (Region)clipStack.Pop();
        }

        if (RenderRequirements.HasNonIdentityTransform(record))
        {
            this.Context.GetCurrent().gdiGraphics().Transform = (Matrix)verStack.Pop();
        }
    }

    /// <summary>
    /// One level of inherited fill and stroke, linked to the frame of the enclosing composite
    /// shape.
    /// </summary>
    private sealed class StyleFrame
    {
        private StrokeStyle stroke;
        private BrushDescriptor fill;
        private StyleFrame parent;

        public StrokeStyle GetStroke()
        {
            return stroke;
        }

        public void SetStroke(StrokeStyle value)
        {
            stroke = value;
        }

        public BrushDescriptor GetFill()
        {
            return fill;
        }

        public void SetFill(BrushDescriptor value)
        {
            fill = value;
        }

        public StyleFrame GetParent()
        {
            return parent;
        }

        public void SetParent(StyleFrame value)
        {
            parent = value;
        }
    }

    /// <summary>
    /// Carries the picture and the scale factors from packedImage to the rectangle callback. Each
    /// call changes picture, and packedImage restores it afterwards.
    /// </summary>
    private sealed class ImageScaleState
    {
        public PictureShape picture;
        public PageRenderer2 owner;
        public float originalWidth;
        public float scaleX;
        public float scaleY;

        internal void ReflowImage(Rectangle rect, int[] data)
        {
            try
            {
                // Each piece is sized by scaling its pixel rectangle, drawn at the current Origin,
                // and Origin is then advanced. A piece narrower than the full picture moves X
                // right by its width, and every piece moves Y down by its height. For example,
                // originalWidth 200, scales 0.5 and rect 100 × 40 give a 50 × 20 piece, then X +
                // 50 and Y + 20.
                SizeF size = new SizeF(rect.Width * scaleX, rect.Height * scaleY);
                picture.Size = size;
                owner.Visit(rect, data, picture);

                float x;
                if (size.Width < originalWidth)
                {
                    x = picture.Origin.X + size.Width;
                }
                else
                {
                    x = picture.Origin.X;
                }
                picture.Origin = new PointF(x, picture.Origin.Y + size.Height);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is OutOfMemoryException)
            {
                // ArgumentException and OutOfMemoryException are reported as OutOfMemoryException.
                // Through packedImage this reaches ApplyStyle, which then draws the blank clone.
                throw new OutOfMemoryException();
            }
        }
    }
}
