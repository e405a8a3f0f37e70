/*
 * Flattens a paper's drawing tree into ItemBundle records of point arrays. Convert first wraps the
 * paper's children in a root group that flips the y axis, then lets the paper drive the visitor
 * callbacks. Polylines and Bezier curves are transformed to output coordinates as they arrive and
 * are buffered in the nested PathBuilder. Leaving a closed-shape scope turns the buffer into one
 * point array, and entering or leaving a group, a clip or the paper packs the pending arrays into
 * an ItemBundle with the current pen. Text is turned into glyph outline shapes and visited the
 * same way.
 */
using System;
using System.Collections.Generic;
using SelneNo.ImageOptions;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapePathCollector : ElementVisitor
{
    /// <summary>
    /// Used as a stack, but kept as a list so that the combined transform can be rebuilt by walking
    /// every entry.
    /// </summary>
    private List<TransformMatrix> render_transform_stack;
    private readonly PathBuilder builder = new PathBuilder();
    /// <summary>
    /// Holds the closed flag of each enclosing closed shape; the top value is passed to
    /// FlushPending and BuildResult.
    /// </summary>
    private Stack<bool> visible_stack;
    private Stack<ScopeBinding> pen_stack;
    private List<ItemBundle> entities = new List<ItemBundle>();
    /// <summary>
    /// Product of every transform in render_transform_stack, and the identity while that list is
    /// empty.
    /// </summary>
    private TransformMatrix current_transform = new TransformMatrix();
    private SelneNo.ImageOptions.DxfOptions dxfOptions;
    private bool fonts_as_geom;

    public ShapePathCollector(SelneNo.ImageOptions.DxfOptions options)
    {
        this.dxfOptions = options;
    }

    public ItemBundle[] Convert(PaperSettings ocmDrawable)
    {
        this.Prepare(ocmDrawable);
        try
        {
            // A ConversionException ends the traversal early, and the bundles gathered up to that
            // point are still returned; the list can hold null entries, because BuildResult
            // returns null when nothing was buffered.
            ocmDrawable.Accept(this);
        }
        catch (ConversionException)
        {
        }

        return entities.ToArray();
    }

    public override void EnterPaper(PaperSettings paper)
    {
    }

    public override void LeavePaper(PaperSettings paper)
    {
        // Emits whatever is still buffered after the last element.
        entities.Add(builder.BuildResult(current_transform, pen_stack.Peek(), visible_stack.Peek()));
    }

    public override void AddPath(ShapeGroup2 group)
    {
        // Buffered points are already transformed, so flushing before the transform changes only
        // ties them to the transform that sets their stroke-width scale and to the current pen.
        entities.Add(builder.BuildResult(current_transform, pen_stack.Peek(), visible_stack.Peek()));
        if (group.RenderTransform != null)
            this.PushTransform(group.RenderTransform);
    }

    public override void RemovePath(ShapeGroup2 group)
    {
        entities.Add(builder.BuildResult(current_transform, pen_stack.Peek(), visible_stack.Peek()));
        if (group.RenderTransform != null)
            this.PopTransform();
    }

    public override void AddClip(CompositeShape shape)
    {
        // Flushing before PushPen keeps geometry collected under the outer pen from being bundled
        // with this shape's pen.
        entities.Add(builder.BuildResult(current_transform, pen_stack.Peek(), visible_stack.Peek()));
        
        if (shape.RenderTransform != null)
            this.PushTransform(shape.RenderTransform);
        
        this.PushPen(shape);
    }

    public override void RemoveClip(CompositeShape shape)
    {
        entities.Add(builder.BuildResult(current_transform, pen_stack.Peek(), visible_stack.Peek()));
        
        if (shape.RenderTransform != null)
            this.PopTransform();
        
        this.PopPen();
    }

    public override void AddBrush(ClosedShape shape)
    {
        // Points buffered before this closed shape belong to the enclosing scope, so they are
        // flushed with the enclosing flag before the shape's own flag is pushed.
        builder.FlushPending((bool) visible_stack.Peek());
        visible_stack.Push((bool) shape.GetIsClosed());
    }

    public override void RemoveBrush(ClosedShape shape)
    {
        // The top flag is still this shape's own here, so its segments become one closed or open
        // array before the flag is popped.
        builder.FlushPending((bool) visible_stack.Peek());
        visible_stack.Pop();
    }

    public override void ApplyOperation(PolylineShape polyline)
    {
        // The Bezier sample count is read for each segment, so it changes while text glyphs are
        // visited.
        builder.AddSegment((SceneNode) polyline, current_transform, this.GetBezierPointCount());
    }

    public override void ApplyFilter(BezierCurve2 curve)
    {
        builder.AddSegment((SceneNode) curve, current_transform, this.GetBezierPointCount());
    }

    public override void ApplyState(TextShape2 text)
    {
        // Glyph points are already in text space, so visiting the built shape sends them through
        // the current group transforms only; the flag makes GetBezierPointCount use the text
        // setting in the meantime.
        fonts_as_geom = true;
        CompositeShape render = this.BuildTextShape((TextShape2) text);
        render.Accept(this);
        this.fonts_as_geom = false;
    }

    private void Prepare(PaperSettings paper)
    {
        this.render_transform_stack = new List<TransformMatrix>();
        this.visible_stack = new Stack<bool>();
        this.pen_stack = new Stack<ScopeBinding>();
        // These bottom entries keep Peek from ever seeing an empty stack. Geometry outside any
        // closed shape is open, and the default pen has width 0, a black stroke, no dash and no
        // fill color.
        this.visible_stack.Push(false);
        this.pen_stack.Push(new ScopeBinding((new StrokeDescriptor(0.0f, ArgbColor.Black, null)), (ColorHolder) null));
        ShapeGroup2 root = new ShapeGroup2();
        // Maps (x, y) to (x, height - y); with a paper height of 100, the point (10, 20) becomes
        // (10, 80).
        root.SetRenderTransform(new TransformMatrix(1f, 0.0f, 0.0f, -1f, 0.0f, (float) paper.GetHeight()));
        for (int index = 0; index < paper.ChildCount(); ++index)
            root.AddChild(paper[index]);
        // The paper is changed in place, and its children now live only under the new root.
        paper.ClearChildren();
        paper.AddChild(root);
    }

    private byte GetBezierPointCount()
    {
        if (this.fonts_as_geom)
        {
            // When text Bezier conversion is off, glyph curves are cut to 4 samples: the start,
            // points at t = 1/3 and 2/3, and the end.
            if (!this.dxfOptions.ConvertTextBeziers)
                return (byte) 4;
        }
        
        return this.dxfOptions.BezierPointCount;
    }

    /// <summary>
    /// Starts from the pen on top of the stack. A solid fill sets both the fill color and the
    /// stroke color. A pen with a solid brush then replaces the stroke width, color and dash, so the
    /// pen wins for the stroke while the fill still decides the fill color.
    /// </summary>
    private void PushPen(CompositeShape shape)
    {
        ScopeBinding current = this.pen_stack.Peek();
        StrokeDescriptor stroke = current.GetScope();
        ColorHolder color = current.GetBinding();
        if (shape != null && shape.GetBrush() != null && shape.GetBrush() is SolidFill)
        {
            ArgbColor fillColor = ((SolidFill) shape.GetBrush()).GetColor();
            if (fillColor != null)
            {
                color = new ColorHolder(fillColor);
                stroke = new StrokeDescriptor(stroke.GetStrokeWidth(), fillColor, stroke.GetDashPattern());
            }
        }
        // A pen whose color is null leaves in place the stroke taken from the fill.
        if (shape != null && shape.GetPen() != null && shape.GetPen().GetBrush() is SolidFill)
        {
            ArgbColor penColor = ((SolidFill) shape.GetPen().GetBrush()).GetColor();
            if (penColor != null)
                stroke = new StrokeDescriptor(shape.GetPen().GetWidth(), penColor, shape.GetPen().GetDashPattern());
        }
        if (shape != null && shape.GetBrush() != null && shape.GetBrush() is SolidFill)
        {
            ArgbColor fillColor = ((SolidFill) shape.GetBrush()).GetColor();
            if (fillColor != null)
                color = new ColorHolder(fillColor);
        }
        this.pen_stack.Push(new ScopeBinding(stroke, color));
    }

    private void PopPen()
    {
        this.pen_stack.Pop();
    }

    private void PushTransform(TransformMatrix transform)
    {
        this.render_transform_stack.Add(transform);
        this.current_transform = new TransformMatrix();
        // Walks from the newest entry to the oldest, appending each, so the root y-flip that was
        // pushed first is appended last; the product is rebuilt from scratch on every push.
        for (int index = this.render_transform_stack.Count - 1; index >= 0; --index)
            this.current_transform.Multiply(this.render_transform_stack[index], MatrixOrder.Append);
    }

    private void PopTransform()
    {
        // The product is rebuilt from the remaining entries rather than by undoing the popped
        // matrix; popping the last entry leaves the identity.
        this.render_transform_stack.RemoveAt(this.render_transform_stack.Count - 1);
        TransformMatrix combined = new TransformMatrix();
        for (int index = this.render_transform_stack.Count - 1; index >= 0; --index)
            combined.Multiply(this.render_transform_stack[index], MatrixOrder.Append);
        this.current_transform = combined;
    }

    private CompositeShape BuildTextShape(TextShape2 text)
    {
        CompositeShape glyphs = CompositeShape.FromText(text);
        // Glyph outlines use the text outline's brush at width 0, and PushPen adopts that width as
        // the stroke when the brush is a solid fill.
        StrokeStyle outline = new StrokeStyle(text.Outline.GetBrush(), 0.0f);
        BrushDescriptor fill = null;
        // Only a solid text brush becomes a fill; any other brush leaves the fill null.
        if (text.Brush is SolidFill)
            fill = new SolidFill(((SolidFill) text.Brush).GetColor());
        TransformMatrix textTransform = new TransformMatrix(1f, 0.0f, 0.0f, 1f, 0.0f, 0.0f);
        if (text.RenderTransform != null)
            textTransform = new TransformMatrix(text.RenderTransform.M11, text.RenderTransform.M12, text.RenderTransform.M21, text.RenderTransform.M22, text.RenderTransform.M31, text.RenderTransform.M32);
        PointF origin = text.Origin;
        // Prepend applies the origin offset before the text's own transform.
        textTransform.Translate(origin.X, origin.Y, MatrixOrder.Prepend);
        CompositeShape result = new CompositeShape();
        result.SetPen(outline);
        result.SetBrush(fill);
        for (int glyphIndex = 0; glyphIndex < glyphs.ChildCount(); ++glyphIndex)
        {
            CompositeShape glyph = (CompositeShape) glyphs[glyphIndex];
            TransformMatrix glyphTransform = glyph.RenderTransform.Clone();
            // The shift is divided by the glyph's M22; for a 12-point font and an M22 of 0.5 the
            // offset is -24 units.
            glyphTransform.Translate(0.0f, -text.Font.SizePoints / glyphTransform.M22);
            // Append places the text transform after the glyph transform, so glyph points end up
            // in the coordinate space of the text node.
            glyphTransform.Multiply(textTransform, MatrixOrder.Append);
            CompositeShape glyphShape = new CompositeShape();
            glyphShape.SetPen(outline);
            glyphShape.SetBrush(fill);
            for (int figureIndex = 0; figureIndex < glyph.ChildCount(); ++figureIndex)
            {
                ClosedShape figure = (ClosedShape) glyph[figureIndex];
                ClosedShape closedFigure = new ClosedShape();
                closedFigure.SetIsClosed(true);
                List<PointD3> points = new List<PointD3>();
                for (int segmentIndex = 0; segmentIndex < figure.ChildCount(); ++segmentIndex)
                {
                    if (figure[segmentIndex] is PolylineShape)
                    {
                        foreach (PointF point in ((PolylineShape) figure[segmentIndex]).Points)
                            points.Add(this.ToPointD(glyphTransform.TransformPoint(this.ToPointF((PointD3) point))));
                    }
                    if (figure[segmentIndex] is BezierCurve2)
                    {
                        BezierCurve2 bezier = (BezierCurve2) figure[segmentIndex];
                        // Closes the running straight run at the curve's start; a run of a single
                        // point, as when a figure begins with a curve, is dropped.
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.StartPoint)));
                        if (points.Count > 1)
                        {
                            closedFigure.AddChild(new PolylineShape(this.ToPointFArray(points.ToArray())));
                        }
                        points.Clear();
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.StartPoint)));
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.ControlPoint1)));
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.ControlPoint2)));
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.EndPoint)));
                        closedFigure.AddChild(new BezierCurve2(this.ToPointFArray(points.ToArray())));
                        points.Clear();
                        // The next straight run starts at the curve's end, so the outline stays
                        // connected.
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.EndPoint)));
                    }
                }
                // Emits the straight run left over after the last segment.
                if (points.Count > 1)
                {
                    closedFigure.AddChild(new PolylineShape(this.ToPointFArray(points.ToArray())));
                }
                glyphShape.AddChild(closedFigure);
            }
            result.AddChild(glyphShape);
        }
        return result;
    }

    private PointD3 ToPointD(PointF point)
    {
        return new PointD3((double) point.X, (double) point.Y);
    }

    private PointF ToPointF(PointD3 point)
    {
        float x = (float) point.GetX();
        float Y = (float) point.GetY();
        return new PointF(x, Y);
    }

    private PointF[] ToPointFArray(PointD3[] points)
    {
        PointF[] pointFArray = new PointF[points.Length];
        for (int index = 0; index < pointFArray.Length; ++index)
            pointFArray[index] = this.ToPointF(points[index]);
        return pointFArray;
    }

    internal sealed class PathBuilder
    {
        private readonly List<PointD3[]> segments = new List<PointD3[]>();
        private readonly List<FlaggedArray> entities = new List<FlaggedArray>();

        public PathBuilder()
        {
        }

        /// <summary>
        /// Points are transformed as they are added. A Bezier becomes pointCount sampled points and
        /// a polyline keeps its own points, each stored as one pending segment; other node kinds
        /// add nothing.
        /// </summary>
        public void AddSegment(SceneNode node, TransformMatrix transform, byte pointCount)
        {
            if (node is BezierCurve2)
            {
                BezierCurve2 bezier = (BezierCurve2) node;
                PointD3 start = this.ToPointD(transform.TransformPoint(bezier.Curve.StartPoint));
                PointD3 control1 = this.ToPointD(transform.TransformPoint(bezier.Curve.ControlPoint1));
                PointD3 control2 = this.ToPointD(transform.TransformPoint(bezier.Curve.ControlPoint2));
                PointD3 end = this.ToPointD(transform.TransformPoint(bezier.Curve.EndPoint));
                this.segments.Add(this.SampleBezier(pointCount, start, control1, control2, end));
            }
            if (!(node is PolylineShape))
                return;
            PolylineShape polyline = (PolylineShape) node;
            List<PointD3> pointList = new List<PointD3>();
            foreach (PointF end in polyline.Points)
            {
                PointD3 point = this.ToPointD(transform.TransformPoint(end));
                pointList.Add(point);
            }
            this.segments.Add(pointList.ToArray());
        }

        public void FlushPending(bool closed)
        {
            // With nothing pending no array is added, so back-to-back flushes create no empty
            // entries.
            if (this.segments.Count <= 0)
                return;
            List<PointD3> pointList = new List<PointD3>();
            // Segments are joined in arrival order into one array, so a point shared by the end of
            // one segment and the start of the next appears twice.
            foreach (PointD3[] segment in this.segments)
            {
                for (int index = 0; index < segment.Length; ++index)
                {
                    PointD3 point = segment[index];
                    pointList.Add(point);
                }
            }
            FlaggedArray path = new FlaggedArray(pointList.ToArray(), closed);
            this.entities.Add(path);
            this.segments.Clear();
        }

        public ItemBundle BuildResult(TransformMatrix transform, ScopeBinding pen, bool closed)
        {
            this.FlushPending(closed);
            // Returns null when no array is pending, and callers add that null to their list as it
            // is.
            if (!(this.entities.Count > 0))
                return (ItemBundle) null;
            double x1 = (double) transform.M11;
            double x2 = (double) transform.M21;
            double y1 = (double) transform.M12;
            double y2 = (double) transform.M22;
            // The scale is the smaller of the lengths of (M11, M21) and (M12, M22). For the y-flip
            // both are 1 and the width is unchanged; for scales of 2 and 3, a width of 0.5 becomes
            // 1.0.
            double num1 = Math.Sqrt(x1 * x1 + x2 * x2);
            double num2 = Math.Sqrt(y2 * y2 + y1 * y1);
            float num3 = (float) Math.Min(num1, num2);
            double num4 = (double) num3;
            StrokeDescriptor stroke = pen.GetScope();
            double num5 = (double) stroke.GetStrokeWidth();
            stroke.SetStrokeWidth((float) (num4 * num5));
            ItemBundle ocmEntity = new ItemBundle(this.entities.ToArray(), pen);
            // Clearing lets the builder collect the next bundle.
            this.entities.Clear();
            return ocmEntity;
        }

        private PointD3 ToPointD(PointF point)
        {
            float x = point.X;
            float y = point.Y;
            return new PointD3((double) x, (double) y);
        }

        private PointD3[] SampleBezier(byte pointCount, PointD3 start, PointD3 control1, PointD3 control2, PointD3 end)
        {
            // With a pointCount of 0 the indexing below throws; with 1 the end point overwrites
            // the start, and with 2 only the endpoints are kept.
            PointD3[] points = new PointD3[(int) pointCount];
            points[0] = new PointD3(start.GetX(), start.GetY());
            points[points.Length - 1] = new PointD3(end.GetX(), end.GetY());
            for (int index = 1; index < (int)pointCount - 1; ++index)
            {
                // Interior samples are spaced evenly in t: for 5 points, t is 0.25, 0.5 and 0.75.
                double t = (double) index / ((double) pointCount - 1.0);
                points[index] = new PointD3(this.EvaluateBezier(t, start.GetX(), control1.GetX(), control2.GetX(), end.GetX()), this.EvaluateBezier(t, start.GetY(), control1.GetY(), control2.GetY(), end.GetY()));
            }
            return points;
        }

        private double EvaluateBezier(double t, double start, double control1, double control2, double end)
        {
            double num1 = 1.0 - t;
            double num2 = t * t;
            double num3 = num1 * num1;
            double num4 = num3 * num1;
            double num5 = num2 * t;
            // Cubic Bernstein form with weights (1-t)^3, 3(1-t)^2 t, 3(1-t) t^2 and t^3. At t =
            // 0.5 these are 1/8, 3/8, 3/8 and 1/8, and t = 0 or t = 1 returns start or end.
            return start * num4 + control1 * (3.0 * num3 * t) + control2 * (3.0 * num1 * num2) + end * num5;
        }
    }
}
