/*
 * Scales a scene graph in place by one factor. ApplyScale stores the factor and sends the visitor
 * into the node, whose Accept calls the matching visit method for each element. Points, sizes,
 * rectangles, stroke widths, hyperlink areas and gradient geometry are multiplied by the factor,
 * and so are font point sizes when enabled. Render transforms are rewritten so they keep their
 * effect on the scaled geometry. Clip shapes and path-gradient paths are visited recursively.
 * scaledFonts is shared across the whole visit, so a font used by many shapes is handled only
 * once.
 */
using System.Collections;
using System.Drawing;

internal sealed class ScalingVisitor : ElementVisitor
{
    /// <summary>
    /// Zero until ApplyScale runs, so calling the visit methods before it would move all geometry
    /// to zero.
    /// </summary>
    private float scale;
    private bool scalePointSizes;
    /// <summary>
    /// Fonts already handled, keyed by the font object. The table is never cleared, so a second
    /// ApplyScale on the same visitor does not resize these fonts again.
    /// </summary>
    private Hashtable scaledFonts = new Hashtable();

    public ScalingVisitor()
    {
    }

    public override void VisitPaperSettings(PaperSettings Obj)
    {
    }

    public override void AddBrush(ClosedShape Obj)
    {
    }

    public void ApplyScale(SceneNode node, Resolution source, Resolution target)
    {
        // The factor is target over source, each cast to int. For example, going from 96 to 192
        // gives 2.0, and from 192 to 96 gives 0.5.
        this.ApplyScale(node, (double)(int)target / (double)(int)source);
    }

    public void ApplyScale(SceneNode node, double factor)
    {
        this.SetScale((float)factor);
        node.Accept(this);
    }

    public override void AddPath(ShapeGroup2 Obj)
    {
        if (Obj.RenderTransform != null)
        {
            this.ScaleTransform(Obj.RenderTransform);
        }

        if (Obj.GetHyperlink() != null)
        {
            Obj.SetHyperlink(this.ScaleHyperlink(Obj.GetHyperlink()));
        }

        if (Obj.Clip != null)
        {
            // A clip is itself a shape, so it is scaled by visiting it.
            Obj.Clip.Accept(this);
        }
    }

    public RectangleF ScaleRectangle(RectangleF rect)
    {
        float x = rect.X * this.GetScale();
        float y = rect.Y * this.GetScale();
        float width = rect.Width * this.GetScale();
        float height = rect.Height * this.GetScale();
        return new RectangleF(x, y, width, height);
    }

    public override void ApplyState(TextShape2 Obj)
    {
        if (Obj.Clip != null)
        {
            Obj.Clip.Accept(this);
        }

        if (Obj.RenderTransform != null)
        {
            this.ScaleTransform(Obj.RenderTransform);
        }

        if (Obj.Font != null)
        {
            this.ScaleFont(Obj.Font);
        }

        // Origin and size are read as values, so the scaled results must be assigned back.
        Obj.Origin = this.ScalePoint(Obj.Origin);
        Obj.Size = this.ScaleSize(Obj.Size);
    }

    public override void AddClip(CompositeShape Obj)
    {
        if (Obj.RenderTransform != null)
        {
            this.ScaleTransform(Obj.RenderTransform);
        }

        if (Obj.GetPen() != null)
        {
            this.ScaleStroke(Obj.GetPen());
        }

        if (Obj.GetBrush() != null)
        {
            this.ScaleBrush(Obj.GetBrush());
        }

        if (Obj.Clip != null)
        {
            Obj.Clip.Accept(this);
        }
    }

    public override void ApplyOperation(PolylineShape Obj)
    {
        for (int i = 0; i < Obj.Points.Count; i++)
        {
            Obj.Points[i] = this.ScalePoint(Obj.Points[i]);
        }
    }

    public override void ApplyFilter(BezierCurve2 Obj)
    {
        var curve = Obj.Curve;
        // default(BezierCurve3) is used as a usable instance, so the curve is a value type. The
        // four points are set on a fresh value and the whole curve is assigned back, because
        // editing fields of Obj.Curve would only change a copy.
        var newCurve = default(BezierCurve3);
        newCurve.ControlPoint1 = this.ScalePoint(curve.ControlPoint1);
        newCurve.ControlPoint2 = this.ScalePoint(curve.ControlPoint2);
        newCurve.EndPoint = this.ScalePoint(curve.EndPoint);
        newCurve.StartPoint = this.ScalePoint(curve.StartPoint);
        Obj.Curve = newCurve;
    }

    public override void ApplyStyle(PictureShape Obj)
    {
        if (Obj.Hyperlink != null)
        {
            Obj.Hyperlink = this.ScaleHyperlink(Obj.Hyperlink);
        }

        Obj.Origin = this.ScalePoint(Obj.Origin);
        Obj.Size = this.ScaleSize(Obj.Size);
    }

    public override void VisitBnf(OutlineAnchor Obj)
    {
        Obj.Origin = this.ScalePoint(Obj.Origin);
    }

    public override void VisitHeadingElement(HeadingElement Obj)
    {
        Obj.Origin = this.ScalePoint(Obj.Origin);
    }

    public override void VisitCag(TextField Obj)
    {
        Obj.Origin = this.ScalePoint(Obj.Origin);
        Obj.Size = this.ScaleSize(Obj.Size);
    }

    public override void VisitLabeledShape(LabeledShape Obj)
    {
        Obj.Origin = this.ScalePoint(Obj.Origin);
        Obj.Size *= this.GetScale();
    }

    public override void VisitAnt(DropDownField Obj)
    {
        Obj.Origin = this.ScalePoint(Obj.Origin);
    }

    public override bool ShouldDescendGr(TaggedNode Obj)
    {
        return true;
    }

    private Hyperlink2 ScaleHyperlink(Hyperlink2 link)
    {
        RectangleF rect = this.ScaleRectangle(link.GetActiveRectangle());
        // Only the active rectangle is scaled; the new link keeps the same target.
        return new Hyperlink2(rect, link.GetTarget());
    }

    private void ScaleTransform(TransformMatrix matrix)
    {
        // Appends a scale by s and prepends a scale by 1/s, so the matrix acts on scaled
        // coordinates. With s = 2, a translation by (10, 0) becomes (20, 0), while a pure rotation
        // or a pure scale is unchanged.
        matrix.Scale(this.GetScale(), this.GetScale(), System.Drawing.Drawing2D.MatrixOrder.Append);
        matrix.Scale((float)(1d / this.GetScale()), (float)(1d / this.GetScale()), System.Drawing.Drawing2D.MatrixOrder.Prepend);
    }

    private void ScaleFont(FontSpec font)
    {
        // The font is recorded even when scalePointSizes is false, so it is never revisited during
        // this visitor's lifetime.
        if (!this.scaledFonts.Contains(font))
        {
            this.scaledFonts.Add(font, font);
            if (this.scalePointSizes)
            {
                font.SizePoints *= this.GetScale();
            }
        }
    }

    private void ScaleBrush(BrushDescriptor brush)
    {
        var transformable = brush as TransformableBrush;
        if (transformable == null)
        {
            return;
        }

        this.ScaleTransform(transformable.GetTransform());
        // Beyond the transform, only linear gradients (their rectangle) and path gradients (their
        // centre and path) get more scaling. Both casts rely on the brush type matching the
        // brush's class.
        FillType type = brush.GetBrushType();
        if (type != FillType.LinearGradient)
        {
            if (type != FillType.PathGradient)
            {
                return;
            }
        }
        else
        {
            LinearGradientFill grad = (LinearGradientFill)brush;
            grad.SetRectangle(this.ScaleRectangle(grad.GetRectangle()));
            return;
        }

        PathGradientBrushData path = (PathGradientBrushData)brush;
        path.CenterPoint = this.ScalePoint(path.CenterPoint);
        path.Path.Accept(this);
    }

    private void ScaleStroke(StrokeStyle stroke)
    {
        float width = stroke.GetWidth();
        // The width grows with the factor: width 1.5 at factor 2 becomes 3.
        stroke.SetWidth(width * this.GetScale());
    }

    private PointF ScalePoint(PointF point)
    {
        float x = point.X * this.GetScale();
        float y = point.Y * this.GetScale();
        return new PointF(x, y);
    }

    private System.Drawing.SizeF ScaleSize(System.Drawing.SizeF size)
    {
        float width = size.Width * this.GetScale();
        float height = size.Height * this.GetScale();
        return new System.Drawing.SizeF(width, height);
    }

    public bool GetScalePointSizes()
    {
        return this.scalePointSizes;
    }

    public void SetScalePointSizes(bool value)
    {
        this.scalePointSizes = value;
    }

    private float GetScale()
    {
        return this.scale;
    }

    private void SetScale(float value)
    {
        this.scale = value;
    }
}
