/*
 * Converts a page's node tree into an array of ShapeDataPair groups. RenderToArray uses ClipNodes
 * to prune nodes lying wholly outside the page box, moves the remaining children under a
 * Y-flipping canvas, then walks the tree as a RenderVisitor. During the walk, transformStack
 * composes the active matrix, styleStack holds the innermost path's style and context, and
 * closedStack holds the innermost figure's closed flag. Drawing calls feed outlineBuilder, and
 * each Begin or End of a canvas or path asks it for a group under the current state. With
 * TextAsLines, glyph runs are rebuilt as paths, with underline and strikeout lines, and walked
 * like other paths.
 */
using SelneNo.ImageOptions;
using System.Collections.Generic;
using System.Drawing;
using SD = System.Drawing;
using System;
using Aspose.Rendering;

[Label]
internal sealed class DxfRenderer : RenderVisitor
{
    /// <summary>
    /// Transforms pushed by open canvases and paths, outermost first. Each push and pop rebuilds
    /// currentTransform from this list instead of adjusting it step by step.
    /// </summary>
    private System.Collections.Generic.List<Transform2D> transformStack;

    /// <summary>
    /// Closed flag of each open figure. PreparePage seeds it with false so that Peek has a value
    /// outside any figure.
    /// </summary>
    private System.Collections.Generic.Stack<bool> closedStack;

    /// <summary>
    /// One style and context pair per open path, above the default entry pushed by PreparePage.
    /// </summary>
    private System.Collections.Generic.Stack<ContextPair2> styleStack;

    private GlyphOutlineBuilder outlineBuilder = new GlyphOutlineBuilder();

    /// <summary>
    /// Groups collected during the walk; RenderToArray copies them into the array it returns.
    /// </summary>
    private System.Collections.Generic.List<ShapeDataPair> shapes = new System.Collections.Generic.List<ShapeDataPair>();

    /// <summary>
    /// Product of the transforms in transformStack. It starts as new Transform2D(), the same value
    /// each rebuild starts from.
    /// </summary>
    private Transform2D currentTransform = new Transform2D();

    private DxfOptions options;

    /// <summary>
    /// True only while DrawGlyphs walks the path rebuilt from a glyph run, so that
    /// GetBezierPointCount can pick the text-specific count.
    /// </summary>
    private bool renderingTextAsLines;

    public DxfRenderer(DxfOptions options)
    {
        this.options = options;
    }

    /// <summary>
    /// PreparePage must run first: it creates the stacks that the callbacks Peek at and installs
    /// the Y flip. A StringFlagException during the walk ends it early, and the groups gathered up
    /// to that point are still returned. The shapes list is not reset here or in PreparePage, so a
    /// second call on the same renderer also returns the groups from the first.
    /// </summary>
    public ShapeDataPair[] RenderToArray(GarmenixPage page)
    {
        this.PreparePage(page);
        try
        {
            page.Visit(this);
        }
        catch (StringFlagException)
        {
        }
        return this.shapes.ToArray();
    }

    public override void BeginPage(GarmenixPage page)
    {
    }

    /// <summary>
    /// Once every canvas and path has ended, the stacks are back to their seeds. This last group is
    /// therefore built with the transform rebuilt from an empty list, the default style and closed
    /// flag false.
    /// </summary>
    public override void EndPage(GarmenixPage page)
    {
        shapes.Add(outlineBuilder.BuildShapeGroup(currentTransform, styleStack.Peek(), closedStack.Peek()));
    }

    /// <summary>
    /// The group is built before the canvas's transform is pushed, so nodes drawn before this
    /// canvas are grouped with the transform they were drawn under.
    /// </summary>
    public override void BeginCanvas(GarmenixCanvas canvas)
    {
        shapes.Add(outlineBuilder.BuildShapeGroup(currentTransform, styleStack.Peek(), closedStack.Peek()));
        if (canvas.GetStyle() != null)
        {
            PushTransform(canvas.GetStyle());
        }
    }

    /// <summary>
    /// Builds the canvas's last group while its transform is still active, then pops it. The pop
    /// uses the same GetStyle check as the push, so the canvas's transform must stay the same
    /// between Begin and End for the stack to stay balanced.
    /// </summary>
    public override void EndCanvas(GarmenixCanvas canvas)
    {
        shapes.Add(outlineBuilder.BuildShapeGroup(currentTransform, styleStack.Peek(), closedStack.Peek()));
        if (canvas.GetStyle() != null)
        {
            PopTransform();
        }
    }

    /// <summary>
    /// Uses the same build-then-push order as BeginCanvas and adds a style entry for the path.
    /// EndPath undoes both after building the path's final group.
    /// </summary>
    public override void BeginPath(GarmenixPath path)
    {
        shapes.Add(outlineBuilder.BuildShapeGroup(currentTransform, styleStack.Peek(), closedStack.Peek()));
        if (path.GetStyle() != null)
        {
            PushTransform(path.GetStyle());
        }
        PushStyle(path);
    }

    public override void EndPath(GarmenixPath path)
    {
        shapes.Add(outlineBuilder.BuildShapeGroup(currentTransform, styleStack.Peek(), closedStack.Peek()));
        if (path.GetStyle() != null)
        {
            PopTransform();
        }
        PopStyle();
    }

    /// <summary>
    /// Pending nodes are flushed with the enclosing figure's closed flag before this figure's flag
    /// is pushed. EndFigure flushes with this figure's flag and then pops it.
    /// </summary>
    public override void BeginFigure(GarmenixPathFigure figure)
    {
        this.outlineBuilder.FlushPending(this.closedStack.Peek());
        this.closedStack.Push(figure.IsClosed());
    }

    public override void EndFigure(GarmenixPathFigure figure)
    {
        this.outlineBuilder.FlushPending(this.closedStack.Peek());
        this.closedStack.Pop();
    }

    /// <summary>
    /// Segments, Bezier nodes and untouched glyph runs reach the builder with the transform current
    /// at the call, so their points follow every enclosing canvas and path transform.
    /// </summary>
    public override void DrawSegment(GarmenixPolyLineSegment segment)
    {
        outlineBuilder.AddNode(segment, currentTransform, GetBezierPointCount());
    }

    public override void DrawItem(BezierNode item)
    {
        this.outlineBuilder.AddNode(item, this.currentTransform, this.GetBezierPointCount());
    }

    /// <summary>
    /// With TextAsLines, the glyph run is rebuilt as a path tree and walked by this same renderer,
    /// so it passes through BeginPath, the figures and the segments like any drawn path. The flag
    /// is set around that walk so that GetBezierPointCount can tell text from other geometry.
    /// </summary>
    public override void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        if (this.options.TextAsLines)
        {
            this.renderingTextAsLines = true;
            this.ConvertGlyphsToPath(glyphs).Visit(this);
            this.renderingTextAsLines = false;
            return;
        }
        this.outlineBuilder.AddNode(glyphs, this.currentTransform, this.GetBezierPointCount());
    }

    /// <summary>
    /// Clipping runs before the flip canvas is added, so it works in the page's own coordinates. It
    /// tests against the box (0,0) to (dptg, dpth), starting with no transform, zero tolerance and
    /// removal turned on.
    /// </summary>
    private void PreparePage(GarmenixPage page)
    {
        ClipNodes(page, new System.Drawing.PointF(0f, 0f), new System.Drawing.PointF((float)page.dptg(), (float)page.dpth()), null, 0f, true);
        // The stacks are created per page here rather than in the constructor, so each walk starts
        // with fresh transform, closed and style state.
        this.transformStack = new System.Collections.Generic.List<Transform2D>();
        this.closedStack = new System.Collections.Generic.Stack<bool>();
        this.styleStack = new System.Collections.Generic.Stack<ContextPair2>();
        this.closedStack.Push(false);
        // Default entry: weight 0, ArgbColor.ColorFF000000, no dashes and no context. A path that
        // sets neither brush nor pen inherits this entry.
        this.styleStack.Push(new ContextPair2(new StyleParameters(0f, ArgbColor.ColorFF000000, null), null));
        GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
        // The elements are in the order ScaleX, ShearY, ShearX, ScaleY, OffsetX, OffsetY, as used
        // in ConvertGlyphsToPath. So (x, y) maps to (x, h - y) with h = dpth(); for h = 600, y = 0
        // becomes 600 and y = 600 becomes 0.
        garmenixCanvas.SetTransform(new Transform2D(1f, 0f, 0f, -1f, 0f, (float)page.dpth()));
        for (int i = 0; i < page.ChildCount(); i++)
        {
            garmenixCanvas.AddChild(page[i]);
        }
        // The children keep their order under the new canvas, and that canvas becomes the page's
        // only child.
        page.ClearChildren();
        page.AddChild(garmenixCanvas);
    }

    /// <summary>
    /// Returns 4 only for text rebuilt as lines when ConvertTextBeziers is off; all other geometry
    /// uses options.BezierPointCount.
    /// </summary>
    private byte GetBezierPointCount()
    {
        if (this.renderingTextAsLines && !this.options.ConvertTextBeziers)
        {
            return 4;
        }
        return this.options.BezierPointCount;
    }

    /// <summary>
    /// Builds the new entry from the one on top, so whatever a path leaves unset comes from its
    /// enclosing path. Example: an outer path with a width-2 ayje pen and an inner path with only a
    /// solid ayjg brush gives the inner entry weight 2 and the outer dashes, with the ayjg brush as
    /// both color and context. A solid-brushed ayje pen on the inner path would replace weight,
    /// color and dashes.
    /// </summary>
    private void PushStyle(GarmenixPath path)
    {
        ContextPair2 item = this.styleStack.Peek();
        StyleParameters style = item.GetFirst();
        ContextWrapper2 context = item.GetSecond();
        // A solid ayjg brush sets the context and the color, keeping the inherited weight and
        // dashes unless the pen check below replaces them.
        if (path != null && path.ayjg() != null && path.ayjg() is SolidBrushHolder && ((SolidBrushHolder)path.ayjg()).GetBrush() != null)
        {
            context = new ContextWrapper2(((SolidBrushHolder)path.ayjg()).GetBrush());
            style = new StyleParameters(style.GetWeight(), ((SolidBrushHolder)path.ayjg()).GetBrush(), style.GetDashes());
        }
        // The pen is used only when its brush is a SolidBrushHolder; other brush types are skipped.
        if (path != null && path.ayje() != null && path.ayje().GetBrush() is SolidBrushHolder && ((SolidBrushHolder)path.ayje().GetBrush()).GetBrush() != null)
        {
            style = new StyleParameters(path.ayje().GetWidth(), ((SolidBrushHolder)path.ayje().GetBrush()).GetBrush(), path.ayje().GetDashPattern());
        }
        if (path != null && path.ayjg() != null && path.ayjg() is SolidBrushHolder && ((SolidBrushHolder)path.ayjg()).GetBrush() != null)
        {
            context = new ContextWrapper2(((SolidBrushHolder)path.ayjg()).GetBrush());
        }
        this.styleStack.Push(new ContextPair2(style, context));
    }

    private void PopStyle()
    {
        this.styleStack.Pop();
    }

    /// <summary>
    /// Rebuilds from the newest entry back to the oldest, appending each, so the innermost
    /// transform acts on a point first and the outermost last. Example: flip canvas F pushed first,
    /// then path transform P, gives P followed by F, so a path point is moved by P and then
    /// flipped.
    /// </summary>
    private void PushTransform(Transform2D transform)
    {
        this.transformStack.Add(transform);
        this.currentTransform = new Transform2D();
        for (int i = this.transformStack.Count - 1; i >= 0; i--)
        {
            this.currentTransform.Multiply(this.transformStack[i], SD.Drawing2D.MatrixOrder.Append);
        }
    }

    /// <summary>
    /// Needs a matching push, because RemoveAt on an empty list throws ArgumentOutOfRangeException.
    /// The matrix is rebuilt from a new Transform2D, so popping the last entry leaves that fresh
    /// value.
    /// </summary>
    private void PopTransform()
    {
        this.transformStack.RemoveAt(this.transformStack.Count - 1);
        Transform2D transform = new Transform2D();
        for (int i = this.transformStack.Count - 1; i >= 0; i--)
        {
            transform.Multiply(this.transformStack[i], SD.Drawing2D.MatrixOrder.Append);
        }
        this.currentTransform = transform;
    }

    /// <summary>
    /// Returns one path holding one child path per outline entry (a glyph or a decoration line),
    /// each made of closed figures. Their points are already moved by the entry's transform and the
    /// run's transform, and no transform is set on any returned path, so the walk that follows
    /// pushes none for them.
    /// </summary>
    private GarmenixPath ConvertGlyphsToPath(GarmenixGlyphs glyphs)
    {
        GarmenixPath outline = this.BuildGlyphOutline(glyphs);
        GarmenixPath result = new GarmenixPath();
        Transform2D glyphTransform = new Transform2D(1f, 0f, 0f, 1f, 0f, 0f);
        if (glyphs.GetStyle() != null)
        {
            // Uses the run's matrix when it has one; otherwise the identity built above stays.
            glyphTransform = new Transform2D(glyphs.GetStyle().ScaleX, glyphs.GetStyle().ShearY, glyphs.GetStyle().ShearX, glyphs.GetStyle().ScaleY, glyphs.GetStyle().OffsetX, glyphs.GetStyle().OffsetY);
        }
        float originX = glyphs.dprf().X, originY = glyphs.dprf().Y;
        // Prepend puts the run origin from dprf ahead of the run's matrix, so outline coordinates
        // are offset by the origin first and then mapped by the matrix.
        glyphTransform.Translate(originX, originY, SD.Drawing2D.MatrixOrder.Prepend);
        // The stroke is built from dpra's brush and width. The fill is copied only from a
        // SolidBrushHolder returned by dpqx, so any other brush type leaves fill null.
        PenStyle2 stroke = null;
        if (glyphs.dpra() != null)
        {
            stroke = new PenStyle2(glyphs.dpra().GetBrush(), glyphs.dpra().GetWidth());
        }
        BrushBase fill = null;
        if (glyphs.dpqx() is SolidBrushHolder)
        {
            fill = new SolidBrushHolder(((SolidBrushHolder)glyphs.dpqx()).GetBrush());
        }

        // The same stroke and fill objects go on the outer path and on every child path, so
        // PushStyle finds them at both levels.
        result.ayjf(stroke);
        result.ayjh(fill);

        for (int i = 0; i < outline.ChildCount(); i++)
        {
            GarmenixPath glyphPath = (GarmenixPath)outline[i];
            // Each outline entry must carry a transform, because Clone is called on it without a
            // null check. It is shifted by -akei()/ScaleY in Y, then followed by the run
            // transform.
            Transform2D transform = glyphPath.GetStyle().Clone();
            transform.Translate(0f, -glyphs.dpqv().akei() / transform.ScaleY);
            transform.Multiply(glyphTransform, SD.Drawing2D.MatrixOrder.Append);
            GarmenixPath convertedPath = new GarmenixPath();
            convertedPath.ayjf(stroke);
            convertedPath.ayjh(fill);
            for (int j = 0; j < glyphPath.ChildCount(); j++)
            {
                GarmenixPathFigure figure = (GarmenixPathFigure)glyphPath[j];
                GarmenixPathFigure convertedFigure = new GarmenixPathFigure();
                // Every rebuilt figure is marked closed, whatever the source figure's flag was.
                convertedFigure.SetClosed(true);
                // Collects a run of transformed polyline points. Each Bezier splits the run, so
                // the output alternates polyline segments and Bezier nodes in source order.
                List<Point3D> points = new List<Point3D>();
                for (int k = 0; k < figure.ChildCount(); k++)
                {
                    if (figure[k] is GarmenixPolyLineSegment)
                    {
                        foreach (System.Drawing.PointF point in ((GarmenixPolyLineSegment)figure[k]).dput())
                        {
                            points.Add(this.ToPoint3D(transform.TransformPoint(this.ToPointF((Point3D)point))));
                        }
                    }
                    if (figure[k] is BezierNode)
                    {
                        BezierNode bezier = (BezierNode)figure[k];
                        // The curve start is appended to end the current run, which is emitted
                        // only if it has at least two points; the run then restarts at the curve
                        // end. Example: polyline a,b,c, then curve c-d-e-f, then polyline g gives
                        // polyline a,b,c,c, then Bezier c,d,e,f, then (after the loop) polyline
                        // f,g.
                        points.Add(this.ToPoint3D(transform.TransformPoint(bezier.GetCurve().GetStart())));
                        if (points.Count > 1)
                        {
                            convertedFigure.AddChild(new GarmenixPolyLineSegment(this.ToPointFArray(points.ToArray())));
                        }
                        points.Clear();
                        points.Add(this.ToPoint3D(transform.TransformPoint(bezier.GetCurve().GetStart())));
                        points.Add(this.ToPoint3D(transform.TransformPoint(bezier.GetCurve().GetControl1())));
                        points.Add(this.ToPoint3D(transform.TransformPoint(bezier.GetCurve().GetControl2())));
                        points.Add(this.ToPoint3D(transform.TransformPoint(bezier.GetCurve().GetEnd())));
                        convertedFigure.AddChild(new BezierNode(this.ToPointFArray(points.ToArray())));
                        points.Clear();
                        points.Add(this.ToPoint3D(transform.TransformPoint(bezier.GetCurve().GetEnd())));
                    }
                }
                // Emits the trailing run. A figure ending in a curve leaves only the curve end
                // here, which is too few points for a segment.
                if (points.Count > 1)
                {
                    convertedFigure.AddChild(new GarmenixPolyLineSegment(this.ToPointFArray(points.ToArray())));
                }
                convertedPath.AddChild(convertedFigure);
            }
            result.AddChild(convertedPath);
        }
        return result;
    }

    /// <summary>
    /// Converts the float components to double for Point3D; ToPointF casts them back to float.
    /// </summary>
    private Point3D ToPoint3D(System.Drawing.PointF point)
    {
        return new Point3D((double)point.X, (double)point.Y);
    }

    private System.Drawing.PointF ToPointF(Point3D point)
    {
        return new System.Drawing.PointF((float)point.GetX(), (float)point.GetY());
    }

    private System.Drawing.PointF[] ToPointFArray(Point3D[] points)
    {
        System.Drawing.PointF[] array = new System.Drawing.PointF[points.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = this.ToPointF(points[i]);
        }
        return array;
    }

    /// <summary>
    /// Gives each glyph slotsPerGlyph entries: the glyph at i*slotsPerGlyph, then an underline,
    /// then a strikeout, each only when that font style is set. With both set, slotsPerGlyph is 3,
    /// so glyph 2 sits at 6, its underline at 7 and its strikeout at 8. Children of dpua's result
    /// that are not a GarmenixPath leave their slots null.
    /// </summary>
    private GarmenixPath BuildGlyphOutline(GarmenixGlyphs glyphs)
    {
        GarmenixPath glyphPaths = GarmenixPath.dpua(glyphs);
        int slotsPerGlyph = 1;
        bool strikeout = false;
        bool underline = false;
        if (HasStyleFlag(glyphs.dpqv().akec(), System.Drawing.FontStyle.Strikeout))
        {
            strikeout = true;
            slotsPerGlyph++;
        }
        if (HasStyleFlag(glyphs.dpqv().akec(), System.Drawing.FontStyle.Underline))
        {
            underline = true;
            slotsPerGlyph++;
        }
        GarmenixPath[] paths = new GarmenixPath[slotsPerGlyph * glyphPaths.ChildCount()];
        float previousOffset = -1f;
        // Walks the glyphs from last to first, so that previousOffset holds the following glyph's
        // offset when a line length is computed.
        for (int i = glyphPaths.ChildCount() - 1; i >= 0; i--)
        {
            if (glyphPaths[i] is GarmenixPath)
            {
                GarmenixPath glyphPath = (GarmenixPath)glyphPaths[i];
                paths[i * slotsPerGlyph] = glyphPath;
                if (strikeout || underline)
                {
                    float scale = 1f;
                    float offset = 0f;
                    if (glyphPath.GetStyle() != null)
                    {
                        scale = glyphPath.GetStyle().ScaleX;
                        if (scale != 0f)
                        {
                            // offset is OffsetX divided by ScaleX. A zero scale or a missing
                            // transform leaves it at 0.
                            offset = glyphPath.GetStyle().OffsetX / scale;
                        }
                    }

                    float lineLength;
                    // The last glyph's line runs to its outline's largest X, or 0 if it has no
                    // points; each earlier glyph's line runs to the next glyph's offset. Example:
                    // offsets 0, 10 and 22 with a largest X of 8 on the last glyph give lengths
                    // 10, 12 and 8.
                    if (previousOffset == -1f)
                    {
                        lineLength = GetMaxX(glyphPath);
                        if (lineLength == float.MinValue)
                        {
                            lineLength = 0f;
                        }
                    }
                    else
                    {
                        lineLength = previousOffset - offset;
                    }
                    previousOffset = offset;
                    int slot = 0;
                    FontMetrics2 metrics = glyphs.dpqv().akeb();

                    if (underline)
                    {
                        paths[i * slotsPerGlyph + (++slot)] = CreateDecorationLine(glyphPath, metrics.EmSize(), metrics.WidthClass(), metrics.FsSelection(), lineLength);
                    }
                    if (strikeout)
                    {
                        paths[i * slotsPerGlyph + (++slot)] = CreateDecorationLine(glyphPath, metrics.EmSize(), metrics.UnitsPerEm(), metrics.TypoDescender(), lineLength);
                    }
                }
            }
        }
        GarmenixPath result = new GarmenixPath();
        GarmenixNode[] nodes = paths;
        result.AddChildren(nodes);
        return result;
    }

    /// <summary>
    /// Takes the largest X over all polyline points and all four points of each Bezier. This is at
    /// least the curve's rightmost X, since a cubic stays inside its control points' hull. Returns
    /// float.MinValue when the path has no such points.
    /// </summary>
    private static float GetMaxX(GarmenixPath path)
    {
        float result = float.MinValue;
        for (int i = 0; i < path.ChildCount(); i++)
        {
            if (path[i] is GarmenixPathFigure)
            {
                GarmenixPathFigure garmenixPathFigure = (GarmenixPathFigure)path[i];
                for (int j = 0; j < garmenixPathFigure.ChildCount(); j++)
                {
                    if (garmenixPathFigure[j] is BezierNode)
                    {
                        BezierNode bezier = (BezierNode)garmenixPathFigure[j];
                        System.Drawing.PointF point;
                        if (bezier.GetCurve().GetStart().X > result)
                        {
                            point = bezier.GetCurve().GetStart();
                            result = point.X;
                        }
                        if (bezier.GetCurve().GetControl1().X > result)
                        {
                            point = bezier.GetCurve().GetControl1();
                            result = point.X;
                        }
                        if (bezier.GetCurve().GetControl2().X > result)
                        {
                            point = bezier.GetCurve().GetControl2();
                            result = point.X;
                        }
                        if (bezier.GetCurve().GetEnd().X > result)
                        {
                            point = bezier.GetCurve().GetEnd();
                            result = point.X;
                        }
                    }
                    if (garmenixPathFigure[j] is GarmenixPolyLineSegment)
                    {
                        foreach (System.Drawing.PointF point in ((GarmenixPolyLineSegment)garmenixPathFigure[j]).dput())
                        {
                            if (point.X > result)
                            {
                                result = point.X;
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// True only when every bit of flag is also set in value, so a zero flag always passes.
    /// Example: Bold|Underline tested for Underline gives true, and for Strikeout gives false.
    /// </summary>
    private static bool HasStyleFlag(System.Enum value, System.Enum flag)
    {
        ulong flagBits = Convert.ToUInt64(flag);
        return (Convert.ToUInt64(value) & flagBits) == flagBits;
    }

    /// <summary>
    /// Builds a one-segment path from (0,0) to (length,0) in the glyph's coordinates. The pen width
    /// comes from thickness and the vertical offset from position, each multiplied by 1024, divided
    /// by emSize and passed through UnitConverter2.TwentiethsRounded.
    /// </summary>
    private static GarmenixPath CreateDecorationLine(GarmenixPath glyphPath, float emSize, int position, int thickness, float length)
    {
        GarmenixPath garmenixPath = new GarmenixPath();
        BrushBase brush = null;
        brush = new SolidBrushHolder(ArgbColor.Color00000000);
        garmenixPath.ayjf(new PenStyle2(brush));
        garmenixPath.ayje().SetWidth(UnitConverter2.TwentiethsRounded((float)(thickness * 1024) / emSize));
        garmenixPath.SetTransform(glyphPath.GetStyle().Clone());
        // The glyph's transform was cloned so the glyph itself is not shifted. Prepend applies the
        // shift before that transform, so it is measured in the glyph path's untransformed
        // coordinates.
        garmenixPath.GetStyle().Translate(0f, (float)(-UnitConverter2.TwentiethsRounded((float)(position * 1024) / emSize)), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        GarmenixPathFigure garmenixPathFigure = new GarmenixPathFigure();
        GarmenixPolyLineSegment segment = new GarmenixPolyLineSegment(new System.Drawing.PointF[]
        {
            new System.Drawing.PointF(0f, 0f),
            new System.Drawing.PointF(length, 0f)
        });
        garmenixPathFigure.AddChild(segment);
        garmenixPath.AddChild(garmenixPathFigure);
        return garmenixPath;
    }

    /// <summary>
    /// Returns true when a composite node has nothing visible inside the clip box, and false for
    /// every non-composite node. Each composite narrows the box by its clip path, picks its removal
    /// mode and tolerance, then checks its children: nested composites recursively, leaves by their
    /// transformed bounds. With removal on, children lying wholly outside are removed from the tree
    /// in place.
    /// </summary>
    private static bool ClipNodes(GarmenixNode node, System.Drawing.PointF min, System.Drawing.PointF max, Transform2D transform, float tolerance, bool removeHidden)
    {
        GarmenixCompositeNode garmenixCompositeNode = node as Aspose.Rendering.GarmenixCompositeNode;
        bool result;
        if (garmenixCompositeNode != null)
        {
            Transform2D combined = CombineTransform(node, transform);
            System.Drawing.PointF clippedMin = min;
            System.Drawing.PointF clippedMax = max;
            ClipBounds(node, min, max, combined, out clippedMin, out clippedMax);
            // A GarmenixPath with a non-null ayjg turns removal off for its whole subtree, so its
            // descendants stay even when they are outside the box.
            bool removeChildren = ShouldRemoveHidden(node, removeHidden);
            float nodeTolerance = GetStrokeTolerance(node, tolerance);
            // Tolerance is half the width of a path's ayje object (otherwise the inherited value),
            // scaled by the larger absolute scale of the combined transform. Example: width 4 with
            // scales 3 and -5 gives 2 × 5 = 10, so a leaf whose right edge is at -8 still counts
            // as inside a box starting at 0.
            float scaledTolerance = ScaleTolerance(nodeTolerance, combined);
            bool anyVisible = false;
            for (int i = 0; i < garmenixCompositeNode.ChildCount(); i++)
            {
                bool remove = false;
                if (garmenixCompositeNode[i] is GarmenixCompositeNode)
                {
                    GarmenixCompositeNode child = (GarmenixCompositeNode)garmenixCompositeNode[i];
                    if (!ClipNodes(child, clippedMin, clippedMax, combined, nodeTolerance, removeChildren))
                    {
                        anyVisible = true;
                    }
                    else if (removeChildren && child.ChildCount() > 0)
                    {
                        // Only a composite child that still has children is removed; an empty one
                        // reports nothing visible but stays.
                        remove = true;
                    }
                }
                else
                {
                    if (garmenixCompositeNode[i] is GarmenixGlyphs)
                    {
                        // Glyph runs whose dpqw() equals ArgbColor.Color00FFFFFF, and runs with
                        // empty bounds, are skipped: they count neither as visible nor toward
                        // removal.
                        if (((GarmenixGlyphs)garmenixCompositeNode[i]).dpqw() == ArgbColor.Color00FFFFFF)
                        {
                            continue;
                        }

                        System.Drawing.RectangleF bounds = ((GarmenixGlyphs)garmenixCompositeNode[i]).dpry();
                        if (bounds.IsEmpty)
                        {
                            continue;
                        }
                    }
                    System.Drawing.PointF childMin = new System.Drawing.PointF(float.MaxValue, float.MaxValue);
                    System.Drawing.PointF childMax = new System.Drawing.PointF(float.MinValue, float.MinValue);
                    // Leaf bounds start inverted at float.MaxValue and float.MinValue. A leaf type
                    // that ExpandBounds does not measure keeps them, so it tests as outside and is
                    // removed when removal is on.
                    ExpandBounds(garmenixCompositeNode[i], ref childMin, ref childMax, combined);
                    // Outside means wholly beyond one side of the widened box; a leaf that merely
                    // overlaps an edge counts as visible.
                    if (childMax.X < clippedMin.X - scaledTolerance || childMin.X > clippedMax.X + scaledTolerance || childMin.Y > clippedMax.Y + scaledTolerance || childMax.Y < clippedMin.Y - scaledTolerance)
                    {
                        if (removeChildren)
                        {
                            remove = true;
                        }
                    }
                    else
                    {
                        anyVisible = true;
                    }
                }
                if (remove)
                {
                    garmenixCompositeNode.RemoveChild(garmenixCompositeNode[i]);
                    i--;
                }
            }
            // An empty composite also returns true, since none of its children is visible.
            result = !anyVisible;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// A null transform becomes a new Transform2D. Only a TransformedPath with its own matrix gets
    /// a combined clone; otherwise the passed instance itself comes back, so callers must not
    /// modify the result.
    /// </summary>
    private static Transform2D CombineTransform(GarmenixNode node, Transform2D transform)
    {
        if (transform == null)
        {
            transform = new Transform2D();
        }
        if (node is TransformedPath)
        {
            TransformedPath transformed = (TransformedPath)node;
            if (transformed.GetStyle() != null)
            {
                Transform2D combined = transform.Clone();
                combined.Multiply(transformed.GetStyle());
                return combined;
            }
        }
        return transform;
    }

    /// <summary>
    /// Intersects the box with the transformed bounds of a TransformedPath's clip path; every other
    /// node passes the box through. Example: box (0,0)-(100,50) with clip bounds (20,-10)-(150,40)
    /// gives (20,0)-(100,40). When the two do not overlap on an axis, the result's min is above its
    /// max on that axis.
    /// </summary>
    private static void ClipBounds(GarmenixNode node, System.Drawing.PointF min, System.Drawing.PointF max, Transform2D transform, out System.Drawing.PointF clippedMin, out System.Drawing.PointF clippedMax)
    {
        if (node is TransformedPath)
        {
            TransformedPath transformed = (TransformedPath)node;
            if (transformed.GetPath() != null)
            {
                System.Drawing.PointF clipMin = new System.Drawing.PointF(float.MaxValue, float.MaxValue);
                System.Drawing.PointF clipMax = new System.Drawing.PointF(float.MinValue, float.MinValue);
                ExpandBounds(transformed.GetPath(), ref clipMin, ref clipMax, transform);
                float x = (clipMin.X > min.X) ? clipMin.X : min.X;
                float y = (clipMin.Y > min.Y) ? clipMin.Y : min.Y;
                float x2 = (clipMax.X < max.X) ? clipMax.X : max.X;
                float y2 = (clipMax.Y < max.Y) ? clipMax.Y : max.Y;
                clippedMin = new System.Drawing.PointF(x, y);
                clippedMax = new System.Drawing.PointF(x2, y2);
                return;
            }
        }
        clippedMin = min;
        clippedMax = max;
    }

    /// <summary>
    /// Grows min and max to cover the node under transform. A composite gathers its children into a
    /// fresh box, trims it by its own clip path and merges it in. Among leaves, polylines add every
    /// point, Bezier nodes add their four points, raster images add their origin and far corner,
    /// and glyph runs add two corners of their dpry() box after their own matrix; other leaves add
    /// nothing.
    /// </summary>
    private static void ExpandBounds(GarmenixNode node, ref System.Drawing.PointF min, ref System.Drawing.PointF max, Transform2D transform)
    {
        if (node is GarmenixCompositeNode)
        {
            Transform2D childTransform = transform;
            if (node is TransformedPath)
            {
                TransformedPath transformed = (TransformedPath)node;
                // Combines the node's own matrix with the incoming one when both exist; otherwise
                // whichever is non-null is used, which may be neither.
                if (transform != null && transformed.GetStyle() != null)
                {
                    childTransform = transform.Clone();
                    childTransform.Multiply(transformed.GetStyle());
                }
                else
                {
                    childTransform = (transform ?? transformed.GetStyle());
                }
            }
            System.Drawing.PointF childMin = new System.Drawing.PointF(float.MaxValue, float.MaxValue);
            System.Drawing.PointF childMax = new System.Drawing.PointF(float.MinValue, float.MinValue);
            GarmenixCompositeNode garmenixCompositeNode = (GarmenixCompositeNode)node;
            for (int i = 0; i < garmenixCompositeNode.ChildCount(); i++)
            {
                ExpandBounds(garmenixCompositeNode[i], ref childMin, ref childMax, childTransform);
            }
            System.Drawing.PointF clippedMin, clippedMax;
            ClipBounds(node, childMin, childMax, childTransform, out clippedMin, out clippedMax);
            min.X = Math.Min(min.X, clippedMin.X);
            min.Y = Math.Min(min.Y, clippedMin.Y);
            max.X = Math.Max(max.X, clippedMax.X);
            max.Y = Math.Max(max.Y, clippedMax.Y);
            return;
        }
        GarmenixPolyLineSegment garmenixPolyLineSegment = node as GarmenixPolyLineSegment;
        RasterImageNode image = node as RasterImageNode;
        // Without a transform, points are measured in raw coordinates through a new Transform2D.
        Transform2D pointTransform = (transform != null) ? transform : new Transform2D();
        System.Drawing.PointF[] array = null;
        if (garmenixPolyLineSegment != null)
        {
            array = garmenixPolyLineSegment.dput().ToArray();
        }
        else if (node is BezierNode)
        {
            BezierNode bezier = (BezierNode)node;
            array = new System.Drawing.PointF[]
            {
                bezier.GetCurve().GetStart(),
                bezier.GetCurve().GetControl1(),
                bezier.GetCurve().GetControl2(),
                bezier.GetCurve().GetEnd()
            };
        }
        else if (image != null)
        {
            array = new System.Drawing.PointF[]
            {
                new System.Drawing.PointF(image.GetOrigin().X, image.GetOrigin().Y),
                new System.Drawing.PointF(image.GetOrigin().X + image.GetExtent().Width, image.GetOrigin().Y + image.GetExtent().Height)
            };
        }
        else if (node is GarmenixGlyphs)
        {
            GarmenixGlyphs glyphs = (GarmenixGlyphs)node;
            if (glyphs.GetStyle() != null)
            {
                // The clone keeps the caller's transform unchanged when the glyph matrix is
                // multiplied in.
                pointTransform = pointTransform.Clone();
                pointTransform.Multiply(glyphs.GetStyle());
            }
            array = new System.Drawing.PointF[]
            {
                new System.Drawing.PointF(glyphs.dpry().X, glyphs.dpry().Y),
                new System.Drawing.PointF(glyphs.dpry().X + glyphs.dpry().Width, glyphs.dpry().Y + glyphs.dpry().Height)
            };
        }
        if (array != null)
        {
            System.Drawing.PointF[] points = array;
            for (int j = 0; j < points.Length; j++)
            {
                System.Drawing.PointF point = points[j];
                min.X = Math.Min(min.X, pointTransform.TransformPoint(point).X);
                min.Y = Math.Min(min.Y, pointTransform.TransformPoint(point).Y);
                max.X = Math.Max(max.X, pointTransform.TransformPoint(point).X);
                max.Y = Math.Max(max.Y, pointTransform.TransformPoint(point).Y);
            }
        }
    }

    private static bool ShouldRemoveHidden(GarmenixNode node, bool removeHidden)
    {
        if (node is GarmenixPath)
        {
            if (((GarmenixPath)node).ayjg() == null)
            {
                return removeHidden;
            }
            return false;
        }
        return removeHidden;
    }

    /// <summary>
    /// Uses only ScaleX and ScaleY, so a 90-degree rotation, where both are 0, scales any tolerance
    /// to 0.
    /// </summary>
    private static float ScaleTolerance(float tolerance, Transform2D transform)
    {
        float scaleX = Math.Abs(transform.ScaleX);
        float scaleY = Math.Abs(transform.ScaleY);
        float scale = (scaleX > scaleY) ? scaleX : scaleY;
        return tolerance * scale;
    }

    private static float GetStrokeTolerance(GarmenixNode node, float tolerance)
    {
        if (node is GarmenixPath)
        {
            GarmenixPath garmenixPath = (GarmenixPath)node;
            if (garmenixPath.ayje() == null)
            {
                return tolerance;
            }
            return garmenixPath.ayje().GetWidth() / 2f;
        }
        return tolerance;
    }
}
