/*
 * Turns a Garmenix page into SymbolScope groups of flattened point figures, each paired with the
 * stroke and fill style in effect. ConvertPage wraps the page's children in one extra canvas, then
 * visits the tree. Nested transforms and styles are kept on stacks, while curve and polyline nodes
 * are transformed and tessellated into BezierPathBuilder. Every begin or end of a page, canvas or
 * path closes the accumulated figures into a scope before the transform or style changes. Glyph
 * runs are rebuilt as paths and visited the same way. PreparePage resets the stacks, but scopes
 * keeps growing across ConvertPage calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelneNo.ImageOptions;
using Aspose.Rendering;

[Label]
internal sealed class DxfPageConverter2 : RenderVisitor
{
    /// <summary>
    /// Transforms of enclosing canvases and paths, outermost first; currentTransform is recomputed
    /// from this list on every push and pop.
    /// </summary>
    private List<Transform2D> transforms;

    /// <summary>
    /// Closed flag of each open figure; the bottom false entry covers geometry outside any figure.
    /// </summary>
    private Stack<bool> closedFlags;

    /// <summary>
    /// Style pairs of nested paths; the bottom entry is the default pushed in PreparePage.
    /// </summary>
    private Stack<ObjectPair> styles;

    private BezierPathBuilder pathBuilder = new BezierPathBuilder();

    private List<SymbolScope> scopes = new List<SymbolScope>();

    private Transform2D currentTransform = new Transform2D();

    private readonly DxfOptions options;

    private bool isConvertingGlyphs;

    public DxfPageConverter2(DxfOptions options)
    {
        this.options = options;
    }

    /// <summary>
    /// A StringFlagException ends the visit quietly, and the scopes built so far are returned.
    /// Entries are null wherever a flush found no figures.
    /// </summary>
    public SymbolScope[] ConvertPage(GarmenixPage page)
    {
        PreparePage(page);
        try
        {
            page.Visit(this);
        }
        catch (StringFlagException)
        {
        }
        return scopes.ToArray();
    }

    public override void BeginPage(GarmenixPage page)
    {
    }

    public override void EndPage(GarmenixPage page)
    {
        // Every begin and end hook flushes first, so geometry gathered so far is grouped with the
        // style and transform that were current while it was added.
        scopes.Add(pathBuilder.Build(currentTransform, styles.Peek(), closedFlags.Peek()));
    }

    public override void BeginCanvas(GarmenixCanvas canvas)
    {
        scopes.Add(pathBuilder.Build(currentTransform, styles.Peek(), closedFlags.Peek()));
        if (canvas.akwu() != null)
        {
            PushTransform(canvas.akwu());
        }
    }

    public override void EndCanvas(GarmenixCanvas canvas)
    {
        scopes.Add(pathBuilder.Build(currentTransform, styles.Peek(), closedFlags.Peek()));
        if (canvas.akwu() != null)
        {
            PopTransform();
        }
    }

    public override void BeginPath(GarmenixPath path)
    {
        scopes.Add(pathBuilder.Build(currentTransform, styles.Peek(), closedFlags.Peek()));
        if (path.akwu() != null)
        {
            PushTransform(path.akwu());
        }
        PushStyle(path);
    }

    public override void EndPath(GarmenixPath path)
    {
        scopes.Add(pathBuilder.Build(currentTransform, styles.Peek(), closedFlags.Peek()));
        if (path.akwu() != null)
        {
            PopTransform();
        }
        PopStyle();
    }

    public override void BeginFigure(GarmenixPathFigure figure)
    {
        // Pending segments belong to the enclosing figure, so they are flushed with that figure's
        // flag before this figure's flag is pushed.
        pathBuilder.FlushPending(closedFlags.Peek());
        closedFlags.Push(figure.IsClosed());
    }

    public override void EndFigure(GarmenixPathFigure figure)
    {
        // Flushes this figure's own segments with its flag, then restores the outer flag.
        pathBuilder.FlushPending(closedFlags.Peek());
        closedFlags.Pop();
    }

    public override void DrawSegment(GarmenixPolyLineSegment segment)
    {
        pathBuilder.AddNode(segment, currentTransform, GetBezierPointCount());
    }

    public override void DrawItem(BezierNode segment)
    {
        pathBuilder.AddNode(segment, currentTransform, GetBezierPointCount());
    }

    public override void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        // While the flag is set, GetBezierPointCount can lower the curve sampling count for text.
        isConvertingGlyphs = true;
        CreateGlyphsPath(glyphs).Visit(this);
        isConvertingGlyphs = false;
    }

    private void PreparePage(GarmenixPage page)
    {
        transforms = new List<Transform2D>();
        closedFlags = new Stack<bool>();
        styles = new Stack<ObjectPair>();
        closedFlags.Push(false);
        styles.Push(new ObjectPair(new TransformSettings(0f, ArgbColor.ColorFF000000, null), null));
        GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
        // The wrapper canvas gets a y-negating matrix offset by page.dpth(), and all of the page's
        // original children are moved under it.
        garmenixCanvas.akwv(new Transform2D(1f, 0f, 0f, -1f, 0f, page.dpth()));
        for (int i = 0; i < page.ChildCount(); i++)
        {
            garmenixCanvas.AddChild(page[i]);
        }
        page.ClearChildren();
        page.AddChild(garmenixCanvas);
    }

    private byte GetBezierPointCount()
    {
        // Text curves get 4 samples (t = 0, 1/3, 2/3, 1) unless ConvertTextBeziers is set; all
        // other curves use options.BezierPointCount.
        if (isConvertingGlyphs && !options.ConvertTextBeziers)
        {
            return 4;
        }
        return options.BezierPointCount;
    }

    private void PushStyle(GarmenixPath path)
    {
        ObjectPair current = styles.Peek();
        TransformSettings settings = current.GetFirst();
        ReferenceHolder reference = current.GetSecond();
        // A solid fill sets the reference holder and the settings colour, keeping tolerance and
        // weights. A solid stroke then replaces the settings with its width, brush and dash
        // pattern, so the stroke decides the settings. With neither, the parent's objects are
        // shared.
        if (path != null && path.ayjg() != null && path.ayjg() is SolidBrushHolder && ((SolidBrushHolder)path.ayjg()).GetBrush() != null)
        {
            reference = new ReferenceHolder(((SolidBrushHolder)path.ayjg()).GetBrush());
            settings = new TransformSettings(settings.GetTolerance(), ((SolidBrushHolder)path.ayjg()).GetBrush(), settings.GetWeights());
        }
        if (path != null && path.ayje() != null && path.ayje().GetBrush() is SolidBrushHolder && ((SolidBrushHolder)path.ayje().GetBrush()).GetBrush() != null)
        {
            settings = new TransformSettings(path.ayje().GetWidth(), ((SolidBrushHolder)path.ayje().GetBrush()).GetBrush(), path.ayje().GetDashPattern());
        }
        if (path != null && path.ayjg() != null && path.ayjg() is SolidBrushHolder && ((SolidBrushHolder)path.ayjg()).GetBrush() != null)
        {
            reference = new ReferenceHolder(((SolidBrushHolder)path.ayjg()).GetBrush());
        }
        styles.Push(new ObjectPair(settings, reference));
    }

    private void PopStyle()
    {
        styles.Pop();
    }

    private void PushTransform(Transform2D transform)
    {
        transforms.Add(transform);
        currentTransform = new Transform2D();
        // Rebuilt from identity by appending entries from the last pushed back to the first,
        // rather than multiplying the old product.
        for (int num = transforms.Count - 1; num >= 0; num--)
        {
            currentTransform.Multiply(transforms[num], MatrixOrder.Append);
        }
    }

    private void PopTransform()
    {
        // The product is rebuilt from the remaining entries, so no inverse of the removed matrix
        // is needed; an empty list gives identity.
        transforms.RemoveAt(transforms.Count - 1);
        Transform2D combined = new Transform2D();
        for (int num = transforms.Count - 1; num >= 0; num--)
        {
            combined.Multiply(transforms[num], MatrixOrder.Append);
        }
        currentTransform = combined;
    }

    private GarmenixPath CreateGlyphsPath(GarmenixGlyphs glyphs)
    {
        GarmenixPath glyphPaths = GarmenixPath.dpua(glyphs);
        PenStyle2 pen = new PenStyle2(glyphs.dpra().GetBrush(), 0f);
        BrushBase brush = null;
        if (glyphs.dpqx() is SolidBrushHolder)
        {
            brush = new SolidBrushHolder(((SolidBrushHolder)glyphs.dpqx()).GetBrush());
        }
        // Identity unless the glyphs carry a matrix; that matrix is copied component by component,
        // and the run offset from dprf() is prepended as a translation.
        Transform2D glyphTransform = new Transform2D(1f, 0f, 0f, 1f, 0f, 0f);
        if (glyphs.akwu() != null)
        {
            glyphTransform = new Transform2D(glyphs.akwu().ScaleX, glyphs.akwu().ShearY, glyphs.akwu().ShearX, glyphs.akwu().ScaleY, glyphs.akwu().OffsetX, glyphs.akwu().OffsetY);
        }
        glyphs.dprf();
        glyphTransform.Translate(glyphs.dprf().X, glyphs.dprf().Y, MatrixOrder.Prepend);
        GarmenixPath garmenixPath = new GarmenixPath();
        garmenixPath.ayjf(pen);
        garmenixPath.ayjh(brush);
        for (int i = 0; i < glyphPaths.ChildCount(); i++)
        {
            GarmenixPath glyphPath = (GarmenixPath)glyphPaths[i];
            Transform2D transform = glyphPath.akwu().Clone();
            // Each glyph's own transform is shifted vertically by minus dpqv().akei() divided by
            // its y scale, then followed by the run transform.
            transform.Translate(0f, (0f - glyphs.dpqv().akei()) / transform.ScaleY);
            transform.Multiply(glyphTransform, MatrixOrder.Append);
            GarmenixPath convertedPath = new GarmenixPath();
            convertedPath.ayjf(pen);
            convertedPath.ayjh(brush);
            for (int j = 0; j < glyphPath.ChildCount(); j++)
            {
                GarmenixPathFigure garmenixPathFigure = (GarmenixPathFigure)glyphPath[j];
                GarmenixPathFigure convertedFigure = new GarmenixPathFigure();
                // Every rebuilt figure is marked closed, whatever the source figure's flag was.
                convertedFigure.SetClosed(true);
                List<Point3D> list = new List<Point3D>();
                for (int k = 0; k < garmenixPathFigure.ChildCount(); k++)
                {
                    if (garmenixPathFigure[k] is GarmenixPolyLineSegment)
                    {
                        PointF[] segmentPoints = ((GarmenixPolyLineSegment)garmenixPathFigure[k]).dput();
                        foreach (PointF segmentPoint in segmentPoints)
                        {
                            Point3D point = (Point3D)segmentPoint;
                            list.Add(ToPoint3D(transform.TransformPoint(ToPointF(point))));
                        }
                    }
                    // At a curve the running polyline is ended at the curve start and emitted only
                    // if it has at least two points. The curve is then emitted with its four
                    // transformed points, and a new list starts at the curve end. Example: A, B
                    // then curve B..E gives polyline A, B, B, the curve, and list [E].
                    if (garmenixPathFigure[k] is BezierNode)
                    {
                        BezierNode bezierNode = (BezierNode)garmenixPathFigure[k];
                        list.Add(ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetStart())));
                        if (list.Count > 1)
                        {
                            convertedFigure.AddChild(new GarmenixPolyLineSegment(ToPointFArray(list.ToArray())));
                        }
                        list.Clear();
                        list.Add(ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetStart())));
                        list.Add(ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetControl1())));
                        list.Add(ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetControl2())));
                        list.Add(ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetEnd())));
                        convertedFigure.AddChild(new BezierNode(ToPointFArray(list.ToArray())));
                        list.Clear();
                        list.Add(ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetEnd())));
                    }
                }
                // A leftover list of one point, such as the end of a final curve, is dropped.
                if (list.Count > 1)
                {
                    convertedFigure.AddChild(new GarmenixPolyLineSegment(ToPointFArray(list.ToArray())));
                }
                convertedPath.AddChild(convertedFigure);
            }
            garmenixPath.AddChild(convertedPath);
        }
        return garmenixPath;
    }

    private Point3D ToPoint3D(PointF point)
    {
        return new Point3D(point.X, point.Y);
    }

    private PointF ToPointF(Point3D point)
    {
        return new PointF((float)point.GetX(), (float)point.GetY());
    }

    private PointF[] ToPointFArray(Point3D[] points)
    {
        PointF[] array = new PointF[points.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ToPointF(points[i]);
        }
        return array;
    }

    internal sealed class BezierPathBuilder
    {
        /// <summary>
        /// Point arrays of the current figure, one per node, joined by FlushPending.
        /// </summary>
        private List<Point3D[]> pendingSegments = new List<Point3D[]>();

        private List<ColorStopSet> figures = new List<ColorStopSet>();

        public BezierPathBuilder()
        {
        }

        /// <summary>
        /// Points are transformed into page space when added, so a later transform change leaves
        /// earlier nodes as they are. Nodes of any other type are ignored.
        /// </summary>
        public void AddNode(GarmenixNode node, Transform2D transform, byte pointCount)
        {
            if (node is BezierNode)
            {
                BezierNode bezierNode = (BezierNode)node;
                Point3D start = ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetStart()));
                Point3D control1 = ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetControl1()));
                Point3D control2 = ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetControl2()));
                Point3D end = ToPoint3D(transform.TransformPoint(bezierNode.GetCurve().GetEnd()));
                pendingSegments.Add(Tessellate(pointCount, start, control1, control2, end));
            }
            if (node is GarmenixPolyLineSegment)
            {
                GarmenixPolyLineSegment garmenixPolyLineSegment = (GarmenixPolyLineSegment)node;
                List<Point3D> list = new List<Point3D>();
                PointF[] array = garmenixPolyLineSegment.dput();
                foreach (PointF pointF in array)
                {
                    Point3D item = ToPoint3D(transform.TransformPoint(pointF));
                    list.Add(item);
                }
                pendingSegments.Add(list.ToArray());
            }
        }

        /// <summary>
        /// Concatenates all pending arrays into one figure, so a point shared by neighbouring
        /// segments appears twice. With nothing pending it does nothing.
        /// </summary>
        public void FlushPending(bool isClosed)
        {
            if (pendingSegments.Count <= 0)
            {
                return;
            }
            List<Point3D> list = new List<Point3D>();
            foreach (Point3D[] segment in pendingSegments)
            {
                foreach (Point3D item in segment)
                {
                    list.Add(item);
                }
            }
            ColorStopSet figure = new ColorStopSet(list.ToArray(), isClosed);
            figures.Add(figure);
            pendingSegments.Clear();
        }

        /// <summary>
        /// Returns null when there are no figures. Otherwise the style tolerance is multiplied in
        /// place by the smaller axis scale. Example: scaleX 2, scaleY 3 and no shear turn a
        /// tolerance of 0.5 into 1.0. Another Build with the same settings object multiplies again.
        /// </summary>
        public SymbolScope Build(Transform2D transform, ObjectPair style, bool isClosed)
        {
            FlushPending(isClosed);
            if (figures.Count > 0)
            {
                double scaleX = transform.ScaleX;
                double shearX = transform.ShearX;
                double shearY = transform.ShearY;
                double scaleY = transform.ScaleY;
                double horizontalScale = Math.Sqrt(scaleX * scaleX + shearX * shearX);
                double verticalScale = Math.Sqrt(scaleY * scaleY + shearY * shearY);
                float scale = (float)Math.Min(horizontalScale, verticalScale);
                style.GetFirst().SetTolerance(style.GetFirst().GetTolerance() * scale);
                SymbolScope result = new SymbolScope(figures.ToArray(), style);
                figures.Clear();
                return result;
            }
            return null;
        }

        private Point3D ToPoint3D(PointF point)
        {
            return new Point3D(point.X, point.Y);
        }

        private Point3D[] Tessellate(byte pointCount, Point3D start, Point3D control1, Point3D control2, Point3D end)
        {
            // Samples at t = i/(pointCount-1) with exact endpoints, so 5 gives t = 0, 0.25, 0.5,
            // 0.75, 1. With 1 the single entry ends as the end point, and 0 throws
            // IndexOutOfRangeException.
            Point3D[] array = new Point3D[pointCount];
            array[0] = new Point3D(start.GetX(), start.GetY());
            array[array.Length - 1] = new Point3D(end.GetX(), end.GetY());
            for (int i = 1; i < pointCount - 1; i++)
            {
                double t = (double)i / (double)(pointCount - 1);
                array[i] = new Point3D(CubicBezier(t, start.GetX(), control1.GetX(), control2.GetX(), end.GetX()), CubicBezier(t, start.GetY(), control1.GetY(), control2.GetY(), end.GetY()));
            }
            return array;
        }

        private double CubicBezier(double t, double p0, double p1, double p2, double p3)
        {
            // Bernstein form (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3; t 0.5 with 0, 0,
            // 1, 1 gives 0.5.
            double num = 1.0 - t;
            double num2 = t * t;
            double num3 = num * num;
            double num4 = num3 * num;
            double num5 = num2 * t;
            return p0 * num4 + p1 * (3.0 * num3 * t) + p2 * (3.0 * num * num2) + p3 * num5;
        }
    }
}
