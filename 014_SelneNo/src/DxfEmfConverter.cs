/*
 * Converts a paper's scene tree into an array of ImageFrameSet results by walking it as an
 * ElementVisitor. Convert first prunes content that falls outside the page, then moves every child
 * under a new root group whose transform flips the y axis, and then lets Accept drive the
 * Add/Remove/Apply callbacks. Three stacks hold the shared state during the walk: transformStack
 * is folded into currentTransform, closedStack holds the open/closed flag of the enclosing brush
 * shape, and contextStack holds colour and stroke data. Entities gather in shapeConverter, and
 * each group or clip boundary, and the end of the paper, turns them into a frame.
 */
using SelneNo.ImageOptions;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Linq;
using System;

[TagAttribute]
internal sealed class DxfEmfConverter : ElementVisitor {
    /// <summary>
    /// Used as a stack so that it can be folded from newest to oldest entry; currentTransform
    /// always holds that product.
    /// </summary>
    private List<TransformMatrix> transformStack;
    /// <summary>
    /// Its bottom entry, false, is pushed in PrepareScene, so Peek always has a value outside any
    /// brush shape.
    /// </summary>
    private Stack<bool> closedStack;
    /// <summary>
    /// Its bottom entry is black with no target, pushed in PrepareScene; clip shapes push and pop
    /// entries above it.
    /// </summary>
    private Stack<ContextPair> contextStack;
    private ShapeConverter shapeConverter = new ShapeConverter();
    private List<ImageFrameSet> frames = new List<ImageFrameSet>();
    private DxfOptions options;
    /// <summary>
    /// True only while the outlines built from a text are being visited; GetBezierPointCount reads
    /// it.
    /// </summary>
    private bool isConvertingText;
    private TransformMatrix currentTransform = new TransformMatrix();

    public DxfEmfConverter(DxfOptions options) {
        this.options = options;
    }

    /// <summary>
    /// PrepareScene changes the paper itself: it removes invisible children and regroups the rest
    /// under one root. A ConversionException stops the walk but is swallowed, so the frames built
    /// before it are still returned.
    /// </summary>
    public ImageFrameSet[] Convert(PaperSettings paper) {
        this.PrepareScene(paper);
        try {
            paper.Accept(this);
        } catch (ConversionException) {
        }
        return this.frames.ToArray();
    }

    public override void BeginPaper(PaperSettings paper) {
    }

    public override void EndPaper(PaperSettings paper) {
        // Flushes whatever is left after the last boundary, using the bottom-most context and
        // closed flag unless a shape is still open.
        this.frames.Add(this.shapeConverter.BuildResult(this.currentTransform, this.contextStack.Peek(), this.closedStack.Peek()));
    }

    public override void AddPath(ShapeGroup2 group) {
        // The frame is built before the group's transform is pushed, so entities gathered before
        // the group keep the transform that was in force when they were added.
        this.frames.Add(this.shapeConverter.BuildResult(this.currentTransform, this.contextStack.Peek(), this.closedStack.Peek()));
        if (group.RenderTransform != null)
            this.PushTransform(group.RenderTransform);
    }

    public override void RemovePath(ShapeGroup2 group) {
        // Built before the pop, so the group's own entities are emitted under the group's
        // transform.
        this.frames.Add(this.shapeConverter.BuildResult(this.currentTransform, this.contextStack.Peek(), this.closedStack.Peek()));
        if (group.RenderTransform != null)
            this.PopTransform();
    }

    public override void AddClip(CompositeShape shape) {
        this.frames.Add(this.shapeConverter.BuildResult(this.currentTransform, this.contextStack.Peek(), this.closedStack.Peek()));
        if (shape.RenderTransform != null)
            this.PushTransform(shape.RenderTransform);
        // The context is pushed after the transform; the two stacks are separate, so the order of
        // the pops in RemoveClip does not matter.
        this.PushContext(shape);
    }

    public override void RemoveClip(CompositeShape shape) {
        this.frames.Add(this.shapeConverter.BuildResult(this.currentTransform, this.contextStack.Peek(), this.closedStack.Peek()));
        if (shape.RenderTransform != null)
            this.PopTransform();
        this.PopContext();
    }

    public override void AddBrush(ClosedShape shape) {
        // Pending polylines are flushed with the enclosing shape's flag before this shape's flag
        // takes over.
        this.shapeConverter.FlushPolylines(this.closedStack.Peek());
        this.closedStack.Push(shape.GetIsClosed());
    }

    public override void RemoveBrush(ClosedShape shape) {
        // Flushed with this shape's own flag, which is still on top, and only then popped.
        this.shapeConverter.FlushPolylines(this.closedStack.Peek());
        this.closedStack.Pop();
    }

    public override void ApplyOperation(PolylineShape polyline) {
        this.shapeConverter.AddEntity(polyline, this.currentTransform, this.GetBezierPointCount());
    }

    public override void ApplyFilter(BezierCurve2 curve) {
        this.shapeConverter.AddEntity(curve, this.currentTransform, this.GetBezierPointCount());
    }

    public override void ApplyState(TextShape2 text) {
        // The outlines are visited through this same visitor, so their paths and curves arrive at
        // AddPath, AddBrush and the Apply methods like any other shapes.
        if (this.options.TextAsLines) {
            this.isConvertingText = true;
            this.ConvertTextToOutlines(text).Accept(this);
            this.isConvertingText = false;
        } else
            this.shapeConverter.AddEntity(text, this.currentTransform, this.GetBezierPointCount());
    }

    private void PrepareScene(PaperSettings paper) {
        // The visible area runs from (0,0) to (width,height); a null matrix counts as identity,
        // the pen half-width starts at 0, and pruning is on at the top.
        DxfEmfConverter.RemoveInvisible(paper, new PointF(0.0f, 0.0f), new PointF(paper.GetWidth(), paper.GetHeight()), null, 0.0f, true);
        this.transformStack = new List<TransformMatrix>();
        this.closedStack = new Stack<bool>();
        this.contextStack = new Stack<ContextPair>();
        this.closedStack.Push(false);
        this.contextStack.Push(new ContextPair(new ColorStopData(0.0f, ArgbColor.Black, null), null));
        ShapeGroup2 root = new ShapeGroup2();
        // Maps (x, y) to (x, H − y), flipping the y axis; for H = 100 the point (10, 20) becomes
        // (10, 80).
        root.SetRenderTransform(new TransformMatrix(1f, 0.0f, 0.0f, -1f, 0.0f, paper.GetHeight()));
        for (int index = 0; index < paper.ChildCount(); ++index)
            root.AddChild(paper[index]);
        paper.ClearChildren();
        paper.AddChild(root);
    }

    private byte GetBezierPointCount() {
        // Glyph outlines use 4 points per Bézier unless ConvertTextBeziers is set; all other
        // curves use the configured BezierPointCount.
        return this.isConvertingText && !this.options.ConvertTextBeziers ? (byte)4 : this.options.BezierPointCount;
    }

    /// <summary>
    /// Starts from the enclosing context, so a clip with no solid brush or pen inherits its
    /// parent's colour, width and dash data. A solid brush colour sets both the target and the
    /// source colour, keeping the inherited weight and samples. A solid pen colour then replaces
    /// the source with the pen's width, colour and dash pattern, and the brush colour is applied to
    /// the target again.
    /// </summary>
    private void PushContext(CompositeShape shape) {
        ContextPair current = this.contextStack.Peek();
        ColorStopData source = current.GetSource();
        TargetHolder context = current.GetContext();
        if (shape != null && shape.GetBrush() != null && shape.GetBrush() is SolidFill && ((SolidFill)shape.GetBrush()).GetColor() != null) {
            context = new TargetHolder(((SolidFill)shape.GetBrush()).GetColor());
            source = new ColorStopData(source.GetWeight(), ((SolidFill)shape.GetBrush()).GetColor(), source.GetSamples());
        }
        if (shape != null && shape.GetPen() != null && shape.GetPen().GetBrush() is SolidFill && ((SolidFill)shape.GetPen().GetBrush()).GetColor() != null) {
            StrokeStyle pen = shape.GetPen();
            source = new ColorStopData(pen.GetWidth(), ((SolidFill)pen.GetBrush()).GetColor(), pen.GetDashPattern());
        }
        if (shape != null && shape.GetBrush() != null && shape.GetBrush() is SolidFill && ((SolidFill)shape.GetBrush()).GetColor() != null)
            context = new TargetHolder(((SolidFill)shape.GetBrush()).GetColor());
        this.contextStack.Push(new ContextPair(source, context));
    }

    private void PopContext() {
        this.contextStack.Pop();
    }

    /// <summary>
    /// Rebuilds the product from scratch: starting from identity, it appends the newest transform
    /// first and the oldest (the root's y flip) last.
    /// </summary>
    private void PushTransform(TransformMatrix transform) {
        this.transformStack.Add(transform);
        this.currentTransform = new TransformMatrix();
        for (int index = this.transformStack.Count - 1; index >= 0; --index)
            this.currentTransform.Multiply(this.transformStack[index], MatrixOrder.Append);
    }

    private void PopTransform() {
        // The product is rebuilt from the entries that remain; once the list is empty it is
        // identity.
        this.transformStack.RemoveAt(this.transformStack.Count - 1);
        TransformMatrix combined = new TransformMatrix();
        for (int index = this.transformStack.Count - 1; index >= 0; --index)
            combined.Multiply(this.transformStack[index], MatrixOrder.Append);
        this.currentTransform = combined;
    }

    /// <summary>
    /// Turns each glyph of the text into closed paths in page-independent text space. The pen
    /// copies the outline's brush and width, and only a SolidFill brush is kept, so any other brush
    /// gives no fill.
    /// </summary>
    private CompositeShape ConvertTextToOutlines(TextShape2 text) {
        CompositeShape glyphs = this.BuildTextGlyphs(text);
        StrokeStyle pen = null;
        if (text.Outline != null) {
            pen = new StrokeStyle(text.Outline.GetBrush(), text.Outline.GetWidth());
        }
        BrushDescriptor brush = null;
        if (text.Brush is SolidFill) {
            brush = new SolidFill(((SolidFill)text.Brush).GetColor());
        }
        TransformMatrix textTransform = new TransformMatrix(1f, 0f, 0f, 1f, 0f, 0f);
        if (text.RenderTransform != null) {
            textTransform = new TransformMatrix(text.RenderTransform.M11, text.RenderTransform.M12, text.RenderTransform.M21, text.RenderTransform.M22, text.RenderTransform.M31, text.RenderTransform.M32);
        }
        PointF origin = text.Origin;
        // Prepending the origin shift makes the text origin apply before the text's own render
        // transform.
        textTransform.Translate(origin.X, origin.Y, MatrixOrder.Prepend);
        CompositeShape result = new CompositeShape();
        result.SetPen(pen);
        result.SetBrush(brush);
        // Each glyph slot, including any underline and strikeout shapes that BuildTextGlyphs adds,
        // is a CompositeShape whose children are ClosedShape paths.
        for (int glyphIndex = 0; glyphIndex < glyphs.ChildCount(); ++glyphIndex) {
            CompositeShape glyph = (CompositeShape)glyphs[glyphIndex];
            TransformMatrix glyphTransform = glyph.RenderTransform.Clone();
            // Dividing by M22 gives the font size in the glyph's own vertical units, so the glyph
            // is moved up by one font size.
            glyphTransform.Translate(0f, -text.Font.SizePoints / glyphTransform.M22);
            glyphTransform.Multiply(textTransform, MatrixOrder.Append);
            CompositeShape outline = new CompositeShape();
            outline.SetPen(pen);
            outline.SetBrush(brush);
            for (int pathIndex = 0; pathIndex < glyph.ChildCount(); ++pathIndex) {
                ClosedShape sourcePath = (ClosedShape)glyph[pathIndex];
                ClosedShape targetPath = new ClosedShape();
                targetPath.SetIsClosed(true);
                // Collects a run of points from consecutive polylines. At each Bézier the run gets
                // the curve's start point and is emitted as a polyline if it has at least two
                // points, the curve is emitted on its own, and a new run begins at the curve's
                // end. For example, polyline A,B followed by curve B→E gives polyline A,B,B, then
                // the curve, and a run that starts at E.
                List<PointD3> points = new List<PointD3>();
                for (int segmentIndex = 0; segmentIndex < sourcePath.ChildCount(); ++segmentIndex) {
                    if (sourcePath[segmentIndex] is PolylineShape) {
                        foreach (PointF point in ((PolylineShape)sourcePath[segmentIndex]).Points)
                            points.Add(this.ToPointD(glyphTransform.TransformPoint(this.ToPointF((PointD3)point))));
                    } else if (sourcePath[segmentIndex] is BezierCurve2) {
                        BezierCurve2 bezier = (BezierCurve2)sourcePath[segmentIndex];
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.StartPoint)));
                        if (points.Count > 1)
                            targetPath.AddChild(new PolylineShape(this.ToPointFArray(points.ToArray())));
                        points.Clear();
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.StartPoint)));
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.ControlPoint1)));
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.ControlPoint2)));
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.EndPoint)));
                        targetPath.AddChild(new BezierCurve2(this.ToPointFArray(points.ToArray())));
                        points.Clear();
                        points.Add(this.ToPointD(glyphTransform.TransformPoint(bezier.Curve.EndPoint)));
                    }
                }
                // The last run is flushed; a run that holds only a curve's end point is dropped.
                if (points.Count > 1)
                    targetPath.AddChild(new PolylineShape(this.ToPointFArray(points.ToArray())));
                outline.AddChild(targetPath);
            }
            result.AddChild(outline);
        }
        return result;
    }

    private PointD3 ToPointD(PointF point) {
        return new PointD3((double)point.X, (double)point.Y);
    }

    private PointF ToPointF(PointD3 point) {
        // Narrows the double coordinates to float.
        return new PointF((float)point.GetX(), (float)point.GetY());
    }

    private PointF[] ToPointFArray(PointD3[] points) {
        PointF[] result = new PointF[points.Length];
        for (int index = 0; index < result.Length; ++index)
            result[index] = this.ToPointF(points[index]);
        return result;
    }

    /// <summary>
    /// Returns the glyphs with optional line shapes interleaved, in slots of size stride = 1 + the
    /// number of decorations. Each glyph goes at index*stride, followed by its underline and then
    /// its strikeout. For example, with both styles and 3 glyphs, stride is 3 and glyph 1 fills
    /// slots 3, 4 and 5. Children that are not CompositeShape leave their slots null.
    /// </summary>
    private CompositeShape BuildTextGlyphs(TextShape2 text) {
        CompositeShape glyphs = CompositeShape.FromText(text);
        int stride = 1;
        bool strikeout = false;
        bool underline = false;
        if (DxfEmfConverter.HasFlags(text.Font.Style, FontStyle.Strikeout)) {
            strikeout = true;
            ++stride;
        }
        if (DxfEmfConverter.HasFlags(text.Font.Style, FontStyle.Underline)) {
            underline = true;
            ++stride;
        }
        CompositeShape[] shapes = new CompositeShape[stride * glyphs.ChildCount()];
        float previousOffset = -1f;
        // Runs from last to first so that each glyph's line can reach to the offset of the glyph
        // on its right, which is kept in previousOffset.
        for (int index = glyphs.ChildCount() - 1; index >= 0; --index) {
            if (glyphs[index] is CompositeShape) {
                CompositeShape glyph = (CompositeShape)glyphs[index];
                shapes[index * stride] = glyph;
                if (strikeout | underline) {
                    float scale = 1f;
                    float offset = 0f;
                    if (glyph.RenderTransform != null) {
                        scale = glyph.RenderTransform.M11;
                        if (scale != 0f)
                            offset = glyph.RenderTransform.M31 / scale;
                    }
                    float length;
                    // The -1 marks that no glyph to the right has been seen yet, so the rightmost
                    // glyph's line spans its own outline; for offsets 0, 10 and 20, the glyph at
                    // 10 gets a length of 20 − 10 = 10.
                    if (previousOffset == -1f) {
                        length = DxfEmfConverter.GetMaxX(glyph);
                        // GetMaxX returns float.MinValue for a glyph with no points, which becomes
                        // a zero-length line.
                        if (length == float.MinValue)
                            length = 0f;
                    } else
                        length = previousOffset - offset;
                    previousOffset = offset;
                    int line = 0;
                    FontDescriptor2 font = text.Font.TrueTypeFont;
                    // The pre-increment puts the underline at offset 1 and the strikeout at 1 or
                    // 2.
                    if (underline)
                        shapes[index * stride + ++line] = DxfEmfConverter.CreateTextLine(glyph, font.EmHeight, font.UnderlinePosition, font.UnderlineThickness, length);
                    if (strikeout)
                        shapes[index * stride + ++line] = DxfEmfConverter.CreateTextLine(glyph, font.EmHeight, font.StrikeoutPosition, font.StrikeoutSize, length);
                }
            }
        }
        CompositeShape result = new CompositeShape();
        result.AddChildren(shapes);
        return result;
    }

    /// <summary>
    /// Only ClosedShape children are scanned, and Bézier control points count too, so the result
    /// can lie right of the drawn curve; it returns float.MinValue when no point is found.
    /// </summary>
    private static float GetMaxX(CompositeShape shape) {
        float maxX = float.MinValue;
        for (int index1 = 0; index1 < shape.ChildCount(); ++index1) {
            if (shape[index1] is ClosedShape) {
                ClosedShape path = (ClosedShape)shape[index1];
                for (int index2 = 0; index2 < path.ChildCount(); ++index2) {
                    if (path[index2] is BezierCurve2) {
                        BezierCurve2 bezier = (BezierCurve2)path[index2];
                        if (bezier.Curve.StartPoint.X > maxX)
                            maxX = bezier.Curve.StartPoint.X;
                        if (bezier.Curve.ControlPoint1.X > maxX)
                            maxX = bezier.Curve.ControlPoint1.X;
                        if (bezier.Curve.ControlPoint2.X > maxX)
                            maxX = bezier.Curve.ControlPoint2.X;
                        if (bezier.Curve.EndPoint.X > maxX)
                            maxX = bezier.Curve.EndPoint.X;
                    }
                    if (path[index2] is PolylineShape) {
                        foreach (PointF point in ((PolylineShape)path[index2]).Points) {
                            if (point.X > maxX)
                                maxX = point.X;
                        }
                    }
                }
            }
        }
        return maxX;
    }

    /// <summary>
    /// True only when every bit of flags is set in value; for value 5 and flags 4, 5 &amp; 4 = 4
    /// gives true.
    /// </summary>
    private static bool HasFlags(Enum value, Enum flags) {
        ulong num = System.Convert.ToUInt64((object)flags);
        return (System.Convert.ToUInt64((object)value) & num) == num;
    }

    /// <summary>
    /// Scales font metrics from em units to a 1024-unit em: thickness 100 with emHeight 2048 gives
    /// a pen width of 100 × 1024 / 2048 = 50. The line copies the glyph's transform and is moved up
    /// by the scaled position in the glyph's local space, then drawn from x = 0 to x = length along
    /// the baseline.
    /// </summary>
    private static CompositeShape CreateTextLine(CompositeShape glyph, float emHeight, int position, int thickness, float length) {
        CompositeShape line = new CompositeShape();
        BrushDescriptor brush = null;
        brush = new SolidFill(ArgbColor.Transparent);
        line.SetPen(new StrokeStyle(brush));
        line.GetPen().SetWidth(MathHelper.Round(thickness * 1024 / emHeight));
        line.SetRenderTransform(glyph.RenderTransform.Clone());
        line.RenderTransform.Translate(0.0f, (float)(-MathHelper.Round(position * 1024 / emHeight)), MatrixOrder.Prepend);
        ClosedShape path = new ClosedShape();
        PolylineShape polyline = new PolylineShape(new PointF[2] {
          new PointF(0.0f, 0.0f),
          new PointF(length, 0.0f)
        });
        path.AddChild(polyline);
        line.AddChild(path);
        return line;
    }

    /// <summary>
    /// Returns true when a composite has no visible child, and false for a leaf. Children whose
    /// transformed bounds lie fully outside the clip rectangle, widened by the scaled pen
    /// half-width, are removed only while removeChildren holds. A composite child is removed when
    /// it has nothing visible but still has children after its own pruning; an empty composite is
    /// kept.
    /// </summary>
    private static bool RemoveInvisible(SceneNode node, PointF min, PointF max, TransformMatrix matrix, float penHalfWidth, bool removeEmpty) {
        if (node is CompositeNode composite) {
            TransformMatrix transform = DxfEmfConverter.CombineTransform(node, matrix);
            PointF clipMin = min;
            PointF clipMax = max;
            DxfEmfConverter.ClipBounds(node, min, max, transform, out clipMin, out clipMax);
            bool removeChildren = DxfEmfConverter.ResolveRemoveEmpty(node, removeEmpty);
            float halfWidth = DxfEmfConverter.ResolveHalfPenWidth(node, penHalfWidth);
            float tolerance = DxfEmfConverter.ScaleTolerance(halfWidth, transform);
            bool hasVisible = false;
            for (int index = 0; index < composite.ChildCount(); ++index) {
                bool remove = false;
                if (composite[index] is CompositeNode) {
                    CompositeNode child = (CompositeNode)composite[index];
                    if (!DxfEmfConverter.RemoveInvisible(child, clipMin, clipMax, transform, halfWidth, removeChildren))
                        hasVisible = true;
                    else if (removeChildren && child.ChildCount() > 0)
                        remove = true;
                } else {
                    // Text in WhiteNoAlpha, or with empty bounds, is neither removed nor counted
                    // as visible.
                    if (composite[index] is TextShape2 text) {
                        if (text.Color == ArgbColor.WhiteNoAlpha)
                            continue;
                        if (text.Bounds.IsEmpty)
                            continue;
                    }
                    // The bounds start inverted, so the first point sets them; a leaf with no
                    // points keeps childMax.X at float.MinValue and so tests as outside.
                    PointF childMin = new PointF(float.MaxValue, float.MaxValue);
                    PointF childMax = new PointF(float.MinValue, float.MinValue);
                    DxfEmfConverter.GetBounds(composite[index], ref childMin, ref childMax, transform);
                    // With a clip of 0..100 in x and a tolerance of 2, a child from 101 to 110 is
                    // kept, but one from 103 to 110 is outside.
                    if (childMax.X < clipMin.X - tolerance || childMin.X > clipMax.X + tolerance || childMin.Y > clipMax.Y + tolerance || childMax.Y < clipMin.Y - tolerance) {
                        if (removeChildren)
                            remove = true;
                    } else
                        hasVisible = true;
                }
                if (remove) {
                    composite.RemoveChild(composite[index]);
                    // Steps back so that the loop checks the same index again after the removal.
                    --index;
                }
            }
            return !hasVisible;
        }
        return false;
    }

    /// <summary>
    /// A null matrix becomes identity; only an element with a RenderTransform gets a combined
    /// clone, and otherwise the parent's matrix is returned as it is.
    /// </summary>
    private static TransformMatrix CombineTransform(SceneNode node, TransformMatrix matrix) {
        if (matrix == null)
            matrix = new TransformMatrix();
        if (node is VisualElement) {
            VisualElement element = (VisualElement)node;
            if (element.RenderTransform != null) {
                TransformMatrix combined = matrix.Clone();
                combined.Multiply(element.RenderTransform);
                return combined;
            }
        }
        return matrix;
    }

    /// <summary>
    /// Intersects the given rectangle with the clip's transformed bounds: a range of 0..100 with a
    /// clip of 50..150 gives 50..100. Disjoint ranges give min greater than max, so every child
    /// then tests as outside.
    /// </summary>
    private static void ClipBounds(SceneNode node, PointF min, PointF max, TransformMatrix matrix, out PointF resultMin, out PointF resultMax) {
        if (node is VisualElement element && element.Clip != null) {
            PointF clipMin = new PointF(float.MaxValue, float.MaxValue);
            PointF clipMax = new PointF(float.MinValue, float.MinValue);
            DxfEmfConverter.GetBounds(element.Clip, ref clipMin, ref clipMax, matrix);
            float left = clipMin.X > min.X ? clipMin.X : min.X;
            float top = clipMin.Y > min.Y ? clipMin.Y : min.Y;
            float right = clipMax.X < max.X ? clipMax.X : max.X;
            float bottom = clipMax.Y < max.Y ? clipMax.Y : max.Y;
            resultMin = new PointF(left, top);
            resultMax = new PointF(right, bottom);
        } else {
            resultMin = min;
            resultMax = max;
        }
    }

    /// <summary>
    /// Widens min and max by the node's bounds after transforming them. Composites gather their
    /// children's bounds, trim them to their own clip and then merge them in; leaves transform
    /// their defining points.
    /// </summary>
    private static void GetBounds(SceneNode node, ref PointF min, ref PointF max, TransformMatrix matrix) {
        if (node is CompositeNode) {
            TransformMatrix transform = matrix;
            if (node is VisualElement element) {
                if (matrix != null && element.RenderTransform != null) {
                    transform = matrix.Clone();
                    transform.Multiply(element.RenderTransform);
                } else
                    transform = matrix ?? element.RenderTransform;
            }
            PointF childMin = new PointF(float.MaxValue, float.MaxValue);
            PointF childMax = new PointF(float.MinValue, float.MinValue);
            CompositeNode composite = (CompositeNode)node;
            for (int index = 0; index < composite.ChildCount(); ++index)
                DxfEmfConverter.GetBounds(composite[index], ref childMin, ref childMax, transform);
            PointF point1;
            PointF point2;
            DxfEmfConverter.ClipBounds(node, childMin, childMax, transform, out point1, out point2);
            // A composite with no children leaves the inverted start values, so it does not change
            // min or max.
            min.X = Math.Min(min.X, point1.X);
            min.Y = Math.Min(min.Y, point1.Y);
            max.X = Math.Max(max.X, point2.X);
            max.Y = Math.Max(max.Y, point2.Y);
        } else {
            // Text has its own RenderTransform, which is applied on top of the inherited matrix;
            // other leaves use the matrix alone.
            TransformMatrix pointTransform = matrix != null ? matrix : new TransformMatrix();
            PointF[] points = null;
            if (node is PolylineShape) {
                points = ((PolylineShape)node).Points.ToArray();
            } else if (node is BezierCurve2 bezier) {
                points = new PointF[4] {
                    bezier.Curve.StartPoint,
                    bezier.Curve.ControlPoint1,
                    bezier.Curve.ControlPoint2,
                    bezier.Curve.EndPoint
                };
            } else if (node is PictureShape picture) {
                points = new PointF[2] {
                    new PointF(picture.Origin.X, picture.Origin.Y),
                    new PointF(picture.Origin.X + picture.Size.Width, picture.Origin.Y + picture.Size.Height)
                };
            } else if (node is TextShape2 text) {
                if (text.RenderTransform != null) {
                    pointTransform = pointTransform.Clone();
                    pointTransform.Multiply(text.RenderTransform);
                }
                points = new PointF[2] {
                    new PointF(text.Bounds.X, text.Bounds.Y),
                    new PointF(text.Bounds.X + text.Bounds.Width, text.Bounds.Y + text.Bounds.Height)
                };
            }
            // Leaf types not listed above add no bounds.
            if (points != null) {
                foreach (PointF point in points) {
                    min.X = Math.Min(min.X, pointTransform.TransformPoint(point).X);
                    min.Y = Math.Min(min.Y, pointTransform.TransformPoint(point).Y);
                    max.X = Math.Max(max.X, pointTransform.TransformPoint(point).X);
                    max.Y = Math.Max(max.Y, pointTransform.TransformPoint(point).Y);
                }
            }
        }
    }

    /// <summary>
    /// A composite with a brush turns off removal for its whole subtree.
    /// </summary>
    private static bool ResolveRemoveEmpty(SceneNode node, bool removeEmpty) {
        if (node is CompositeShape shape) {
            if (shape.GetBrush() != null)
                return false;
        }
        return removeEmpty;
    }

    /// <summary>
    /// Scales the half-width by the larger absolute axis scale: width 1.5 with M11 = 2 and M22 = −3
    /// gives 4.5.
    /// </summary>
    private static float ScaleTolerance(float width, TransformMatrix matrix) {
        float num1 = Math.Abs(matrix.M11);
        float num2 = Math.Abs(matrix.M22);
        return width * (num1 > num2 ? num1 : num2);
    }

    /// <summary>
    /// A composite with a pen replaces the inherited half-width; a pen of width 3 gives 1.5.
    /// </summary>
    private static float ResolveHalfPenWidth(SceneNode node, float width) {
        if (node is CompositeShape shape) {
            if (shape.GetPen() == null)
                return width;
            return (float)shape.GetPen().GetWidth() / 2f;
        }
        return width;
    }
}
