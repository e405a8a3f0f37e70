/*
 * Models a vector shape as a node whose children are paths or nested shapes. It can also carry a
 * pen style, brush fill, transform, clip shape, fill mode and bounds. Factory methods build the
 * child paths for Bézier curves, ellipses, rectangles, lines and polygons. Accept either visits
 * the shape plainly or, for gradient and raster fills, routes it through a DrawingGroup holding a
 * generated gradient drawing. WriteTo serializes the transform, the clip's children and the
 * shape's own children between markers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

internal sealed class ShapeElement4 : GraphicNode, IRenderable {
    /// <summary>
    /// Starts as Empty and is read by Accept when a linear gradient or raster brush is converted,
    /// so it should be set through SetBounds before visiting such a fill.
    /// </summary>
    private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
    private BorderPen style;
    private System.Drawing.Brush fill;
    private Matrix transform;
    /// <summary>
    /// Another shape whose children WriteTo emits inside the clip markers.
    /// </summary>
    private ShapeElement4 clip;
    private FillMode fillMode;

    [SpecialName]
    public Matrix GetTransform() {
        return this.transform;
    }

    [SpecialName]
    public ShapeElement4 GetClip() {
        return this.clip;
    }

    [SpecialName]
    public bool HasStyle() {
        return (this.GetStyle() != null);
    }

    /// <summary>
    /// A visitor whose IsReadOnly() is true skips the fill check and always gets the plain begin,
    /// children, end visit.
    /// </summary>
    public override void Accept(ReportVisitor visitor) {
        if (this.CanAccept(visitor)) {
            System.Drawing.Brush brush = this.GetFill();
            // Linear gradients are swapped out only for visitors that are not a ContainerShape,
            // while BlendSource and BrushSource fills are swapped for any visitor. A
            // LinearGradientBrush under a ContainerShape therefore takes the plain path below.
            if ((brush != null) && (((brush is LinearGradientBrush) && !(visitor is ContainerShape)) || ((brush is BlendSource) || (brush is BrushSource)))) {
                DrawingGroup gradient;
                if (brush is LinearGradientBrush) {
                    gradient = GradientPainter.FromLinearGradient((LinearGradientBrush) brush, this.GetBounds());
                }
                else if (brush is BlendSource) {
                    gradient = GradientPainter.FromGradientBlend((BlendSource) brush);
                }
                else {
                    gradient = GradientPainter.RasterizeBrush((BrushSource) brush, this.GetBounds());
                }
                // The shape goes to a new group through put, and the gradient drawing receives
                // this shape's transform and is added with aroh. The group is then visited in
                // place of the shape, and the return stops the plain visit from running too.
                DrawingGroup group = new DrawingGroup();
                group.put(this);
                gradient.put(this.GetTransform());
                group.aroh(gradient);
                group.Accept(visitor);
                return;
            }
        }
        visitor.VisitBegin(this);
        base.Accept(visitor);
        visitor.VisitEnd(this);
    }

    public ShapeElement4() {
    }

    public ShapeElement4(BorderPen style) {
        this.style = style;
    }

    /// <summary>
    /// Starts with one rectangular path child, as CreateFromRectangle does.
    /// </summary>
    public ShapeElement4(System.Drawing.RectangleF rectangle) {
        this.aroh((IDrawable) PathCollection.FromRectangle(rectangle));
    }

    public BorderPen GetStyle() {
        return this.style;
    }

    public void SetStyle(BorderPen style) {
        this.style = style;
    }

    public System.Drawing.Brush GetFill() {
        return this.fill;
    }

    public void SetFill(System.Drawing.Brush fill) {
        this.fill = fill;
    }

    [SpecialName]
    public void SetTransform(Matrix transform) {
        this.transform = transform;
    }

    [SpecialName]
    public void SetClip(ShapeElement4 clip) {
        this.clip = clip;
    }

    public FillMode GetFillMode() {
        return this.fillMode;
    }

    public void SetFillMode(FillMode fillMode) {
        this.fillMode = fillMode;
    }

    private bool CanAccept(ReportVisitor visitor) {
        return (!visitor.IsReadOnly());
    }

    /// <summary>
    /// Only PathCollection children count as group nodes.
    /// </summary>
    protected override bool IsGroupNode(IDrawable item) {
        return (item is PathCollection);
    }

    public static ShapeElement4 CreateBezier(System.Drawing.PointF start, System.Drawing.PointF control, System.Drawing.PointF end) {
        ShapeElement4 result = new ShapeElement4();
        PathCollection path = new PathCollection();
        path.IsClosed(true);
        result.aroh((IDrawable) path);
        // Coordinates are packed as x,y pairs in start, control, end order into a closed path.
        BezierCurve curve = new BezierCurve(new float[] { start.X, start.Y, control.X, control.Y, end.X, end.Y });
        path.aroh((IDrawable) curve);
        return result;
    }

    public static ShapeElement4 CreateEllipse(System.Drawing.RectangleF rectangle) {
        // The offset on each axis is size × 0.2761424, which is half the size × 0.5522848. For
        // example, a rectangle at 0,0 sized 100 × 50 gives offset (27.61, 13.81) and center (50,
        // 25).
        float factor = 0.2761424f;
        ShapeElement4 result = new ShapeElement4();
        PathCollection path = new PathCollection();
        path.IsClosed(true);
        result.aroh((IDrawable) path);
        System.Drawing.PointF offset = new System.Drawing.PointF(rectangle.Width * factor, rectangle.Height * factor);
        System.Drawing.PointF center = new System.Drawing.PointF(rectangle.Left + (rectangle.Width / 2f), rectangle.Top + (rectangle.Height / 2f));
        // Thirteen points run from the left middle over the top, right and bottom back to the left
        // middle, so point 12 equals point 0. In the 100 × 50 example, points 0 to 3 are (0, 25),
        // (0, 11.19), (22.39, 0) and (50, 0).
        System.Drawing.PointF[] points = new System.Drawing.PointF[13];
        points[0].X = rectangle.Left;
        points[1].X = rectangle.Left;
        points[11].X = rectangle.Left;
        points[12].X = rectangle.Left;
        points[5].X = rectangle.Right;
        points[6].X = rectangle.Right;
        points[7].X = rectangle.Right;
        points[2].X = center.X - offset.X;
        points[10].X = center.X - offset.X;
        points[4].X = center.X + offset.X;
        points[8].X = center.X + offset.X;
        points[3].X = center.X;
        points[9].X = center.X;
        points[2].Y = rectangle.Top;
        points[3].Y = rectangle.Top;
        points[4].Y = rectangle.Top;
        points[8].Y = rectangle.Bottom;
        points[9].Y = rectangle.Bottom;
        points[10].Y = rectangle.Bottom;
        points[7].Y = center.Y + offset.Y;
        points[11].Y = center.Y + offset.Y;
        points[1].Y = center.Y - offset.Y;
        points[5].Y = center.Y - offset.Y;
        points[0].Y = center.Y;
        points[12].Y = center.Y;
        points[6].Y = center.Y;
        // i takes the values 0, 3, 6 and 9, and each segment uses points i to i + 3. Neighbouring
        // segments therefore share an end point, and the four segments close the outline.
        for (int i = 0; i < 12; i += 3) {
            PointQuad quad = new PointQuad();
            quad.TopLeft(points[i]);
            quad.TopRight(points[i + 1]);
            quad.BottomLeft(points[i + 2]);
            quad.BottomRight(points[i + 3]);
            BezierSegment segment = new BezierSegment(quad);
            path.aroh((IDrawable) segment);
        }
        return result;
    }

    public static ShapeElement4 CreateFromRectangle(System.Drawing.RectangleF rectangle) {
        ShapeElement4 result = new ShapeElement4();
        result.aroh((IDrawable) PathCollection.FromRectangle(rectangle));
        return result;
    }

    public static ShapeElement4 CreateLine(System.Drawing.PointF start, System.Drawing.PointF end) {
        ShapeElement4 result = new ShapeElement4();
        result.aroh((IDrawable) PathCollection.FromSegment(start, end));
        return result;
    }

    public static ShapeElement4 CreatePolygon(System.Drawing.PointF[] points, bool closed) {
        ShapeElement4 result = new ShapeElement4();
        result.aroh((IDrawable) PathCollection.FromPoints(points, closed));
        return result;
    }

    /// <summary>
    /// aroh() serves as the child count here, and only the last child decides. Nested shapes are
    /// asked recursively, and an empty shape or any other type of last child gives false.
    /// </summary>
    public bool IsClosed() {
        if (this.aroh() != 0) {
            IDrawable last = this[this.aroh() - 1];
            PathCollection path = last as PathCollection;
            if (path != null) {
                return path.IsClosed();
            }
            ShapeElement4 shape = last as ShapeElement4;
            if (shape != null) {
                return shape.IsClosed();
            }
        }
        return false;
    }

    public System.Drawing.RectangleF GetBounds() {
        return this.bounds;
    }

    public void SetBounds(System.Drawing.RectangleF bounds) {
        this.bounds = bounds;
    }

    /// <summary>
    /// Writes an opening marker, then the transform when one is set, then the clip's children
    /// between their own markers. It ends with this shape's children and a closing marker.
    /// </summary>
    public override void WriteTo(System.IO.TextWriter writer) {
        writer.WriteLine(StringPool.Lookup(-187857271));
        if (this.transform != null) {
            // Matrix.Elements yields the six affine values m11, m12, m21, m22, dx and dy, written
            // in that order with one separator string between each pair.
            writer.WriteLine(string.Concat(StringPool.Lookup(-187856907), this.transform.Elements[0].ToString(), StringPool.Lookup(-187725979), this.transform.Elements[1].ToString(), StringPool.Lookup(-187725979), this.transform.Elements[2].ToString(), StringPool.Lookup(-187725979), this.transform.Elements[3].ToString(), StringPool.Lookup(-187725979), this.transform.Elements[4].ToString(), StringPool.Lookup(-187725979), this.transform.Elements[5].ToString(), StringPool.Lookup(-187856902)));
        }
        if (this.clip != null) {
            writer.WriteLine(StringPool.Lookup(-187857255));
            // Only the clip's children are written, not the clip's own transform or clip.
            IEnumerator enumerator = this.clip.aroi().GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    ((IDrawable) enumerator.Current).WriteTo(writer);
                }
            }
            finally {
                // Disposes the enumerator when it supports IDisposable, as foreach would.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null) {
                    disposable.Dispose();
                }
            }
            writer.WriteLine(StringPool.Lookup(-187852436));
        }
        IEnumerator childEnumerator = this.aroi().GetEnumerator();
        try {
            while (childEnumerator.MoveNext()) {
                ((IDrawable) childEnumerator.Current).WriteTo(writer);
            }
        }
        finally {
            IDisposable childDisposable = childEnumerator as IDisposable;
            if (childDisposable != null) {
                childDisposable.Dispose();
            }
        }
        writer.WriteLine(StringPool.Lookup(-187852430));
    }
}
