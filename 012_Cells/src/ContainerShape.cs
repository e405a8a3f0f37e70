/*
 * Walks a drawable tree as a visitor and paints it onto an IGraphicsState. Begin checks and stores
 * the target, then starts the traversal with layout.Accept, so every visit method depends on Begin
 * having run. Begin and End visits are paired: PushState saves graphics state and applies an
 * element's transform, clip and render hints, and PopState restores it. For shapes, the shared
 * path field is created on the shape's begin visit, extended by figure, curve, segment and arc
 * visits, and filled and stroked on the shape's end visit. Coordinates arrive in points and are
 * converted to pixels with the target's scale.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;

internal class ContainerShape : ReportVisitor
{
    /// <summary>
    /// Saved GraphicsState objects, one per element for which BrushHelper.NeedsState is true;
    /// PushState and PopState must stay balanced.
    /// </summary>
    private readonly Stack stateStack;
    [Tracked]
    private IGraphicsState graphics;
    /// <summary>
    /// When true, text is drawn through a Graphics created from the target's device handle instead
    /// of the target itself.
    /// </summary>
    private bool useHdc;
    /// <summary>
    /// Path of the shape currently being visited; replaced at each shape's begin visit.
    /// </summary>
    private GraphicsPath path;
    internal ContainerShape(RenderContext4 context) : base(context)
    {
        stateStack = new Stack();
    }

    /// <summary>
    /// True when Type.GetType resolves this name at runtime. It selects rectangle clipping and
    /// explicit transform composition instead of path clipping and direct multiply.
    /// </summary>
    private static readonly bool HasBufferedGraphics = Type.GetType("System.Drawing.BufferedGraphics") != null;
    /// <summary>
    /// Rejects a null layout or target, a non-pixel unit and a tension other than 1 before any
    /// drawing happens.
    /// </summary>
    public void Begin(IDrawable layout, IGraphicsState target)
    {
        if (layout == null)
        {
            throw new ArgumentNullException("layout");
        }
        if (target == null)
        {
            throw new ArgumentNullException("graphics");
        }
        if (target.GetUnit() != GraphicsUnit.Pixel)
        {
            throw new ArgumentException("graphics", "graphics");
        }
        if (target.GetTension() != 1f)
        {
            throw new ArgumentException("canvas", "graphics");
        }
        graphics = target;
        layout.Accept(this);
    }
    public void BeginWithGraphics(IDrawable layout, Graphics target)
    {
        Begin(layout, new GraphicsWrapper(target));
    }
    /// <summary>
    /// Empty text returns before PushState, so no matching PopState is needed.
    /// </summary>
    public override void VisitBegin(TextElement element)
    {
        if (string.IsNullOrEmpty(element.GetText()))
        {
            return;
        }
        PushState(element);
        IGraphicsState target;
        Font font = element.GetFontInfo().GetFont();
        if (!element.GetFontInfo().SupportsUnicode())
        {
            // The element's own text is replaced, so later reads, including the outline, see the
            // converted text.
            element.SetText(FontDescriptorInfo.ConvertText(element.GetText()));
        }
        string converted;
        nint hdc;
        float offsetX;
        PointF origin;
        // Sub- and superscripts start from a baseline taken from the ascent plus half the gap
        // between line spacing and em height. The origin then moves down for subscript, or up for
        // superscript, by a third of the element height; for a height of 12 that is 8.
        if (element.IsSubscript() || element.IsSuperscript())
        {
            PointF position = element.GetPosition();
            origin = new PointF(position.X + 0.5f, position.Y - element.GetFontInfo().GetAscent() - (element.GetFontInfo().GetLineSpacing() - element.GetFontInfo().GetEmHeight()) / 2f);
            if (element.IsSubscript())
            {
                origin.Y += element.GetSize().Height / 1.5f;
            }
            else
            {
                origin.Y -= element.GetSize().Height / 1.5f;
            }
        }
        else
        {
            // Normal text moves up by the ascent in points, size * cellAscent / emHeight; a
            // 12-point font with ascent 1854 and em 2048 moves up 10.86. Both branches add 0.5 to
            // X.
            FontFamily family = font.FontFamily;
            float emHeight = family.GetEmHeight(font.Style);
            float ascent = family.GetCellAscent(font.Style);
            PointF position = element.GetPosition();
            origin = new PointF(position.X + 0.5f, position.Y - (font.SizeInPoints * ascent / emHeight));
        }
        // The translate and scale below are undone by RestoreState at the end.
        GraphicsState savedState = graphics.SaveState();
        var pixelOrigin = new PointF(ToPixels(origin.X, graphics.GetScale()), ToPixels(origin.Y, graphics.GetScale()));
        graphics.Translate(pixelOrigin.X, pixelOrigin.Y);
        // A horizontal scale of 0 leaves the width unscaled.
        if (element.GetHorizontalScale() != 0f)
        {
            graphics.Scale(element.GetHorizontalScale(), 1f);
        }

        element.GetFontInfo().EnsureLoaded();
        // Symbol-charset text is rebuilt character by character through
        // PrivateUseHelper.ToPrivateUse.
        if (element.GetFontInfo().GetCharset().IsSymbol())
        {
            converted = string.Empty;
            foreach (char symbol in element.GetText())
            {
                converted += ((char)PrivateUseHelper.ToPrivateUse(symbol)).ToString();
            }
            element.SetText(converted);
        }
        target = graphics;
        hdc = IntPtr.Zero;
        // The new Graphics copies the target's unit, smoothing, text hint, transform and clip so
        // that it draws the same way. It is disposed afterwards, and the handle is passed back
        // through SetHandle.
        if (useHdc)
        {
            GraphicsUnit unit = graphics.GetUnit();
            SmoothingMode smoothing = graphics.GetSmoothing();
            TextRenderingHint textHint = graphics.GetTextHint();
            Matrix transform = graphics.GetTransform();
            Region clip = graphics.GetClip();
            hdc = graphics.GetHandle();
            target = new GraphicsWrapper(Graphics.FromHdc(hdc));
            target.SetUnit(unit);
            target.SetSmoothing(smoothing);
            target.SetTextHint(textHint);
            target.SetTransform(transform);
            target.SetClip(clip);
        }
        if (!ColorHelper.IsEmpty(element.GetFillColor()))
        {
            using (var brush = new SolidBrush(element.GetFillColor()))
            {
                // The underline font is a new instance and is disposed after the runs; the font
                // from GetFontInfo is not.
                if (element.GetAlignment() == TextAlignment.Underline && !IsVisible())
                {
                    font = new Font(font, font.Style | FontStyle.Underline);
                }
                TextRun3[] runs = element.GetRuns();
                offsetX = 0f;
                // Runs are drawn left to right at offsetX, which advances by each run's width
                // converted with the target's scale.
                foreach (var run in runs)
                {
                    string runText = run.GetText();
                    if (element.GetAlignment() == TextAlignment.Underline && !IsVisible())
                    {
                        // Under the same underline condition, a run starting or ending with an
                        // ASCII or ideographic space gains an underscore on that side.
                        if (runText.StartsWith(" ") || runText.StartsWith("　"))
                        {
                            runText = "_" + runText;
                        }
                        if (runText.EndsWith(" ") || runText.EndsWith("　"))
                        {
                            runText = runText + "_";
                        }
                    }
                    target.DrawString(runText, font, brush, new PointF(offsetX, 0f), StringFormat.GenericTypographic);
                    offsetX += ToPixels(run.GetWidth(), target.GetScale());
                }
                if (element.GetAlignment() == TextAlignment.Underline && !IsVisible())
                {
                    font.Dispose();
                }
            }
        }
        if (!ColorHelper.IsEmpty(element.GetOutlineColor()))
        {
            using (var outline = new GraphicsPath())
            {
                Font outlineFont = element.GetFontInfo().GetFont();
                // The outline covers the whole text at (0, 0) rather than per run. Its em size is
                // points * scale / 72; a 12-point font at scale 96 gives 16.
                outline.AddString(element.GetText(), outlineFont.FontFamily, (int)outlineFont.Style, outlineFont.SizeInPoints * graphics.GetScale() / 72f,
                    new PointF(0, 0), FontHandle.GetStringFormat());
                using (var outlinePen = new OutlinePen(element.GetOutlineColor()))
                {
                    target.DrawPath(outlinePen.GetPen(), outline);
                }
            }
        }
        if (useHdc)
        {
            target.Dispose();
            graphics.SetHandle(hdc);
        }
        graphics.RestoreState(savedState);
        PopState(element);
    }
    /// <summary>
    /// Sized blocks draw nothing and change no state.
    /// </summary>
    public override void VisitBegin(SizedBlock block)
    {

    }

    public override void VisitEnd(SizedBlock block)
    {

    }

    /// <summary>
    /// Groups only push and pop state, so their transform, clip and hints apply to every child
    /// visited in between.
    /// </summary>
    public override void VisitBegin(DrawingGroup group)
    {
        PushState(group);
    }
    public override void VisitEnd(DrawingGroup group)
    {
        PopState(group);
    }
    public override void VisitBegin(ShapeElement4 shape)
    {
        PushState(shape);
        path = new GraphicsPath(shape.GetFillMode());
    }
    
    public override void VisitEnd(ShapeElement4 shape)
    {
        // Fill is drawn before the outline, so the stroke lies on top. A BrushProvider is
        // unwrapped to its brush, which is not disposed here.
        if (shape.GetFill() != null)
        {
            Brush fill = shape.GetFill();
            if (fill is BrushProvider)
            {
                fill = ((BrushProvider)fill).GetBrush();
            }
            graphics.FillPath(fill, path);
        }
        if (shape.GetStyle() != null)
        {
            using (var pen = BorderPen.ToOutlinePen(shape.GetStyle(), graphics.GetScale()))
            {
                graphics.DrawPath(pen.GetPen(), path);
            }
        }
        PopState(shape);
    }
    public override void VisitBegin(PathCollection figure)
    {
        path.StartFigure();
    }
    public override void VisitEnd(PathCollection figure)
    {
        if (figure.IsClosed())
        {
            path.CloseFigure();
        }
    }
    /// <summary>
    /// Curves with no points add nothing. Otherwise the points become connected straight lines in
    /// pixels.
    /// </summary>
    public override void VisitBegin(BezierCurve curve)
    {
        if (curve.GetPoints().Count == 0)
        {
            return;
        }
        var points = ToPointArray(curve.GetPoints());
        var scaled = new PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            scaled[i] = ToPixels(points[i]);
        }
        path.AddLines(scaled);
    }
    public override void VisitBegin(BezierSegment segment)
    {
        PointQuad controlPoints = segment.GetControlPoints();
        // The four control points are passed as start, first control, second control and end.
        path.AddBezier(ToPixels(controlPoints.TopLeft()), ToPixels(controlPoints.TopRight()),
            ToPixels(controlPoints.BottomLeft()), ToPixels(controlPoints.BottomRight()));
    }
    public override void VisitBegin(ArcShape3 arc)
    {
        // The last two arguments become AddArc's start and sweep angles in degrees.
        path.AddArc(ToPixels(arc.GetOrigin().X), ToPixels(arc.GetOrigin().Y), ToPixels(arc.GetSize().Width), ToPixels(arc.GetSize().Height), arc.GetStartAngle(), arc.GetEndAngle());
    }
    public override void VisitBegin(ImageElement image)
    {
        using (var stream = new MemoryStream(image.GetData()))
        {
            // Vector EMF or WMF images are rendered by ImageRenderer3, and the result is visited
            // by this same visitor, so its drawing follows the same rules. Other images are
            // decoded by Image.FromStream.
            if ((image.GetFormat() == ImageFormatCode.Emf || image.GetFormat() == ImageFormatCode.Wmf) && image.HasVectorData())
            {
                new ImageRenderer3(GetSource()).RenderToImage(image, IsActive()).Accept(this);
                return;
            }
            using (Image picture = Image.FromStream(stream))
            {
                graphics.DrawImage(picture, ToPixels(image.GetPosition().X), ToPixels(image.GetPosition().Y), ToPixels(image.GetSize().Width), ToPixels(image.GetSize().Height));
            }
        }
    }
    public override void VisitBegin(PointPair line)
    {
        // A missing line or a line without style draws nothing.
        if (line == null || line.GetStyle() == null)
        {
            return;
        }

        using (var pen = BorderPen.ToOutlinePen(line.GetStyle(), graphics.GetScale()))
        {
            graphics.DrawLine(pen.GetPen(), ToPixels(line.Start), ToPixels(line.GetEnd()));
        }
    }
    /// <summary>
    /// The order matters: element transform first, then the clip under the clip's own transform.
    /// That transform is then undone with its inverse, so it shapes only the clip and not later
    /// drawing. Smoothing and text hint come last.
    /// </summary>
    private void PushState(IRenderable element)
    {
        if (BrushHelper.NeedsState(element))
        {
            stateStack.Push(graphics.SaveState());
            if (BrushHelper.HasTransform(element))
            {
                ApplyTransform(ScaleTranslation(element.GetTransform()));
            }
            if (BrushHelper.HasClip(element))
            {
                if (BrushHelper.HasTransform(element.GetClip()))
                {
                    ApplyTransform(ScaleTranslation(element.GetClip().GetTransform()));
                }

                ApplyClip(element.GetClip());
                if (BrushHelper.HasTransform(element.GetClip()))
                {
                    Matrix inverse = ScaleTranslation(element.GetClip().GetTransform());
                    inverse.Invert();
                    ApplyTransform(inverse);
                }
            }
            if (BrushHelper.HasSmoothing(element))
            {
                graphics.SetSmoothing(((DrawingGroup)element).GetSmoothing());
            }
            if (BrushHelper.HasTextHint(element))
            {
                graphics.SetTextHint(((DrawingGroup)element).GetTextHint());
            }
        }
    }
    /// <summary>
    /// Pops only under the same NeedsState test as PushState, so that test must give the same
    /// answer at begin and end.
    /// </summary>
    private void PopState(IRenderable element)
    {
        if (BrushHelper.NeedsState(element))
        {
            graphics.RestoreState((GraphicsState)stateStack.Pop());
        }
    }
    /// <summary>
    /// Curves become lines, arcs become the Bezier pieces from BuildSegments, and segments become
    /// single Beziers; other items are skipped. With HasBufferedGraphics, only the path's bounding
    /// rectangle is intersected.
    /// </summary>
    private void ApplyClip(ShapeElement4 clip)
    {
        using var clipPath = new GraphicsPath();
        foreach (PathCollection figure in clip.GetItems())
        {
            clipPath.StartFigure();
            foreach (IDrawable item in figure.GetItems())
            {
                if (item is BezierCurve)
                {
                    var points = ((BezierCurve)item).GetPoints();
                    var scaled = new PointF[points.Count];
                    for (int i = 0; i < points.Count; i++)
                    {
                        scaled[i] = ToPixels((PointF)points[i]);
                    }
                    clipPath.AddLines(scaled);
                }
                else if (item is ArcShape3)
                {
                    foreach (PointQuad quad in ((ArcShape3)item).BuildSegments())
                    {
                        clipPath.AddBezier(ToPixels(quad.TopLeft()), ToPixels(quad.TopRight()),
                            ToPixels(quad.BottomLeft()), ToPixels(quad.BottomRight()));
                    }
                }
                else if (item is BezierSegment)
                {
                    var segment = (BezierSegment)item;
                    PointQuad controlPoints = segment.GetControlPoints();
                    clipPath.AddBezier(ToPixels(controlPoints.TopLeft()), ToPixels(controlPoints.TopRight()),
                        ToPixels(controlPoints.BottomLeft()), ToPixels(controlPoints.BottomRight()));
                }
            }

            if (figure.IsClosed())
            {
                clipPath.CloseFigure();
            }
        }
        if (HasBufferedGraphics)
        {
            graphics.IntersectRect(clipPath.GetBounds(), CombineMode.Intersect);
        }
        else
        {
            graphics.IntersectPath(clipPath, CombineMode.Intersect);
        }
    }
    /// <summary>
    /// Fails if any list element is not a PointF.
    /// </summary>
    private static PointF[] ToPointArray(ArrayList list)
    {
        var points = new PointF[list.Count];
        list.CopyTo(points);
        return points;
    }
    private float ToPixels(float value)
    {
        return (float)UnitConverter2.PointsToPixels(value, graphics.GetScale());
    }
    private float ToPixels(float value, float scale)
    {
        return (float)UnitConverter2.PointsToPixels(value, scale);
    }
    /// <summary>
    /// Keeps the 2x2 linear part and converts only the translation (elements 4 and 5) to pixels.
    /// For example, (1,0,0,1,72,0) keeps scale 1 and converts dx 72 from points.
    /// </summary>
    private Matrix ScaleTranslation(Matrix matrix)
    {
        return new Matrix(matrix.Elements[0], matrix.Elements[1], matrix.Elements[2],
            matrix.Elements[3], ToPixels(matrix.Elements[4]), ToPixels(matrix.Elements[5]));
    }
    private PointF ToPixels(PointF point)
    {
        return new PointF(ToPixels(point.X), ToPixels(point.Y));
    }

    private void ApplyTransform(Matrix matrix)
    {
        if (HasBufferedGraphics)
        {
            // Matrix.Multiply prepends by default, so the new matrix applies before the existing
            // transform.
            var current = graphics.GetTransform();
            current.Multiply(matrix);
            graphics.SetTransform(current);
        }
        else
        {
            graphics.Multiply(matrix);
        }
    }

    /// <summary>
    /// Returns the last shape's path; null before any shape has been visited.
    /// </summary>
    public GraphicsPath GetPath()
    {
        return path;
    }

    public bool UsesHdc()
    {
        return useHdc;
    }
    /// <summary>
    /// Takes effect on the next text element drawn.
    /// </summary>
    public void SetUseHdc(bool value)
    {
        useHdc = value;
    }
}
