/*
 * Turns metafile playback into a tree of vector shapes: RenderPage picks a VectorRenderer for the
 * data's format, creates the recorder, lets Initialize call back into it, then returns the root
 * group. Most drawing callbacks build a shape, take pen, brush, fill mode and a clone of the world
 * transform from the renderer's graphics state, and add it to currentGroup. Between EndContainer
 * and SaveState, line and curve callbacks add figures to currentPath instead; ResetTransform,
 * ResetClip or BeginLayer then commit that path as a fill, a stroke or both, and SetClip makes it
 * the group clip. OnEndRecording and OnFlush nest and unnest groups through groupStack, and
 * OnReset starts a sibling group around clip changes.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

/// <summary>
/// Records metafile drawing operations as a tree of vector shapes.
/// </summary>
internal sealed class PdfPageRecorder : MetafileRendererBase
{
    private readonly VectorRenderer renderer;

    /// <summary>
    /// Path built in path-recording mode; null once committed or used as a clip, which the commit
    /// methods check before acting.
    /// </summary>
    private CompositeShape currentPath;

    /// <summary>
    /// True between EndContainer and SaveState; while set, segment callbacks feed currentFigure
    /// instead of adding shapes.
    /// </summary>
    private bool isPathRecording;

    /// <summary>
    /// Open figure being collected; SetAntiAlias moves it into currentPath and clears it, and
    /// EnsureFigure recreates it on the next segment.
    /// </summary>
    private ClosedShape currentFigure;

    private readonly ShapeGroup2 rootGroup;

    /// <summary>
    /// Group receiving new shapes; starts as the scaled child of rootGroup and moves with
    /// OnEndRecording, OnFlush and OnReset.
    /// </summary>
    private ShapeGroup2 currentGroup;

    /// <summary>
    /// Point last passed to DrawText, before any substitution, used to spot repeated text at the
    /// same place.
    /// </summary>
    private PointF lastTextPosition = PointF.Empty;

    /// <summary>
    /// The stack of saved shape groups.
    /// </summary>
    private readonly Stack groupStack = new Stack();

    /// <summary>
    /// The root holds one child group that carries the page scale, and drawing goes into that
    /// child. Example: bounds 200×100 drawn to 400×300 give scaleX 2 and scaleY 3. Zero-width or
    /// zero-height bounds keep a scale of 1 on that axis.
    /// </summary>
    private PdfPageRecorder(ImageInfoReader reader, VectorRenderer renderer, SizeF destSize)
    {
        this.renderer = renderer;

        this.rootGroup = new ShapeGroup2();
        ShapeGroup2 group = new ShapeGroup2();
        this.rootGroup.AddChild(group);
        this.currentGroup = group;

        RectangleF bounds = reader.GetBounds();
        float scaleX = bounds.Width != 0 ? destSize.Width / bounds.Width : 1f;
        float scaleY = bounds.Height != 0 ? destSize.Height / bounds.Height : 1f;

        this.currentGroup.SetRenderTransform(new TransformMatrix(scaleX, 0f, 0f, scaleY, 0f, 0f));
        // Prepend makes the offset act before the scale, so the bounds origin maps to 0,0: with
        // bounds X 50 and scaleX 2, x 60 becomes (60 - 50) * 2 = 20.
        this.currentGroup.RenderTransform.Translate(-bounds.X, -bounds.Y, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Renders the page into vector shapes.
    /// </summary>
    /// <param name="data">The page bytes.</param>
    /// <param name="size">The destination size.</param>
    /// <param name="flag">The processing flag.</param>
    /// <returns>Returns the root shape group.</returns>
    public static ShapeGroup2 RenderPage(byte[] data, SizeF size, ProcessingFlag flag)
    {
        return PdfPageRecorder.RenderPage(new ImageInfoReader(data), size, flag);
    }

    /// <summary>
    /// Renders the page into vector shapes.
    /// </summary>
    /// <param name="stream">The page stream.</param>
    /// <param name="size">The destination size.</param>
    /// <param name="flag">The processing flag.</param>
    /// <returns>Returns the root shape group.</returns>
    public static ShapeGroup2 RenderPage(Stream stream, SizeF size, ProcessingFlag flag)
    {
        // Rewinds so the reader starts at the beginning whatever position the caller left; the
        // stream must be seekable.
        stream.Position = 0;
        ImageInfoReader reader = new ImageInfoReader(stream);
        return PdfPageRecorder.RenderPage(reader, size, flag);
    }

    /// <summary>
    /// Renders the page into vector shapes.
    /// </summary>
    /// <param name="reader">The page reader.</param>
    /// <param name="size">The destination size.</param>
    /// <param name="flag">The processing flag.</param>
    /// <returns>Returns the root shape group.</returns>
    public static ShapeGroup2 RenderPage(ImageInfoReader reader, SizeF size, ProcessingFlag flag)
    {
        VectorRenderer renderer = VectorRenderer.CreateFor(reader.GetFormatKind());
        PdfPageRecorder recorder = new PdfPageRecorder(reader, renderer, size);
        // Initialize plays the data back into the recorder, so the tree is complete when it
        // returns; the recorder must exist first because its constructor takes the reader's bounds
        // for the scale.
        renderer.Initialize(reader, (MetafileRendererBase)recorder, flag);

        // The root is returned rather than the working group, so the page-scale child comes with
        // it.
        return recorder.GetRootCanvas();
    }

    internal override void OnStartRecording()
    {
        // At the start of recording, the document size is copied into the renderer and into the
        // graphics state's viewport.
        SizeF size = this.renderer.GetDocument().GetSize();
        this.renderer.SetSize(size);
        this.renderer.GetGraphicsState().SetViewportSize(size);
    }

    internal override void DrawTextAt(PointF point, string text)
    {
        this.DrawText(point, text);
    }

    internal override void DrawString(PointF point, string text)
    {
        this.DrawText(point, text);
    }

    private void DrawText(PointF point, string text)
    {
        // When the text-align flags ask to update the current position and the same point arrives
        // again, the renderer's current origin is used instead, so successive strings continue
        // where the last one ended.
        bool updatePosition = (this.renderer.GetGraphicsState().GetTextAlign() & TextAlignFlags.UpdateCurrentPosition) != 0;
        PointF givenPoint = point;
        if (updatePosition && point == this.lastTextPosition)
        {
            point = this.renderer.GetOrigin();
        }

        // The given point, not the substituted one, is kept, so a further call with that same
        // point also substitutes.
        this.lastTextPosition = givenPoint;

        GraphicsState3 state = this.renderer.GetGraphicsState();
        SizeF extents = state.MeasureText(text);
        TextShape2 textShape = new TextShape2(
            state.GetFont(),
            state.GetTextColor(),
            ArgbColor.Transparent,
            point,
            text,
            extents,
            (float)state.GetCharacterExtra());

        // A one-element array lets GetTextTransform adjust the point; the adjusted value is read
        // back as the shape's origin.
        PointF[] origin = new PointF[] { point };
        textShape.RenderTransform = state.GetTextTransform(origin, extents, textShape.Font);
        textShape.Origin = origin[0];

        // The background is added before the text, so it comes earlier among the group's children.
        this.DrawTextBackground(textShape);
        this.currentGroup.AddChild(textShape);

        if (updatePosition)
        {
            // Advances the current point by the measured width: text at (10, 20) measuring 35 wide
            // leaves it at (45, 20).
            this.renderer.SetCurrentPoint(new PointF(point.X + extents.Width, point.Y));
        }
    }

    internal override void DrawStringWithFormat(PointF point, ArgbColor color)
    {
        // A zero-length line from the point to itself, stroked with a pen of the given color and
        // no brush.
        CompositeShape shape = CompositeShape.FromLine(point, point);
        shape.SetPen(new StrokeStyle(color));
        this.AddShape(shape, shape.GetPen(), (BrushDescriptor)null);
    }

    internal override void DrawPoint(PointF point)
    {
        // In path mode the segment from the current origin to the point joins the open figure;
        // otherwise it becomes a stroked line shape.
        if (this.isPathRecording)
        {
            this.EnsureFigure();
            PointF[] points = new PointF[] { this.renderer.GetOrigin(), point };
            this.currentFigure.AddPolyline(points);
            return;
        }

        CompositeShape shape = CompositeShape.FromLine(this.renderer.GetOrigin(), point);
        this.AddShape(shape, true, false);
    }

    internal override void FillRectangle(RectangleF bounds)
    {
        CompositeShape shape = CompositeShape.FromRectangle(bounds);
        this.AddShape(shape, true, true);
    }

    internal void AddClipRect(RectangleF bounds)
    {
        CompositeShape shape = CompositeShape.FromRectangle(bounds);
        this.AddShape(shape, true, false);
    }

    internal override void FillEllipse(RectangleF bounds)
    {
        CompositeShape shape = CompositeShape.FromRectangle(bounds);
        this.AddShape(shape, false, true);
    }

    internal override void ClipRectangle(RectangleF bounds)
    {
        // Filled without stroke; useBackground turns the brush into a solid fill of the background
        // color.
        CompositeShape shape = CompositeShape.FromRectangle(bounds);
        this.AddShape(shape, false, true, true);
    }

    internal override void DrawImage(GlyphRegionMap regions, StrokeStyle pen, BrushDescriptor brush)
    {
        CompositeShape shape = new CompositeShape();
        // Each region rectangle becomes its own closed figure in one composite, which takes the
        // pen and brush passed in rather than the graphics state's.
        for (int i = 0; i < regions.GetRectangles().Count; i++)
        {
            shape.AddChild(ClosedShape.FromRectangle(regions.GetRectangles()[i]));
        }

        this.AddShape(shape, pen, brush);
    }

    internal override void DrawPolyline(PointF[] points)
    {
        // Empty point arrays add nothing.
        if (points.Length != 0)
        {
            if (this.isPathRecording)
            {
                this.EnsureFigure();
                this.currentFigure.AddPolyline(points);
                return;
            }

            // Outside path mode: an open figure, stroked only.
            CompositeShape shape = PathBuilder.CreateFigurePath(points, false);
            this.AddShape(shape, true, false);
        }
    }

    internal override void DrawPolygon(PointF[] points)
    {
        if (points.Length != 0)
        {
            if (this.isPathRecording)
            {
                this.EnsureFigure();
                // In path mode these points are added as Bezier segments rather than as a
                // polyline.
                this.currentFigure.AddBezierSegments(points);
                return;
            }

            CompositeShape shape = PathBuilder.CreatePolygonPath(points);
            this.AddShape(shape, true, false);
        }
    }

    internal override void FillPaths(PointF[][] figures)
    {
        if (figures != null)
        {
            if (this.isPathRecording)
            {
                // Each figure is finished open right after it is added, via SetAntiAlias(false),
                // so the figures stay separate.
                foreach (PointF[] figure in figures)
                {
                    this.EnsureFigure();
                    this.currentFigure.AddPolyline(figure);
                    this.SetAntiAlias(false);
                }

                return;
            }

            CompositeShape shape = PathBuilder.CreateMultiFigurePath(figures, false);
            this.AddShape(shape, true, false);
        }
    }

    internal override void DrawLines(PointF[] points)
    {
        if (points.Length != 0)
        {
            if (this.isPathRecording)
            {
                this.EnsureFigure();
                this.currentFigure.AddPolyline(points);
                // In path mode this figure is finished closed.
                this.SetAntiAlias(true);
                return;
            }

            // Closed figure, stroked and filled.
            CompositeShape shape = PathBuilder.CreateFigurePath(points, true);
            this.AddShape(shape, true, true);
        }
    }

    internal void AddClipPolygonFill(PointF[] points)
    {
        if (points.Length != 0)
        {
            CompositeShape shape = PathBuilder.CreateFigurePath(points, true);
            this.AddShape(shape, false, true);
        }
    }

    internal void AddClipPolygon(PointF[] points)
    {
        if (points.Length != 0)
        {
            CompositeShape shape = PathBuilder.CreateFigurePath(points, true);
            this.AddShape(shape, true, false);
        }
    }

    internal override void DrawPaths(PointF[][] figures)
    {
        if (figures.Length != 0)
        {
            if (this.isPathRecording)
            {
                foreach (PointF[] figure in figures)
                {
                    this.EnsureFigure();
                    this.currentFigure.AddPolyline(figure);
                    this.SetAntiAlias(true);
                }

                return;
            }

            CompositeShape shape = PathBuilder.CreateMultiFigurePath(figures, true);
            this.AddShape(shape, true, true);
        }
    }

    internal override void DrawArc(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        CompositeShape shape = PathBuilder.CreateArcPath(bounds, startPoint, endPoint);
        this.AddShape(shape, true, false);
    }

    internal override void DrawEllipse(RectangleF bounds)
    {
        CompositeShape shape = PathBuilder.CreateEllipsePath(bounds);
        this.AddShape(shape, true, true);
    }

    internal void AddClipEllipse(RectangleF bounds)
    {
        CompositeShape shape = PathBuilder.CreateEllipsePath(bounds);
        this.AddShape(shape, true, false);
    }

    internal void AddClipEllipseOutside(RectangleF bounds)
    {
        CompositeShape shape = PathBuilder.CreateEllipsePath(bounds);
        this.AddShape(shape, false, true);
    }

    internal override void FillPie(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        CompositeShape shape = PathBuilder.CreateSectorPath(bounds, startPoint, endPoint);
        this.AddShape(shape, true, true);
    }

    internal void AddClipRoundRect(RectangleF bounds, float startAngle, float sweepAngle)
    {
        CompositeShape shape = PathBuilder.CreateAngleSectorPath(bounds, startAngle, sweepAngle);
        this.AddShape(shape, true, false);
    }

    internal override void DrawPie(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        CompositeShape shape = PathBuilder.CreateChordPath(bounds, startPoint, endPoint);
        this.AddShape(shape, true, true);
    }

    internal override void DrawRectangleWithSize(RectangleF bounds, SizeF cornerSize)
    {
        CompositeShape shape = PathBuilder.CreateRoundedRectanglePath(bounds, cornerSize);
        this.AddShape(shape, true, true);
    }

    internal override void DrawImageData(RectangleF destBounds, RectangleF srcBounds, byte[] imageData)
    {
        ShapeGroup2 group = new ShapeGroup2();
        MemoryStream stream = new MemoryStream(imageData);
        PointF location = new PointF(srcBounds.Left, srcBounds.Top);
        SizeF size = new SizeF(srcBounds.Width, srcBounds.Height);
        PictureShape picture = new PictureShape(location, size, stream);
        group.AddChild(picture);
        group.SetRenderTransform(this.renderer.GetGraphicsState().GetWorldTransform().Clone());
        this.currentGroup.AddChild(group);
    }

    internal override void DrawTransformedImage(
        RectangleF destBounds,
        RectangleF srcBounds,
        TransformMatrix matrix,
        ArgbColor color,
        RasterOperation operation,
        byte[] imageData)
    {
        ShapeGroup2 group = new ShapeGroup2();
        PointF location = new PointF(srcBounds.Left, srcBounds.Top);
        SizeF size = new SizeF(srcBounds.Width, srcBounds.Height);
        MemoryStream stream = new MemoryStream(imageData);
        PictureShape picture = new PictureShape(location, size, stream);
        group.AddChild(picture);
        group.SetRenderTransform(this.renderer.GetGraphicsState().GetWorldTransform().Clone());
        group.RenderTransform.Multiply(matrix, MatrixOrder.Prepend);
        this.currentGroup.AddChild(group);
    }

    private void AddShape(CompositeShape shape, bool stroke, bool fill)
    {
        this.AddShape(shape, stroke, fill, false);
    }

    private void AddShape(CompositeShape shape, bool stroke, bool fill, bool useBackground)
    {
        GraphicsState3 state = this.renderer.GetGraphicsState();
        StrokeStyle pen = stroke ? state.GetPen() : null;
        BrushDescriptor brush = fill ? state.GetBrush() : null;
        // The brush is replaced only when fill was requested and the state has a brush; this never
        // adds a brush.
        if (useBackground)
        {
            if (brush != null)
            {
                brush = new SolidFill(state.GetBackgroundColor());
            }
        }

        this.AddShape(shape, pen, brush);
    }

    private void AddShape(CompositeShape shape, StrokeStyle pen, BrushDescriptor brush)
    {
        // With neither pen nor brush the shape would draw nothing, so it is dropped.
        if (pen == null && brush == null)
        {
            return;
        }

        shape.SetPen(pen);
        shape.SetBrush(brush);
        GraphicsState3 state = this.renderer.GetGraphicsState();
        shape.SetFillMode(VectorRenderer.ToFillMode(state.GetPolyFillMode()));
        // Cloning keeps later changes to the state's world transform from moving shapes already
        // recorded.
        shape.SetRenderTransform(state.GetWorldTransform().Clone());
        this.currentGroup.AddChild(shape);
    }

    internal override void SetBrush(Region2 fillMode)
    {
        if (this.isPathRecording)
        {
            // Outside path mode this does nothing; inside, only the path's fill mode follows the
            // state's polygon fill mode.
            this.currentPath.SetFillMode(VectorRenderer.ToFillMode(this.renderer.GetGraphicsState().GetPolyFillMode()));
        }
    }

    private void DrawTextBackground(TextShape2 textShape)
    {
        CompositeShape shape = CompositeShape.FromRectangle(new RectangleF(textShape.Origin, textShape.Size));
        shape.SetBrush(new SolidFill(this.renderer.GetGraphicsState().GetBackgroundColor()));
        shape.SetRenderTransform(textShape.RenderTransform.Clone());
        // Moves the background rectangle up by the font ascent, applied before the text transform
        // because of Prepend.
        shape.RenderTransform.Translate(0f, -textShape.Font.AscentPoints, MatrixOrder.Prepend);
        this.currentGroup.AddChild(shape);
    }

    internal ShapeGroup2 GetRootCanvas()
    {
        return this.rootGroup;
    }

    private void EnsureFigure()
    {
        if (this.currentFigure == null)
        {
            this.currentFigure = new ClosedShape();
        }
    }

    internal override void RestoreState()
    {
        this.SetAntiAlias(true);
    }

    internal override void EndContainer()
    {
        // Starts path recording with a fresh path; any path not yet committed is dropped.
        this.isPathRecording = true;
        this.currentPath = new CompositeShape();
    }

    internal override void SaveState()
    {
        // Ends path recording: the open figure is finished open and the path keeps a transform,
        // but currentPath stays for a later commit.
        this.SetAntiAlias(false);
        this.CapturePathTransform();
        this.isPathRecording = false;
    }

    internal override void OnPathModified()
    {
        this.CapturePathTransform();
    }

    private void CapturePathTransform()
    {
        // Only the first capture counts, so the path keeps the world transform from its first
        // change or from the end of recording.
        if (this.isPathRecording && this.currentPath.RenderTransform == null)
        {
            this.currentPath.SetRenderTransform(this.renderer.GetGraphicsState().GetWorldTransform().Clone());
        }
    }

    public override void SetAntiAlias(bool closed)
    {
        // SetAntiAlias finishes the open figure here: it sets whether the figure is closed, moves
        // it into currentPath and clears it; with no open figure it does nothing.
        if (this.currentFigure == null)
        {
            return;
        }

        this.currentFigure.SetIsClosed(closed);
        this.currentPath.AddChild(this.currentFigure);
        this.currentFigure = null;
    }

    internal override void ResetTransform()
    {
        BrushDescriptor brush = this.renderer.GetGraphicsState().GetBrush();
        // Commits the path as a fill only when both a path and a state brush exist.
        if (this.currentPath == null || brush == null)
        {
            return;
        }

        this.SetAntiAlias(true);
        this.currentPath.SetBrush(brush);
        this.CommitPath();
    }

    internal override void ResetClip()
    {
        StrokeStyle pen = this.renderer.GetGraphicsState().GetPen();
        if (this.currentPath == null || pen == null)
        {
            return;
        }

        // Stroke commit: the figure is finished open, then the path takes the state pen.
        this.SetAntiAlias(false);
        this.currentPath.SetPen(pen);
        this.CommitPath();
    }

    internal override void BeginLayer()
    {
        BrushDescriptor brush = this.renderer.GetGraphicsState().GetBrush();
        StrokeStyle pen = this.renderer.GetGraphicsState().GetPen();
        // && binds tighter than ||, so this returns when there is no path or when brush and pen
        // are both null; one null still commits.
        if (this.currentPath == null || brush == null && pen == null)
        {
            return;
        }

        this.SetAntiAlias(false);
        this.currentPath.SetBrush(brush);
        this.currentPath.SetPen(pen);
        this.CommitPath();
    }

    private void CommitPath()
    {
        // Clearing currentPath makes a second commit call return early.
        this.currentGroup.AddChild(this.currentPath);
        this.currentPath = null;
    }

    internal override void SetClip(Font2 font)
    {
        if (this.currentPath == null)
        {
            return;
        }

        this.SetAntiAlias(true);
        // The path becomes the current group's clip rather than a drawn shape.
        this.ApplyClip(this.currentPath);
        this.currentPath = null;
    }

    internal override void OnEndRecording()
    {
        // Pushes the current group and nests a new child; OnFlush pops it back, so the calls must
        // pair or Pop on an empty stack throws InvalidOperationException.
        this.groupStack.Push(this.currentGroup);
        ShapeGroup2 nestedGroup = new ShapeGroup2();
        this.currentGroup.AddChild(nestedGroup);
        this.currentGroup = nestedGroup;
    }

    internal override void IntersectClip(RectangleF bounds)
    {
        // The current group is closed with the old clip before the state's clip region is
        // narrowed, so the change affects only shapes in the new group.
        this.OnReset();
        Region clip = this.renderer.GetGraphicsState().GetClipRegion();
        clip.Intersect(bounds);
    }

    internal override void OnViewportChanged(RectangleF bounds)
    {
        this.OnReset();
        Region clip = this.renderer.GetGraphicsState().GetClipRegion();
        // Same order as IntersectClip, but the bounds are removed from the clip region.
        clip.Exclude(bounds);
    }

    internal override void OnReset()
    {
        this.ApplyClipIfNeeded();
        this.StartNewGroup();
    }

    internal override void OnFlush()
    {
        // The clip is applied before popping, so the nested group gets it rather than its parent.
        this.ApplyClipIfNeeded();
        this.currentGroup = (ShapeGroup2)this.groupStack.Pop();
    }

    private void ApplyClip(CompositeShape clipShape)
    {
        if (clipShape.RenderTransform != null)
        {
            // A clip that has a transform is passed it through Draw and then left with none, so
            // the clip carries no separate transform.
            clipShape.Draw(clipShape.RenderTransform);
            clipShape.SetRenderTransform(null);
        }

        this.currentGroup.SetClip(clipShape);
    }

    private void ApplyClipIfNeeded()
    {
        GraphicsState3 state = this.renderer.GetGraphicsState();
        if (state.HasClip())
        {
            // An existing non-empty clip on the group is kept; only a missing or empty one is
            // built from the state's clip region.
            if (this.currentGroup.Clip == null || this.currentGroup.Clip.ChildCount() == 0)
            {
                CompositeShape clipShape = RegionReader2.ToRegionBuilder(state.GetClipRegion());
                this.ApplyClip(clipShape);
            }
        }
    }

    private void StartNewGroup()
    {
        ShapeGroup2 group = new ShapeGroup2();
        // The new group is a sibling of the current one and takes its render transform; with no
        // parent it is attached nowhere, so later shapes do not reach the root.
        CompositeNode parent = (CompositeNode)this.currentGroup.GetParent();
        group.SetRenderTransform(this.currentGroup.RenderTransform);
        if (parent != null)
        {
            parent.AddChild(group);
        }

        this.currentGroup = group;
    }
}
