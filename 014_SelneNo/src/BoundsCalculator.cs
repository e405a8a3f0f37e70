/*
 * Measures the area a scene node and its children cover by visiting them and growing one
 * rectangle. MeasureBounds resets the result and hands this visitor to the node, so visit calls
 * arrive here. Leaf elements pass a rectangle or point to AttachBounds, which widens it by the
 * current half stroke width, maps it through the current accumulated transform and unions it into
 * the result. Groups, text shapes and clip shapes push onto the transform stack, and clip shapes
 * also push a half stroke width, popping on their matching remove call. Polylines and Bézier
 * curves also record their last point for GetCurrentPoint.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BoundsCalculator : ElementVisitor
{
    private BezierBounds bezierBounds;
    private RectangleF bounds;
    private bool hasBounds;
    private PointF lastPos;
    /// <summary>
    /// Holds one boxed float per open clip shape: half its pen width, or 0 when it has no pen. Only
    /// the top value is applied.
    /// </summary>
    private Stack strokeWidths = new Stack();
    /// <summary>
    /// The top entry is the product of every open element's transform, so an area only ever needs
    /// the top matrix applied.
    /// </summary>
    private Stack transformMatrices = new Stack();

    public BoundsCalculator()
    {
    }

    /// <summary>
    /// Gets current position.
    /// </summary>
    public PointF GetCurrentPoint()
    {
        BoundsCalculator me = this;
        return me.lastPos;
    }

    /// <summary />
    public override void EnterPaperSettings(PaperSettings obj)
    {
    }

    /// <summary />
    public override void LeavePaperSettings(PaperSettings obj)
    {
    }

    /// <summary />
    public override void AddPath(ShapeGroup2 obj)
    {
        PushTransform(obj);
    }

    private void PushTransform(IClipState state)
    {
        TransformMatrix matrix = state.RenderTransform;
        // An element with no RenderTransform still pushes a new TransformMatrix, so every push
        // keeps a matching pop.
        if (matrix == null)
        {
            matrix = new TransformMatrix();
        }

        // With an open parent, a clone of the element's matrix is multiplied by the parent's
        // accumulated matrix with MatrixOrder.Append, and the element's own RenderTransform object
        // is not the one multiplied.
        if (this.transformMatrices.Count > 0)
        {
            TransformMatrix parent = (TransformMatrix)this.transformMatrices.Peek();
            TransformMatrix combined = matrix.Clone();
            combined.Multiply(parent, MatrixOrder.Append);
            this.transformMatrices.Push(combined);
            return;
        }

        this.transformMatrices.Push(matrix);
    }

    /// <summary />
    public override void RemovePath(ShapeGroup2 obj)
    {
        PopTransform();
    }

    private void PopTransform()
    {
        this.transformMatrices.Pop();
    }

    /// <summary />
    public override void ApplyState(TextShape2 obj)
    {
        // A text shape's transform wraps only its own bounds and is popped straight away, leaving
        // the stack as it was.
        PushTransform(obj);
        AttachBounds(obj.Bounds);
        PopTransform();
    }

    /// <summary />
    public override void AddClip(CompositeShape obj)
    {
        PushTransform(obj);
        if (obj.GetPen() != null)
        {
            // Half the pen width is stored because AttachBounds inflates every side by it: a pen
            // of width 4 turns a 10×10 box at (0,0) into 14×14 at (-2,-2).
            this.strokeWidths.Push(obj.GetPen().GetWidth() / 2f);
            return;
        }

        this.strokeWidths.Push(0f);
    }

    /// <summary />
    public override void RemoveClip(CompositeShape obj)
    {
        // Pops in the reverse order of AddClip. An unmatched call makes Stack.Pop throw
        // InvalidOperationException.
        this.strokeWidths.Pop();
        PopTransform();
    }

    /// <summary />
    public override void AddBrush(ClosedShape obj)
    {
    }

    /// <summary />
    public override void RemoveBrush(ClosedShape obj)
    {
    }

    /// <summary />
    public override void ApplyOperation(PolylineShape obj)
    {
        // Each vertex is added as a zero-size rectangle. lastPos ends as the final vertex, and an
        // empty polyline leaves it unchanged.
        foreach (PointF point in obj.Points)
        {
            AttachBounds(point);
            lastPos = point;
        }
    }

    /// <summary />
    public override void ApplyFilter(BezierCurve2 obj)
    {
        RectangleF curveBounds = GetBezierBounds().GetBounds(obj);
        AttachBounds(curveBounds);
        lastPos = obj.Curve.EndPoint;
    }

    /// <summary />
    public override void ApplyStyle(PictureShape obj)
    {
        AttachBounds(obj.Bounds);
    }

    /// <summary />
    public override void VisitBnf(OutlineAnchor obj)
    {
        AttachBounds(obj.Origin);
    }

    /// <summary />
    public override void VisitHeading(HeadingElement obj)
    {
        AttachBounds(obj.Origin);
    }

    /// <summary />
    public override void VisitCag(TextField obj)
    {
        AttachBounds(obj.BoundingBox);
    }

    /// <summary />
    public override void VisitLabeledShape(LabeledShape obj)
    {
        AttachBounds(obj.BoundingBox);
    }

    /// <summary />
    public override void VisitAnt(DropDownField obj)
    {
        AttachBounds(obj.BoundingBox);
    }

    /// <summary />
    public override void VisitLzl(ConditionalAcceptor obj)
    {
        AttachBounds(obj.BoundingBox);
    }

    /// <summary />
    public override void VisitTextAnnotation(TextAnnotation obj)
    {
        AttachBounds(obj.BoundingBox);
    }

    /// <summary />
    public override bool ShouldDescendGr(TaggedNode obj)
    {
        return true;
    }

    /// <summary>
    /// Calculates the bounds of the node and its children.
    /// </summary>
    public RectangleF MeasureBounds(SceneNode node)
    {
        // Only the result is reset here. The stacks rely on balanced add and remove calls. A null
        // node, or one whose visit reports nothing, gives RectangleF.Empty.
        bounds = RectangleF.Empty;
        hasBounds = false;
        if (node == null)
        {
            return RectangleF.Empty;
        }

        node.Accept(this);
        return bounds;
    }

    private void AttachBounds(RectangleF area)
    {
        // Inflation comes before the transform, so the stroke margin is scaled and moved together
        // with the shape.
        if (this.strokeWidths.Count > 0)
        {
            float strokeDelta = (float)this.strokeWidths.Peek();
            area = RectangleF.Inflate(area, strokeDelta, strokeDelta);
        }

        if (this.transformMatrices.Count > 0)
        {
            area = ((TransformMatrix)this.transformMatrices.Peek()).TransformRect(area);
        }

        // hasBounds keeps the first area from being unioned with RectangleF.Empty, which would
        // pull the origin (0,0) into the result.
        if (hasBounds)
        {
            bounds = RectangleF.Union(bounds, area);
            return;
        }

        bounds = area;
        hasBounds = true;
    }

    private void AttachBounds(PointF point)
    {
        // A point becomes a zero-size rectangle, so the union stretches just far enough to cover
        // it.
        AttachBounds(new RectangleF(point, SizeF.Empty));
    }

    private BezierBounds GetBezierBounds()
    {
        if (bezierBounds == null)
        {
            bezierBounds = new BezierBounds();
        }

        return bezierBounds;
    }
}
