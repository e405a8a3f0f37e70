/*
 * Turns a metafile's drawing records into a tree of Garmenix nodes. Render picks a VectorRenderer3
 * for the file's format, wraps it in this device and calls Begin, so the renderer's playback calls
 * land in the overrides here; the root canvas is returned afterwards. Each override builds a path,
 * glyph or image node and adds it to the current canvas, taking pen, brush, fill rule and
 * transform from the renderer's state at that moment. Between EndDraw and a fill, stroke or clip
 * call, segments instead gather into an open figure and a pending path. Save and Restore nest and
 * unnest canvases through a stack, and clip changes start a fresh sibling canvas.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using Aspose.Rendering;

/// <summary>Device wrapper metafile device.</summary>
internal sealed class PageCanvasRenderer : GraphicsRendererBase
{
    #region Fields

    private readonly VectorRenderer3 editorContext;
    /// <summary>
    /// Path being built after EndDraw; it is cleared when it is committed to the canvas or turned
    /// into a clip.
    /// </summary>
    private GarmenixPath currentPath;
    private bool isPathBuilding;
    /// <summary>
    /// Figure that successive segments join until SetAntialias hands it to currentPath.
    /// </summary>
    private GarmenixPathFigure figure;
    private readonly GarmenixCanvas editorCanvas;
    /// <summary>
    /// Canvas receiving new nodes; Save, Restore and clip changes swap it, while editorCanvas stays
    /// the root.
    /// </summary>
    private GarmenixCanvas canvas;
    /// <summary>
    /// Last location passed to a text call, compared against the next one when the current-position
    /// flag is set.
    /// </summary>
    private PointF charPos = PointF.Empty;
    /// <summary>
    /// Canvases that were current at each Save, popped back by Restore.
    /// </summary>
    private readonly System.Collections.Stack stack = new System.Collections.Stack();

    #endregion
    #region .ctor

    private PageCanvasRenderer(
       DrawingFileReader reader,
       VectorRenderer3 editorContext,
       SizeF imageSize)
    {
        this.editorContext = editorContext;
        editorCanvas = new GarmenixCanvas();
        GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
        // Drawing goes into a child of the root, so the scaling transform set below belongs to the
        // child, and the root canvas keeps none.
        editorCanvas.AddChild(garmenixCanvas);
        canvas = garmenixCanvas;
        RectangleF r = reader.GetBounds();
        // Scales record bounds to the output size, for example bounds 200 wide drawn at 100 gives
        // scaleX 0.5; a zero-width bound keeps a scale of 1 on that axis.
        float scaleX = r.Width != 0 ? imageSize.Width / r.Width : 1f;
        float scaleY = r.Height != 0 ? imageSize.Height / r.Height : 1f;
        canvas.Transform = new Transform2D(scaleX, 0, 0, scaleY, 0, 0);
        // Prepending the translation moves the bounds origin to zero before scaling: with bounds
        // starting at x 50 and a scale of 0.5, x 50 maps to 0 and x 250 to 100.
        canvas.Transform.Translate(-r.X, -r.Y, MatrixOrder.Prepend);
    }

    #endregion
    #region Public methods

    public static GarmenixCanvas Render(byte[] bytes, SizeF imageSize, FlagHolder flags)
    {
        return Render(new DrawingFileReader(bytes), imageSize, flags);
    }

    public static GarmenixCanvas Render(Stream stream, SizeF imageSize, FlagHolder flags)
    {
        // The stream is rewound first, so it has to be seekable.
        stream.Position = 0;
        return Render(new DrawingFileReader(stream), imageSize, flags);
    }

    public static GarmenixCanvas Render(DrawingFileReader reader, SizeF imageSize, FlagHolder flags)
    {
        VectorRenderer3 renderer = VectorRenderer3.CreateRenderer(reader.GetFormatKind());
        PageCanvasRenderer deviceWrapper = new PageCanvasRenderer(reader, renderer, imageSize);
        // Begin plays the records into deviceWrapper, and the root canvas is taken only after it
        // returns.
        renderer.Begin(reader, deviceWrapper, flags);

        return deviceWrapper.GetCanvas();
    }

    #endregion

    #region Overrides

    internal override void Flush()
    {
        // Copies the context size into both the renderer's current size and its state.
        SizeF size = editorContext.GetContext().GetSize();
        editorContext.SetCurrentSize(size);
        editorContext.GetState().SetSize(size);
    }

    internal override void DrawText(PointF location, string str)
    {
        InternalDrawString(location, str);
    }

    internal override void DrawString(PointF location, string str)
    {
        InternalDrawString(location, str);
    }

    private void InternalDrawString(PointF location, string str)
    {
        // With the update-current-position flag set, a text call that repeats the previous
        // location is drawn at the renderer's current point instead. For example, with a current
        // point of (10,5) and a string 30 wide, the text lands at (10,5) and the point moves to
        // (40,5), so a repeat of the same location follows on at (40,5).
        bool updateCp = (editorContext.GetState().GetFlipFlags() & PolyFillMode.UpdateCurrentPosition) != 0;
        PointF refPos = location;
        if (updateCp && location == charPos)
        {
            location = editorContext.GetPoint();
        }

        // The requested location is stored, not the substituted one, so later repeats of it keep
        // matching; charPos starts at (0,0), so a first call at (0,0) also uses the current point.
        charPos = refPos;
        RenderState2 font = editorContext.GetState();

        SizeF size = font.MeasureString(str);
        GarmenixGlyphs glyphs = new GarmenixGlyphs(font.GetFont(), font.GetSecondaryColor(), ArgbColor.Color00000000, location, str, size, (float)font.GetCharSpacing());
        PointF[] pos = new PointF[] { location };
        // pos is passed as an array, and its first element is read back afterwards as the
        // transformed position.
        glyphs.IdealAdvance = font.ComputeMirroredTransform(pos, size, glyphs.TransformedBounds);
        glyphs.TransformedPos = pos[0];
        // The glyph box rectangle is added before the glyphs node, so it comes earlier in the
        // canvas's child order.
        DrawGlyph(glyphs);

        canvas.AddChild(glyphs);
        if (updateCp)
        {
            editorContext.SetPoint(new PointF(location.X + size.Width, location.Y));
        }
    }

    internal override void DrawImageAt(PointF point, ArgbColor color)
    {
        // A zero-length line stroked in the given colour marks a single point.
        GarmenixPath path = GarmenixPath.CreateLine(point, point);
        path.Stroke = new PenStyle2(color);
        DrawPathInternal(path, path.Stroke, (BrushBase)null);
    }

    internal override void DrawPoint(PointF point)
    {
        // In path mode the segment from the current point joins the open figure; otherwise it is
        // stroked at once as a separate node.
        if (isPathBuilding)
        {
            SetupPathBuilding();
            PointF[] p = new PointF[] { editorContext.GetPoint(), point };
            figure.AddPolyLine(p);
        }
        else
        {
            GarmenixPath path = GarmenixPath.CreateLine(editorContext.GetPoint(), point);
            DrawPathInternal(path, true, false);
        }
    }

    internal override void FillRectangle(RectangleF rectangle)
    {
        // The two flags are stroke, then fill, so this rectangle gets both.
        GarmenixPath path = GarmenixPath.CreateRectangle(rectangle);
        DrawPathInternal(path, true, true);
    }

    internal void FillRectangle2(RectangleF rectangle)
    {
        GarmenixPath path = GarmenixPath.CreateRectangle(rectangle);
        // Stroke only, no fill.
        DrawPathInternal(path, true, false);
    }

    internal override void DrawRectangle(RectangleF rectangle)
    {
        GarmenixPath path = GarmenixPath.CreateRectangle(rectangle);
        // Fill only, no stroke.
        DrawPathInternal(path, false, true);
    }

    internal override void FillEllipse(RectangleF r)
    {
        GarmenixPath path = GarmenixPath.CreateRectangle(r);
        // Uses a rectangle path that is not stroked and is filled with a solid brush of the
        // state's effective colour in place of the state brush.
        DrawPathInternal(path, false, true, true);
    }

    /// <summary>
    /// Each region rectangle becomes its own figure in one path, drawn with the pen and brush given
    /// rather than those of the state.
    /// </summary>
    internal override void DrawImage(RegionRecord region, PenStyle2 pen, BrushBase brush)
    {
        GarmenixPath path = new GarmenixPath();
        for (int i = 0; i < region.GetRectangles().Count; i++)
        {
            path.AddChild(GarmenixPathFigure.CreateFromRectangle(region.GetRectangles()[i]));
        }
        DrawPathInternal(path, pen, brush);
    }

    internal override void DrawCurve(PointF[] points)
    {
        if (points.Length != 0)
        {
            // Adds an open figure in path mode, or a stroke-only open path otherwise; an empty
            // array adds nothing.
            if (isPathBuilding)
            {
                SetupPathBuilding();
                figure.AddPolyLine(points);
            }
            else
            {
                GarmenixPath path = PathBuilder2.PathFromPoints(points, false);
                DrawPathInternal(path, true, false);
            }
        }
    }

    internal override void DrawPolygon(PointF[] points)
    {
        if (points.Length != 0)
        {
            if (isPathBuilding)
            {
                SetupPathBuilding();
                // In path mode the points are added as Bezier segments; outside it they are
                // stroked as a polyline.
                figure.AddBeziers(points);
            }
            else
            {
                GarmenixPath path = PathBuilder2.PathFromPolyline(points);
                DrawPathInternal(path, true, false);
            }
        }
    }

    internal override void DrawPolyBezier(PointF[][] points)
    {
        if (points != null)
        {
            if (isPathBuilding)
            {
                // Each point set becomes a separate figure left open, because SetAntialias(false)
                // appends the figure after every set.
                foreach (PointF[] p in points)
                {
                    SetupPathBuilding();
                    figure.AddPolyLine(p);
                    SetAntialias(false);
                }
            }
            else
            {
                GarmenixPath path = PathBuilder2.PathFromPointSets(points, false);
                DrawPathInternal(path, true, false);
            }
        }
    }

    internal override void DrawPolyline(PointF[] points)
    {
        if (points.Length != 0)
        {
            if (isPathBuilding)
            {
                SetupPathBuilding();
                figure.AddPolyLine(points);
                // In path mode the figure is closed; otherwise a closed path is both stroked and
                // filled.
                SetAntialias(true);
            }
            else
            {
                GarmenixPath path = PathBuilder2.PathFromPoints(points, true);
                DrawPathInternal(path, true, true);
            }
        }
    }

    internal void StrokePolyline(PointF[] points)
    {
        if (points.Length != 0)
        {
            GarmenixPath path = PathBuilder2.PathFromPoints(points, true);
            DrawPathInternal(path, false, true);
        }
    }

    internal void FillPolyline(PointF[] points)
    {
        if (points.Length != 0)
        {
            GarmenixPath path = PathBuilder2.PathFromPoints(points, true);
            DrawPathInternal(path, true, false);
        }
    }

    internal override void DrawPolyPolygon(PointF[][] points)
    {
        if (points.Length != 0)
        {
            if (isPathBuilding)
            {
                // Works like DrawPolyBezier, but each point set is closed before the next one
                // starts a new figure.
                foreach (PointF[] p in points)
                {
                    SetupPathBuilding();
                    figure.AddPolyLine(p);
                    SetAntialias(true);
                }
            }
            else
            {
                GarmenixPath path = PathBuilder2.PathFromPointSets(points, true);
                DrawPathInternal(path, true, true);
            }
        }
    }

    internal override void DrawArc(RectangleF rect, PointF s, PointF e)
    {
        // The arc is stroked only, while the ellipse, chord, pie and rounded rectangle below are
        // both stroked and filled.
        GarmenixPath path = PathBuilder2.PathFromArcPoints(rect, s, e);
        DrawPathInternal(path, true, false);
    }

    internal override void DrawEllipse(RectangleF rect)
    {
        GarmenixPath path = PathBuilder2.PathFromEllipseBounds(rect);
        DrawPathInternal(path, true, true);
    }

    internal void FillEllipse2(RectangleF rect)
    {
        GarmenixPath path = PathBuilder2.PathFromEllipseBounds(rect);
        // Stroke only, whereas StrokeEllipse below fills only.
        DrawPathInternal(path, true, false);
    }

    internal void StrokeEllipse(RectangleF rect)
    {
        GarmenixPath path = PathBuilder2.PathFromEllipseBounds(rect);
        DrawPathInternal(path, false, true);
    }

    internal override void DrawChord(RectangleF rect, PointF s, PointF e)
    {
        GarmenixPath path = PathBuilder2.PathFromArcWithChord(rect, s, e);
        DrawPathInternal(path, true, true);
    }

    internal void FillPie(RectangleF rect, float startAngle, float sweepAngle)
    {
        GarmenixPath path = PathBuilder2.PathFromArcAnglesWithChord(rect, startAngle, sweepAngle);
        // Stroke only, built from start and sweep angles rather than end points.
        DrawPathInternal(path, true, false);
    }

    internal override void DrawPie(RectangleF rect, PointF s, PointF e)
    {
        GarmenixPath path = PathBuilder2.PathFromArcPointsOpen(rect, s, e);
        DrawPathInternal(path, true, true);
    }

    internal override void DrawRoundedRectangle(RectangleF rect, SizeF corner)
    {
        GarmenixPath path = PathBuilder2.PathFromRoundedRectangle(rect, corner);
        DrawPathInternal(path, true, true);
    }

    internal override void DrawImageRect(RectangleF rect, RectangleF imageRect, byte[] buf)
    {
        GarmenixCanvas img = new GarmenixCanvas();
        var intStream = new MemoryStream(buf);
        var point = new PointF(imageRect.Left, imageRect.Top);
        var size = new SizeF(imageRect.Width, imageRect.Height);
        var bitmap = new RasterImageNode(point, size, intStream);
        img.AddChild(bitmap);
        // The state transform is cloned, so later transform changes in the state leave this image
        // where it is.
        img.Transform = editorContext.GetState().GetTransform().Clone();

        canvas.AddChild(img);
    }

    internal override void DrawFramedImage(RectangleF rect, RectangleF imageRect, Transform2D mx, ArgbColor color, RasterOperation operation, byte[] buf)
    {
        GarmenixCanvas imageCanvas = new GarmenixCanvas();
        var point = new PointF(imageRect.Left, imageRect.Top);
        var size = new SizeF(imageRect.Width, imageRect.Height);
        var intStream = new MemoryStream(buf);
        var img = new RasterImageNode(point, size, intStream);
        imageCanvas.AddChild(img);

        imageCanvas.Transform = editorContext.GetState().GetTransform().Clone();
        // The record's own matrix is prepended, so it applies to the image before the state
        // transform.
        imageCanvas.Transform.Multiply(mx, MatrixOrder.Prepend);
        canvas.AddChild(imageCanvas);
    }

    private void DrawPathInternal(GarmenixPath path, bool stroke, bool fill)
    {
        DrawPathInternal(path, stroke, fill, false);
    }

    private void DrawPathInternal(GarmenixPath path, bool stroke, bool fill, bool solidFill)
    {
        RenderState2 state = editorContext.GetState();
        // The pen comes from the state's GetBrush and the brush from GetDrawCache, both read at
        // call time; solidFill swaps in the effective colour only when a fill brush exists.
        PenStyle2 pen = stroke ? state.GetBrush() : null;
        BrushBase brush = fill ? state.GetDrawCache() : null;
        if (solidFill && brush != null)
        {
            brush = new SolidBrushHolder(state.GetEffectiveColor());
        }
        DrawPathInternal(path, pen, brush);
    }

    private void DrawPathInternal(GarmenixPath path, PenStyle2 pen, BrushBase brush)
    {
        // With neither pen nor brush the path would draw nothing, so no node is added.
        if (pen == null && brush == null)
        {
            return;
        }

        path.Stroke = pen;
        path.Fill = brush;
        RenderState2 state = editorContext.GetState();
        path.FillMode = VectorRenderer3.ToFillMode(state.GetFillRule());
        // Transform and fill mode are captured now, so later state changes do not affect this
        // node.
        path.Transform = state.GetTransform().Clone();

        canvas.AddChild(path);
    }

    internal override void SetTransform(FillRuleMode mode)
    {
        if (isPathBuilding)
        {
            // Only a pending path takes the new rule, which is read from the state.
            currentPath.FillMode = VectorRenderer3.ToFillMode(editorContext.GetState().GetFillRule());
        }
    }

    private void DrawGlyph(GarmenixGlyphs glyphs)
    {
        GarmenixPath path = GarmenixPath.CreateRectangle(new RectangleF(glyphs.Origin, glyphs.Size));
        path.Fill = new SolidBrushHolder(editorContext.GetState().GetEffectiveColor());
        path.Transform = glyphs.Transform.Clone();
        path.Transform.Translate(0f, -glyphs.TransformedBounds.Ascent, MatrixOrder.Prepend);
        canvas.AddChild(path);
    }

    internal GarmenixCanvas GetCanvas()
    {
        return editorCanvas;
    }

    /// <summary>
    /// The figure is created lazily and reused, so consecutive segments join one figure until
    /// SetAntialias hands it to currentPath.
    /// </summary>
    private void SetupPathBuilding()
    {
        if (figure == null)
        {
            figure = new GarmenixPathFigure();
        }
    }

    internal override void SaveState()
    {
        // Closes any open figure.
        SetAntialias(true);
    }

    internal override void EndDraw()
    {
        // Starts path mode with a new empty path; an earlier path not yet committed is dropped.
        isPathBuilding = true;
        currentPath = new GarmenixPath();
    }

    internal override void ResetState()
    {
        // Leaves the figure open, fixes the path transform and ends path mode, but keeps
        // currentPath for a later fill, stroke or clip call.
        SetAntialias(false);
        ApplyPathTransform();
        isPathBuilding = false;
    }

    internal override void BeginDraw()
    {
        ApplyPathTransform();
    }

    private void ApplyPathTransform()
    {
        // Only the first call while building sets the transform, so the state transform at that
        // moment applies to the whole path.
        if (isPathBuilding && currentPath.Transform == null)
        {
            currentPath.Transform = editorContext.GetState().GetTransform().Clone();
        }
    }

    public override void SetAntialias(bool closed)
    {
        // Without an open figure there is nothing to append; otherwise the figure is closed or
        // left open, added to currentPath and cleared so the next segment starts a new one.
        if (figure == null)
        {
            return;
        }

        figure.SetClosed(closed);
        currentPath.AddChild(figure);
        figure = null;
    }

    internal override void RestoreState()
    {
        BrushBase brush = editorContext.GetState().GetDrawCache();
        // Fills the pending path with the state brush after closing its last figure; with no path
        // or no brush the call does nothing.
        if (currentPath == null || brush == null)
        {
            return;
        }

        SetAntialias(true);
        currentPath.Fill = brush;
        CommitPath();
    }

    internal override void BeginGroup()
    {
        PenStyle2 pen = editorContext.GetState().GetBrush();
        if (currentPath == null || pen == null)
        {
            return;
        }

        // Strokes the pending path, leaving its last figure open.
        SetAntialias(false);
        currentPath.Stroke = pen;
        CommitPath();
    }

    internal override void EndGroup()
    {
        BrushBase brush = editorContext.GetState().GetDrawCache();
        PenStyle2 pen = editorContext.GetState().GetBrush();
        if (currentPath == null || (brush == null && pen == null))
        {
            return;
        }

        // Fills and strokes the pending path; either brush or pen may be null, but not both.
        SetAntialias(false);
        currentPath.Fill = brush;
        currentPath.Stroke = pen;
        CommitPath();
    }

    private void CommitPath()
    {
        canvas.AddChild(currentPath);
        // Clearing the path makes a second fill, stroke or clip call a no-op until EndDraw starts
        // another.
        currentPath = null;
    }

    internal override void SetBrush(RegionMode mode)
    {
        if (currentPath == null)
        {
            return;
        }

        SetAntialias(true);
        // The pending path, with its last figure closed, replaces the current canvas clip.
        DrawClip(currentPath);
        currentPath = null;
    }

    internal override void Save()
    {
        // The old canvas is pushed and a new child becomes current, so drawing after Save nests
        // inside it until Restore pops back.
        stack.Push(canvas);
        GarmenixCanvas newCanvas = new GarmenixCanvas();
        canvas.AddChild(newCanvas);
        canvas = newCanvas;
    }

    internal override void ClipToRectangle(RectangleF rect)
    {
        // Reset first settles the state clip on the old canvas and moves drawing to a fresh
        // sibling; only then is the state clip region narrowed to rect.
        Reset();
        editorContext.GetState().GetClipRegion().Intersect(rect);
    }

    internal override void IntersectClip(RectangleF rect)
    {
        Reset();
        // Same as ClipToRectangle, except that rect is removed from the state clip region.
        editorContext.GetState().GetClipRegion().Exclude(rect);
    }

    internal override void Reset()
    {
        DrawCurrentPath();
        MergeCanvases();
    }

    internal override void Restore()
    {
        DrawCurrentPath();
        // Each Restore needs an earlier Save, because popping an empty Stack throws
        // InvalidOperationException.
        canvas = (GarmenixCanvas)stack.Pop();
    }

    private void DrawClip(GarmenixPath path)
    {
        if (path.Transform != null)
        {
            // The transform is baked into the points and cleared, so the clip carries no transform
            // of its own.
            path.TransformPath(path.Transform);
            path.Transform = null;
        }

        canvas.Clip = path;
    }

    private void DrawCurrentPath()
    {
        RenderState2 state = editorContext.GetState();
        if (state.HasClipRegion())
        {
            // A state clip region is turned into a path only when the canvas has no clip yet or an
            // empty one; a non-empty clip is kept.
            if (canvas.Clip == null || canvas.Clip.ChildCount == 0)
            {
                GarmenixPath clipPathRegion = RegionSerializer.ConvertRegionToPath(state.GetClipRegion());
                DrawClip(clipPathRegion);
            }
        }
    }

    private void MergeCanvases()
    {
        // Drawing continues on a new canvas with the same transform, added next to the old one
        // under its parent, so nodes already drawn keep their clip and later ones start without
        // it.
        GarmenixCanvas tmpCanvas = new GarmenixCanvas();
        GarmenixCompositeNode parentCanvas = (GarmenixCompositeNode)canvas.GetParent();
        tmpCanvas.Transform = canvas.Transform;
        if (parentCanvas != null)
        {
            parentCanvas.AddChild(tmpCanvas);
        }
        canvas = tmpCanvas;
    }

    #endregion
}
