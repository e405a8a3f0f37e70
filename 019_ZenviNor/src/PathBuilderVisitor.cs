/*
 * Computes the bounding rectangle of a visual tree by visiting it. Two stacks are pushed on entry
 * to a node and popped on exit, so Add and Remove calls must pair up. One stack holds the composed
 * transforms and the other holds the half stroke widths of groups. Each visited shape, point,
 * curve or label adds its rectangle: inflated, then transformed, then merged into the running
 * bounds. Build resets those bounds and starts the visit.
 */
using System.Collections;

internal sealed class PathBuilderVisitor : VisualNode
{
  private CurveBoundsCalculator boundsCalculator;
  private FloatRect bounds;
  private bool hasBounds;
  private Stack strokeInflations = new Stack();
  private Stack transforms = new Stack();

  public PathBuilderVisitor()
  {
  }

  public override void Add5(ToleranceValue node)
  {
  }

  public override void Remove5(ToleranceValue node)
  {
  }

  public override void Add4(VisitableNode2 node) => this.PushTransform(node);

  private void PushTransform(IHistoryEntry entry)
  {
    // A node without a transform gets a new default Transform2, so the stack still gets one entry
    // to pop.
    Transform2 transform = entry.GetCurrent();
    if (transform == null)
      transform = new Transform2();
    if (this.transforms.Count > 0)
    {
      Transform2 parent = (Transform2) this.transforms.Peek();
      // The clone leaves the node's own transform unchanged. Appending the parent applies the
      // child transform first and the parent second, so the top of the stack always maps to the
      // outermost space.
      Transform2 combined = transform.Clone();
      combined.Multiply(parent, MatrixOrder.Append);
      this.transforms.Push((object) combined);
    }
    else
      this.transforms.Push((object) transform);
  }

  public override void Remove4(VisitableNode2 node) => this.PopTransform();

  private void PopTransform()
  {
    this.transforms.Pop();
  }

  public override void VisitTextShape(TextShape shape)
  {
    // The text shape's transform applies only to its own box, so it is pushed and popped around
    // that one rectangle.
    this.PushTransform(shape);
    this.AddBounds(shape.GetBoundingBox());
    this.PopTransform();
  }

  public override void Add2(ShapeGroup group)
  {
    this.PushTransform(group);
    if (group.GetStroke() != null)
      this.strokeInflations.Push((object) ((float) group.GetStroke().GetWidth() / 2f));
    else
      this.strokeInflations.Push((object) 0.0f);
  }

  public override void Remove2(ShapeGroup group)
  {
    // The inflation is popped before the transform, reversing the order of Add2.
    this.strokeInflations.Pop();
    this.PopTransform();
  }

  public override void Add3(PathGeometry3 geometry)
  {
  }

  public override void Remove3(PathGeometry3 geometry)
  {
  }

  public override void SetTarget(PointSequence3 sequence)
  {
    foreach (Vector3D2 point in sequence.GetPoints())
      this.AddBounds(point);
  }

  public override void SetSource(BezierSegment segment) => this.AddBounds(this.GetBoundsCalculator().ComputeBounds(segment));

  public override void SetParent(BitmapTexture texture) => this.AddBounds(texture.BuildPlacement());

  public override void VisitIxs(LayerReference layer) => this.AddBounds(layer.GetVisibility());

  public override void VisitBab(ModedLabel label) => this.AddBounds(label.GetMode());

  public override void VisitBuf(TextBlock block)
  {
    this.AddBounds(block.BuildShape());
  }

  public override void VisitTbs(ScaledItem2 item)
  {
    this.AddBounds(item.BuildShape());
  }

  public override void VisitAbll(AxisLabelBlock block)
  {
    this.AddBounds(block.BuildShape());
  }

  public override void VisitOju(VisitableObject item)
  {
    this.AddBounds(item.BuildShape());
  }

  public override void VisitIgr(FontLabel label)
  {
    this.AddBounds(label.BuildShape());
  }

  public override bool ShouldVisit(VisitableNode3 node) => true;

  public FloatRect Build(NodeBase5 root)
  {
    // The bounds are reset but the stacks are not, so any stack entries left unpopped from an
    // earlier visit would still apply.
    this.bounds = FloatRect.Empty;
    this.hasBounds = false;
    if (root == null)
      return FloatRect.Empty;
    root.Visit(this);
    // The result is Empty when no node added a rectangle.
    return this.bounds;
  }

  private void AddBounds(FloatRect rect)
  {
    if (this.strokeInflations.Count > 0)
    {
      float inflation = (float) this.strokeInflations.Peek();
      // Inflation happens before the transform, so the stroke margin is scaled with the shape.
      rect = FloatRect.Inflate(rect, inflation, inflation);
    }
    if (this.transforms.Count > 0)
      rect = ((Transform2) this.transforms.Peek()).TransformRect(rect);
    // The first rectangle replaces the bounds instead of joining them, so the initial Empty value
    // is never merged in.
    if (this.hasBounds)
    {
      this.bounds = FloatRect.Union(this.bounds, rect);
    }
    else
    {
      this.bounds = rect;
      this.hasBounds = true;
    }
  }

  /// <summary>
  /// A point counts as a zero-size rectangle at its location.
  /// </summary>
  private void AddBounds(Vector3D2 point) => this.AddBounds(new FloatRect(point.ToPointF(), FloatPoint.Empty));

  private CurveBoundsCalculator GetBoundsCalculator()
  {
    if (this.boundsCalculator == null)
      this.boundsCalculator = new CurveBoundsCalculator();
    return this.boundsCalculator;
  }
}
