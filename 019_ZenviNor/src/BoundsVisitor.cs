/// <summary>
/// Visitor that collects the smallest and largest coordinate values of a drawing node
/// </summary>
internal sealed class BoundsVisitor : VisualNode
{
    /// <summary>
    /// Stays false until the first value arrives, so a real value seeds the range instead of the
    /// zeros set in Initialize.
    /// </summary>
    private bool alreadyInitialized;
    /// <summary>
    /// One range is shared by every kind of value: coordinates, sizes, pen widths and scales all go
    /// into the same min and max.
    /// </summary>
    private float maxDashValue;
    private float minDashValue;

    /// <summary>
    /// Resets the range and then walks the node. GetMinValue and GetMaxValue only hold meaning
    /// after this call and while IsInitialized is true.
    /// </summary>
    public void Initialize(NodeBase5 node)
    {
        minDashValue = 0.0f;
        maxDashValue = 0.0f;
        this.alreadyInitialized = false;
        node.Visit(this);
    }

    /// <summary>
    /// Handles the node's transform and link target before it descends into the child.
    /// </summary>
    public override void Add4(VisitableNode2 node)
    {
        if (node.GetCurrent() != null)
            ProccessTransform(node.GetCurrent());

        if (node.GetValue() != null)
            ProccessTarget(node.GetValue());

        if (node.GetChild() != null)
            node.GetChild().Visit(this);
    }

    private void ProccessTarget(LinkTarget target)
    {
        IncludeRect(target.GetBounds());
    }

    /// <summary>
    /// The first value sets both ends. For a rect with top 5, left 2, right 8 and bottom 1, the
    /// first value 5 seeds both ends, and the result is min 1 and max 8.
    /// </summary>
    private void AddPoint(float value)
    {
        if (!IsInitialized())
        {
            this.alreadyInitialized = true;
            minDashValue = value;
            maxDashValue = value;
            return;
        }

        if (value < GetMinValue())
            minDashValue = value;

        if (value > GetMaxValue())
            maxDashValue = value;
    }

    /// <summary>
    /// The four edges are added as separate scalars, not as two points.
    /// </summary>
    public void IncludeRect(FloatRect rect)
    {
        AddPoint(rect.GetTop());
        AddPoint(rect.GetLeft());
        AddPoint(rect.GetRight());
        AddPoint(rect.GetBottom());
    }

    private static void ProccessTransform(Transform2 transform)
    {
    }

    /// <summary>
    /// Unlike the other containers, text visits its child first and then adds its own position and
    /// size.
    /// </summary>
    public override void VisitTextShape(TextShape text)
    {
        if (text.GetChild() != null)
            text.GetChild().Visit(this);

        if (text.GetCurrent() != null)
            ProccessTransform(text.GetCurrent());

        if (text.GetFont() != null)
            ProccessFont(text.GetFont());

        ProccessOrigin(text.GetPosition());
        ProccessSize(text.GetSize());
    }

    private static void ProccessFont(TextFont2 font)
    {
    }

    /// <summary>
    /// The pen width is added to the range alongside the coordinates.
    /// </summary>
    public override void Add2(ShapeGroup group)
    {
        if (group.GetCurrent() != null)
            ProccessTransform(group.GetCurrent());

        if (group.GetPen() != null)
            ProccessPen(group.GetPen());

        if (group.GetPaint() != null)
            ProccessBrush(group.GetPaint());

        if (group.GetChild() != null)
            group.GetChild().Visit(this);
    }

    /// <summary>
    /// Brushes that are not TransformedElement add nothing. Linear gradients add their bounds
    /// rectangle, path gradients add the focus point and walk the path data, and other kinds stop
    /// after the transform.
    /// </summary>
    private void ProccessBrush(Brush3 brush)
    {
        TransformedElement transformed = brush as TransformedElement;
        if (transformed == null)
            return;

        ProccessTransform(transformed.GetTransform());
        BrushType3 kind = brush.GetKind();
        if (kind == BrushType3.LinearGradient)
        {
            LinearGradientFill linear = (LinearGradientFill)brush;
            IncludeRect(linear.GetBounds());
            return;
        }

        if (kind != BrushType3.PathGradient)
            return;

        PathGradientFill pathGradient = (PathGradientFill)brush;
        ProccessOrigin((Vector3D2)pathGradient.GetFocusPoint());
        pathGradient.GetPathData().Visit(this);
    }

    private void ProccessPen(PenSettings pen)
    {
        AddPoint(pen.GetWidth());
    }

    /// <summary>
    /// Each point adds its X and then its Y.
    /// </summary>
    public override void SetTarget(PointSequence3 sequence)
    {
        for (int n = 0; n < sequence.GetPoints().Count; n++)
        {
            ProccessOrigin(sequence.GetPoints()[n]);
        }
    }

    private void ProccessOrigin(Vector3D2 point)
    {
        AddPoint((float)point.GetX());
        AddPoint((float)point.GetY());
    }

    /// <summary>
    /// All four Bezier control values are added, so the range covers the handles as well as the end
    /// points.
    /// </summary>
    public override void SetSource(BezierSegment segment)
    {
        ProccessOrigin(segment.GetCurve().GetStartHandle());
        ProccessOrigin(segment.GetCurve().GetEndHandle());
        ProccessOrigin(segment.GetCurve().GetEndPoint());
        ProccessOrigin(segment.GetCurve().GetStartPoint());
    }

    /// <summary>
    /// The link target is optional, but the origin and size are always added.
    /// </summary>
    public override void SetParent(BitmapTexture texture)
    {
        if (texture.GetValue() != null)
            ProccessTarget(texture.GetValue());

        ProccessOrigin(texture.GetOrigin());
        ProccessSize(texture.GetSize());
    }

    private void ProccessSize(FloatPoint size)
    {
        AddPoint(size.GetX());
        AddPoint(size.GetY());
    }

    public override void VisitIxs(LayerReference layer)
    {
        ProccessOrigin(layer.GetVisibility());
    }

    public override void VisitBab(ModedLabel label)
    {
        ProccessOrigin(label.GetMode());
    }

    /// <summary>
    /// GetBounds gives a point used as the origin, and GetLocation gives a pair added as a size.
    /// </summary>
    public override void VisitBuf(TextBlock block)
    {
        ProccessOrigin(block.GetBounds());
        ProccessSize(block.GetLocation());
    }

    public override void VisitTbs(ScaledItem2 item)
    {
        ProccessOrigin(item.GetBounds());
        AddPoint(item.GetScale());
    }

    public override void VisitAbll(AxisLabelBlock block)
    {
        ProccessOrigin(block.GetBounds());
    }

    /// <summary>
    /// Returning true lets every node be visited.
    /// </summary>
    public override bool ShouldVisit(VisitableNode3 node)
    {
        return true;
    }

    public float GetMaxValue() => this.maxDashValue;
    public float GetMinValue() => this.minDashValue;
    public bool IsInitialized() => this.alreadyInitialized;
}
