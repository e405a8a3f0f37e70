/*
 * Turns drawing calls into a vector scene graph. Once BeginTempPath sets isTempPath, most Add
 * methods feed a pending temporary path; otherwise each wraps new geometry in a CompositeShape
 * styled from the abstract pen and brush getters and attaches it to the current canvas with the
 * world transform from state. In temp mode geometry gathers in tempFigure until CloseTempFigure
 * transforms it and moves it into tempPath, and FinishOutlinePath, ApplyFill or ApplyFillAndStroke
 * then style tempPath and flush it to the canvas. Only members marked JsonProperty are serialized,
 * as MemberSerialization.OptIn requires.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract class VectorCanvasBase : DisposableObject
{
    [JsonProperty]
    protected IResolver collectionStrategy;

    [JsonProperty]
    protected ShapeGroup2 canvas;

    [JsonProperty]
    protected bool isTempPath;

    [JsonProperty]
    protected ShapeGroup2 rootCanvas;

    [JsonProperty]
    protected GraphicsState state;

    [JsonProperty]
    protected ClosedShape tempFigure;

    [JsonProperty]
    protected CompositeShape tempPath;

    /// <summary>
    /// Not serialized itself; the JsonProperty on the VectorRasterizationOptions property covers
    /// it.
    /// </summary>
    private VectorRasterizationOptions vectorRasterizationOptions;

    public GraphicsState GetState()
    {
        return state;
    }

    internal ShapeGroup2 GetCanvas()
    {
        return canvas;
    }

    [JsonProperty]
    internal VectorRasterizationOptions VectorRasterizationOptions
    {
        get => vectorRasterizationOptions;
        set => vectorRasterizationOptions = value;
    }

    public abstract StrokeStyle GetFillBrush();

    public abstract StrokeStyle GetBackgroundBrush();

    public abstract BrushDescriptor GetPen();

    public abstract FontSpec GetFont();

    public abstract BrushDescriptor GetStrokePen();

    /// <summary>
    /// The rectangle matches the text's bounds and is filled with the background color; DrawText
    /// adds it before the text item.
    /// </summary>
    public static CompositeShape CreateBoundedPath(TextShape2 text, ArgbColor backgroundColor)
    {
        CompositeShape path = CompositeShape.FromRectangle(text.Bounds);
        path.SetBrush(new SolidFill(backgroundColor));
        return path;
    }

    // default properties reset
    public void ResetTempPath()
    {
        // Drops any pending path and figure without emitting them, unlike CompleteTempPath.
        isTempPath = false;
        tempPath = null;
        tempFigure = null;
    }

    public void BeginTempPath()
    {
        isTempPath = true;
        tempPath = new CompositeShape();
        tempFigure = null;
    }

    public void CompleteTempPath()
    {
        // The open figure is committed unclosed; tempPath is kept, so FinishOutlinePath, ApplyFill
        // or ApplyFillAndStroke can still style and flush it after temp mode ends.
        CloseTempFigure(false);
        isTempPath = false;
    }

    public void FinishTempFigure()
    {
        CloseTempFigure(true);
    }

    public void AppendCanvas(ShapeGroup2 group)
    {
        canvas.AddChild(group);
    }

    public ShapeGroup2 GetRootCanvas()
    {
        // The clip is applied to the current canvas before the tree is handed out.
        EnsureClipState();
        // Only direct children are checked; removing one shifts the next into slot i, so count and
        // i both step back. With children [emptyA, B], i=0 removes emptyA, count becomes 1 and i
        // becomes -1, so the next pass checks B at index 0.
        for (int count = rootCanvas.ChildCount(), i = 0; i < count; i++)
        {
            SceneNode node = rootCanvas[i];
            CompositeNode composite = node as CompositeNode;
            if (composite != null && composite.ChildCount() == 0)
            {
                rootCanvas.RemoveChild(node);
                count--;
                i--;
            }
        }

        return rootCanvas;
    }

    public void AddPoint(PointF point)
    {
        // In temp mode the point joins the open figure, which is created on demand.
        if (isTempPath)
        {
            EnsureTempFigure();
            tempFigure.AddPolyline(new[] { GeometryConverter2.ToDrawing(point) });
            return;
        }

        // A zero-length line from the point to itself gives a single point a figure that the pen
        // can draw.
        ClosedShape figure = ClosedShape.FromLine(GeometryConverter2.ToDrawing(point), GeometryConverter2.ToDrawing(point));
        AddFigure(figure);
    }

    public void AddLine(PointF p1, PointF p2)
    {
        if (isTempPath)
        {
            EnsureTempFigure();
            tempFigure.AddPolyline(GeometryConverter2.ToDrawing(new[] { p1, p2 }));
            return;
        }

        // Outside temp mode the line is stroked only, with the StrokeStyle from GetFillBrush as
        // pen.
        ClosedShape figure = ClosedShape.FromLine(GeometryConverter2.ToDrawing(p1), GeometryConverter2.ToDrawing(p2));
        AddFigure(figure);
    }

    /// <summary>
    /// In temp mode any figure in progress is committed first and the rectangle starts a new figure.
    /// Outside temp mode it gets both pen and brush.
    /// </summary>
    public void AddRectangle(RectangleF rect)
    {
        if (isTempPath)
        {
            // The rectangle becomes the open figure, so later segments in temp mode join it until
            // the next commit.
            CloseTempFigure(false);
            tempFigure = ClosedShape.FromRectangle(GeometryConverter2.ToDrawing(rect));
            return;
        }

        ClosedShape figure = ClosedShape.FromRectangle(GeometryConverter2.ToDrawing(rect));
        // The pen comes from GetBackgroundBrush and the brush from GetPen, per the ClosedShape
        // overload of AddFigureWithOutline.
        AddFigureWithOutline(figure);
    }

    public void AddRectangleOutline(RectangleF rect)
    {
        if (isTempPath)
        {
            CloseTempFigure(false);
            tempFigure = ClosedShape.FromRectangle(GeometryConverter2.ToDrawing(rect));
            return;
        }

        ClosedShape figure = ClosedShape.FromRectangle(GeometryConverter2.ToDrawing(rect));
        // Only a brush, from GetPen, is set here; no pen is assigned.
        AddFilledFigure(figure);
    }

    public void AddRoundedRectangle(RectangleF rect, SizeF corners)
    {
        // corners is the size of the box each corner arc is cut from; the box starts at the
        // rectangle's top-left corner.
        var rectF = new RectangleF(rect.Location, corners);
        var path = new CompositeShape();

        if (corners.IsEmpty)
        {
            path.AddChild(ClosedShape.FromRectangle(GeometryConverter2.ToDrawing(rect)));
            AddFigureWithOutline(path);
            return;
        }

        var f = new ClosedShape();
        // Corner arcs go top-left, top-right, bottom-right, bottom-left, starting at 180, 270, 0
        // and 90 degrees with a 90-degree sweep each. For rect (0,0,100,50) with corners 20x10,
        // the boxes sit at (0,0), (80,0), (80,40) and (0,40).
        var arcF = new ArcGeometry(GeometryConverter2.ToDrawing(rectF), 180.0, 90.0);
        f.AddSegments(arcF);

        rectF.X = rect.Right - corners.Width;
        arcF = new ArcGeometry(GeometryConverter2.ToDrawing(rectF), 270, 90.0);
        f.AddSegments(arcF);

        rectF.Y = rect.Bottom - corners.Height;
        arcF = new ArcGeometry(GeometryConverter2.ToDrawing(rectF), 0, 90.0);
        f.AddSegments(arcF);

        rectF.X = rect.Left;
        arcF = new ArcGeometry(GeometryConverter2.ToDrawing(rectF), 90, 90.0);
        f.AddSegments(arcF);
        f.SetIsClosed(true);

        path.AddChild(f);
        AddFigureWithOutline(path);
    }

    /// <summary>
    /// Ignores temp mode and always emits directly, stroked with the GetFillBrush pen.
    /// </summary>
    public void AddArc(Rectangle rectangle, Point startPoint, Point endPoint)
    {
        var figure = new ClosedShape();
        // Distinct points give angles computed against the rectangle using state's layer; equal
        // points draw the whole ellipse.
        if (startPoint != endPoint)
        {
            ArcGeometry3.ComputeArcAngles(rectangle, startPoint, endPoint, state.GetLayer(), out var startAngle, out var sweepAngle);

            var arc = new ArcGeometry(GeometryConverter2.ToDrawing(rectangle), startAngle, sweepAngle);
            figure.AddSegments(arc);
        }
        else
        {
            var arc = new ArcGeometry(GeometryConverter2.ToDrawing(rectangle));
            figure.AddSegments(arc);
        }

        AddFigure(figure);
    }

    public void AddArc(RectangleF rect, float startAngle, float sweepAngle)
    {
        if (isTempPath)
        {
            EnsureTempFigure();
            var arc = new ArcGeometry(GeometryConverter2.ToDrawing(rect), startAngle, sweepAngle);
            tempFigure.AddSegments(arc);
            return;
        }

        var figure = new ClosedShape();
        var arcF = new ArcGeometry(GeometryConverter2.ToDrawing(rect), startAngle, sweepAngle);
        figure.AddSegments(arcF);
        AddFigure(figure);
    }

    public void AddEllipse(RectangleF rect)
    {
        // Ignores temp mode; the full ellipse gets the GetBackgroundBrush pen and the GetPen
        // brush.
        var figure = new ClosedShape();
        var arc = new ArcGeometry(GeometryConverter2.ToDrawing(rect));
        figure.AddSegments(arc);
        AddFigureWithOutline(figure);
    }

    public void AddPie(Rectangle rect, Point startPoint, Point endPoint)
    {
        var figure = new ClosedShape();

        if (startPoint != endPoint)
        {
            ArcGeometry3.ComputeArcAngles(rect, startPoint, endPoint, state.GetLayer(), out var startAngle, out var sweepAngle);
            figure.AddSegments(new ArcGeometry(GeometryConverter2.ToDrawing(rect), startAngle, sweepAngle));
            // Closing joins the arc's end back to its start; no center point is added, unlike the
            // RectangleF overload of AddFilledPie.
            figure.SetIsClosed(true);
        }
        else
        {
            var arc = new ArcGeometry(GeometryConverter2.ToDrawing(rect));
            figure.AddSegments(arc);
        }

        AddFigureWithOutline(figure);
    }

    public void AddFilledPie(Rectangle rect, Point startPoint, Point endPoint)
    {
        var figure = new ClosedShape();

        // With distinct points the work moves to the angle overload, which builds its own figure;
        // equal points give a full ellipse.
        if (startPoint != endPoint)
        {
            ArcGeometry3.ComputeArcAngles(rect, startPoint, endPoint, state.GetLayer(), out var startAngle, out var sweepAngle);
            AddFilledPie(rect, startAngle, sweepAngle);
        }
        else
        {
            var arc = new ArcGeometry(GeometryConverter2.ToDrawing(rect));
            figure.AddSegments(arc);
            AddFigureWithOutline(figure);
        }
    }

    public void AddFilledPie(RectangleF rect, float startAngle, float sweepAngle)
    {
        var figure = new ClosedShape();
        // Center of rect: (10,20,100,60) gives (60,50).
        var x = rect.X + rect.Width / 2f;
        var y = rect.Y + rect.Height / 2f;

        figure.AddSegments(new ArcGeometry(GeometryConverter2.ToDrawing(rect), startAngle, sweepAngle));
        // The arc's first curve supplies its start point; with no segments this falls back to
        // PointF.Empty, (0,0).
        var p1 = figure.ChildCount() > 0 ? GeometryConverter2.FromDrawing(((BezierCurve2)figure[0]).Curve.StartPoint) : PointF.Empty;
        // A line runs from the center to the arc's start point, and then the figure is closed.
        figure.AddLine(GeometryConverter2.ToDrawing(new PointF(x, y)), GeometryConverter2.ToDrawing(p1));
        figure.SetIsClosed(true);

        AddFigureWithOutline(figure);
    }

    public void AddCurve(PointF[] points)
    {
        if (isTempPath)
        {
            EnsureTempFigure();
            tempFigure.AddPolyline(GeometryConverter2.ToDrawing(points));
            // Each curve becomes its own closed figure in tempPath, carrying the current fill
            // mode.
            SaveTempPathCloseFigure(true);
            return;
        }

        // Passes true where AddPolyline passes false, and adds a brush and fill mode to the pen.
        var figure = ClosedShape.FromPoints(GeometryConverter2.ToDrawing(points), true);
        AddFigureWithFillMode(figure);
    }

    public void AddPolyline(PointF[] points)
    {
        if (isTempPath)
        {
            EnsureTempFigure();
            tempFigure.AddPolyline(GeometryConverter2.ToDrawing(points));
            return;
        }

        var figure = ClosedShape.FromPoints(GeometryConverter2.ToDrawing(points), false);
        AddFigure(figure);
    }

    public void AddPolylines(PointGroupHolder curve)
    {
        if (isTempPath)
        {
            // Each point group becomes a separate figure, committed unclosed at once; an empty
            // group list adds nothing.
            for (int i = 0; i < curve.GetPoints().Length; i++)
            {
                EnsureTempFigure();
                tempFigure.AddPolyline(GeometryConverter2.ToDrawing(curve.GetPoints()[i]));
                CloseTempFigure(false);
            }

            return;
        }

        // One path holds a child per group and is stroked only; with no groups an empty path is
        // still emitted.
        var path = new CompositeShape();
        for (int i = 0; i < curve.GetPoints().Length; i++)
        {
            path.AddChild(ClosedShape.FromPoints(GeometryConverter2.ToDrawing(curve.GetPoints()[i]), false));
        }

        AddFigure(path);
    }

    public void AddCurves(PointGroupHolder curve)
    {
        if (isTempPath)
        {
            // Each group is committed closed in its own wrapper path holding the current fill
            // mode.
            for (int i = 0; i < curve.GetPoints().Length; i++)
            {
                EnsureTempFigure();
                tempFigure.AddPolyline(GeometryConverter2.ToDrawing(curve.GetPoints()[i]));
                SaveTempPathCloseFigure(true);
            }

            return;
        }

        var path = new CompositeShape();
        for (int i = 0; i < curve.GetPoints().Length; i++)
        {
            path.AddChild(ClosedShape.FromPoints(GeometryConverter2.ToDrawing(curve.GetPoints()[i]), true));
        }
        AddFigureWithFillMode(path);
    }

    public void AddPolygon(PointF[] points)
    {
        var figure = new ClosedShape();
        // Points are added as Bezier segments, not as a polyline, and the figure is not closed
        // here.
        if (isTempPath)
        {
            EnsureTempFigure();
            tempFigure.AddBezierSegments(GeometryConverter2.ToDrawing(points));
            return;
        }

        figure.AddBezierSegments(GeometryConverter2.ToDrawing(points));
        AddFigure(figure);
    }

    public void DrawText(string text, FontSpec font, StrokeStyle pen, BrushDescriptor brush, ArgbColor backgroundColor, RectangleF rect, TransformMatrix renderTransform, bool textOutlineUnderFill)
    {
        // Replacements run first, so the text item holds the replaced string.
        text = ApplyTextReplacements(text);
        var textDrawingItem = new TextShape2(font, brush, pen, GeometryConverter2.ToDrawing(rect.Location), text, GeometryConverter2.ToDrawing(rect.Size), 0f);

        textDrawingItem.OutlineUnderFill = textOutlineUnderFill;

        // Only renderTransform is set; unlike shapes from EmitPath, text and its background get no
        // world transform from state.
        textDrawingItem.RenderTransform = renderTransform;
        // A background is drawn only for a set color that is neither Transparent nor WhiteNoAlpha;
        // the shorter overloads pass WhiteNoAlpha and so never draw one.
        if (backgroundColor != null && backgroundColor != ArgbColor.Transparent && backgroundColor != ArgbColor.WhiteNoAlpha)
        {
            var boundedPath = CreateBoundedPath(textDrawingItem, backgroundColor);
            canvas.AddChild(boundedPath);
        }

        canvas.AddChild(textDrawingItem);
    }

    public void DrawText(string text, RectangleF rect, TransformMatrix renderTransform, bool textOutlineUnderFill)
    {
        var font = GetFont();
        var pen = GetFillBrush();
        var brush = GetStrokePen();
        // The StrokeStyle from GetFillBrush goes in as pen, and the BrushDescriptor from
        // GetStrokePen as brush.
        DrawText(text, font, pen, brush, ArgbColor.WhiteNoAlpha, rect, renderTransform, textOutlineUnderFill);
    }

    public void DrawText(string text, PointF point, TransformMatrix renderTransform, bool textOutlineUnderFill)
    {
        var font = GetFont();
        var pen = GetFillBrush();
        var brush = GetStrokePen();
        DrawText(text, font, pen, brush, ArgbColor.WhiteNoAlpha, new RectangleF(point, GeometryConverter2.FromDrawing(font.MeasureString(text))), renderTransform, textOutlineUnderFill);
    }

    /// <summary>
    /// Draws a string.
    /// </summary>
    /// <param name="text">Text to draw.</param>
    /// <param name="point">Starting point at which text is drawn.</param>
    /// <param name="renderTransform">Render transform to apply.</param>
    public void DrawText(string text, PointF point, TransformMatrix renderTransform)
    {
        DrawText(text, point, renderTransform, false);
    }

    public virtual void FinishOutlinePath()
    {
        var brush = GetPen();
        // Needs both a pending path and a GetPen brush; the path gets a brush and fill mode but no
        // pen.
        if (tempPath == null || brush == null)
        {
            return;
        }

        CloseTempFigure(true);
        tempPath.SetBrush(brush);
        tempPath.SetFillMode(state.GetFillMode());
        FlushTempPath();
    }

    public void ApplyFill()
    {
        var pen = GetFillBrush();
        // Needs a pending path and a pen; the figure is committed unclosed, and no brush or fill
        // mode is set.
        if (tempPath == null || pen == null)
        {
            return;
        }

        CloseTempFigure(false);
        tempPath.SetPen(pen);
        FlushTempPath();
    }

    public void ApplyFillAndStroke()
    {
        var pen = GetFillBrush();
        var brush = GetPen();
        if (tempPath == null)
        {
            return;
        }

        CloseTempFigure(true);
        tempPath.SetPen(pen);
        tempPath.SetBrush(brush);
        tempPath.SetFillMode(state.GetFillMode());
        FlushTempPath();
    }

    public void SetCurrentPoint(PointF point)
    {
        state.SetOrigin(point);
    }

    public void DrawImage(RectangleF rect, RasterImage bitmap, RasterOperation rasterOperation)
    {
        var stream = ImageConverter.ToMemoryStream(bitmap);
        // Rewound so the picture reads the stream from its start.
        stream.Position = 0;
        DrawImage(rect, stream, rasterOperation);
    }

    public virtual void DrawImage(RectangleF rect, Stream blueBandStream, RasterOperation rasterOperation)
    {
        var drawingImage = new PictureShape(GeometryConverter2.ToDrawing(rect.Location), GeometryConverter2.ToDrawing(rect.Size), blueBandStream);
        drawingImage.TernaryRasterOperation = rasterOperation;

        var opacityGroup = new ShapeGroup2();
        opacityGroup.SetRenderTransform(state.GetWorldTransform());

        opacityGroup.AddChild(drawingImage);
        canvas.AddChild(opacityGroup);
    }

    public void DrawImage(RectangleF rect, Stream blueBandStream)
    {
        DrawImage(rect, blueBandStream, RasterOperation.Copy);
    }

    protected void EmitPath(CompositeShape drawingPath)
    {
        // The geometry stays in untransformed coordinates and carries the world transform as a
        // render transform, unlike temp figures, which CloseTempFigure transforms in place.
        drawingPath.SetRenderTransform(state.GetWorldTransform());
        canvas.AddChild(drawingPath);
    }

    protected virtual void FlushTempPath()
    {
        // tempPath geometry is already transformed and gets no render transform, so the pen and
        // brush are brought into the same space here.
        if (tempPath.GetPen() != null)
        {
            GeometryConverter2.ScaleStroke(tempPath.GetPen(), state.GetWorldTransform());
        }

        if (tempPath.GetBrush() != null)
        {
            GeometryConverter2.ApplyTransform(tempPath.GetBrush(), state.GetWorldTransform());
        }

        canvas.AddChild(tempPath);
        // Clearing it makes later fill or stroke calls return early until BeginTempPath creates a
        // new path.
        tempPath = null;
    }

    protected void FlushFigure()
    {
        CloseTempFigure(false);
    }

    protected void EnsureTempFigure()
    {
        if (tempFigure == null)
        {
            tempFigure = new ClosedShape();
        }
    }

    protected override void ReleaseManagedResources()
    {
        if (canvas != null)
        {
            canvas.Dispose();
        }

        if (rootCanvas != null)
        {
            rootCanvas.Dispose();
        }

        base.ReleaseManagedResources();
    }

    protected void FinalizeCanvas()
    {
        // The clip goes on the current canvas first; drawing then moves on to a fresh group, which
        // does not carry that clip.
        EnsureClipState();
        UpdateCanvas();
    }

    protected void EnsureClipState()
    {
        if (canvas.Clip != null && canvas.Clip.ChildCount() != 0)
        {
            return;
        }

        // State's clip path is applied when state has either a clip or a clip path.
        if (!state.HasNoClip() || !state.HasNoClipPath())
        {
            canvas.SetClip(state.GetClipPath());
        }
    }

    protected void CloseTempFigure(bool closeFigure)
    {
        if (tempFigure == null)
        {
            return;
        }

        // closeFigure decides whether the figure is closed; callers pass false to leave it open.
        tempFigure.SetIsClosed(closeFigure);

        TransformMatrix transform = state.GetWorldTransform();
        if (!transform.IsIdentity())
        {
            tempFigure.Transform(transform);
        }

        // A pending tempPath is required here, since the figure is moved into it.
        tempPath.AddChild(tempFigure);
        tempFigure = null;
    }

    protected void AddFigure(ClosedShape figure)
    {
        var path = new CompositeShape();
        // Stroke only: the StrokeStyle from GetFillBrush is the pen, and no brush is set.
        path.SetPen(GetFillBrush());
        path.AddChild(figure);
        EmitPath(path);
    }

    protected string ApplyTextReplacements(string text)
    {
        // Pairs run in the collection's enumeration order, each on the previous result, so they
        // can chain: with a-to-b enumerated before b-to-c, "a" ends as "c". A pair with an empty
        // key makes string.Replace throw.
        if (VectorRasterizationOptions.ReplaceTextMapping != null && VectorRasterizationOptions.ReplaceTextMapping.Count > 0)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, string> pair in VectorRasterizationOptions.ReplaceTextMapping)
            {
                text = text.Replace(pair.Key, pair.Value);
            }
        }

        return text;
    }

    private void AddFilledFigure(ClosedShape figure)
    {
        var path = new CompositeShape();
        path.SetBrush(GetPen());
        path.AddChild(figure);
        EmitPath(path);
    }

    private void AddFigureWithOutline(ClosedShape figure)
    {
        var path = new CompositeShape();
        // This ClosedShape overload takes its pen from GetBackgroundBrush, while the
        // CompositeShape overload uses GetFillBrush.
        path.SetPen(GetBackgroundBrush());
        path.SetBrush(GetPen());
        path.AddChild(figure);
        EmitPath(path);
    }

    private void AddFigure(CompositeShape path)
    {
        path.SetPen(GetFillBrush());
        EmitPath(path);
    }

    private void AddFigureWithOutline(CompositeShape path)
    {
        path.SetPen(GetFillBrush());
        path.SetBrush(GetPen());
        EmitPath(path);
    }

    private void AddFigureWithFillMode(CompositeShape path)
    {
        path.SetPen(GetFillBrush());
        path.SetBrush(GetPen());
        path.SetFillMode(state.GetFillMode());
        EmitPath(path);
    }

    private void AddFigureWithFillMode(ClosedShape figure)
    {
        var path = new CompositeShape();
        path.SetPen(GetFillBrush());
        path.SetBrush(GetPen());
        path.SetFillMode(state.GetFillMode());
        path.AddChild(figure);
        EmitPath(path);
    }

    private void SaveTempPathCloseFigure(bool closeFigure)
    {
        if (tempFigure == null)
        {
            return;
        }

        tempFigure.SetIsClosed(closeFigure);

        if (!state.GetWorldTransform().IsIdentity())
        {
            tempFigure.Transform(state.GetWorldTransform());
        }

        // Wrapping the figure fixes the current fill mode, so curves added under different fill
        // modes keep their own.
        var path = new CompositeShape();
        path.SetFillMode(state.GetFillMode());
        path.AddChild(tempFigure);
        tempPath.AddChild(path);
        tempFigure = null;
    }

    private void UpdateCanvas()
    {
        // The new group copies the current canvas's render transform but not its clip.
        var rootGroup = new ShapeGroup2();
        rootGroup.SetRenderTransform(canvas.RenderTransform);

        // The canvas needs a parent that is a CompositeNode; the new group is added there as a
        // sibling.
        var rootNode = (CompositeNode)canvas.GetParent();
        rootNode.AddChild(rootGroup);
        // The last child is the group just added, which becomes the canvas for later drawing.
        canvas = (ShapeGroup2)rootNode[rootNode.ChildCount() - 1];
    }
}
