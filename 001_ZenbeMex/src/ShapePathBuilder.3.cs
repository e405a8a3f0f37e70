/*
 * Builds a ShapeGroup by visiting each element of source.clix() and adding a rebuilt DrawingShape
 * for every shape met, with the points of its PathShape3 and BezierSegment2 geometry mapped
 * through TransformPoint. currentIndex picks the path, length and size belonging to the element
 * being visited, and shapeBounds is reset per shape. CanHandle and CanProcess append to the figure
 * most recently started by CanAccept, so figure callbacks must come before their segments.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

#nullable disable
internal sealed class ShapePathBuilder : INodeVisitor2, IAcceptanceRule
{
  private PathFigure currentFigure;
  private PathData currentPathData;
  private RectangleF shapeBounds;
  private readonly BoundsCalculator boundsCalculator;
  private int currentIndex;
  private ShapeGroup resultGroup;
  private readonly ShapeSource source;

  private ShapePathBuilder(ShapeSource source)
  {
    this.source = source;
    this.boundsCalculator = new BoundsCalculator();
  }

  public static ShapeGroup CreatePath(ShapeSource source) => new ShapePathBuilder(source).BuildGroup();

  private ShapeGroup BuildGroup()
  {
    this.resultGroup = new ShapeGroup((PathData) null);
    for (int index = 0; index < this.source.clix().Length; ++index)
    {
      this.currentIndex = index;
      this.source.clix()[index].aaec((INodeVisitor2) this);
    }
    return this.resultGroup;
  }

  public override void VisitShape(DrawingShape shape)
  {
    this.shapeBounds = this.boundsCalculator.dtwu((Drawable) shape);
    this.currentPathData = new PathData();
    shape.dbye().aegy((IAcceptanceRule) this);
    DrawingShape drawingShape = new DrawingShape(this.currentPathData);
    drawingShape.dbyc(shape.dbyc());
    drawingShape.dbyc(shape.dbyd());
    this.resultGroup.ahsr((Drawable) drawingShape);
    base.VisitShape(shape);
  }

  bool IAcceptanceRule.CanAccept(PathFigure figure)
  {
    // Each accepted figure starts a new copy carrying copl() and is added to the current path
    // data.
    this.currentFigure = new PathFigure();
    this.currentFigure.coph(figure.copl());
    this.currentPathData.aeha().Add(this.currentFigure);
    return true;
  }

  bool IAcceptanceRule.CanDecline(PathFigure figure) => true;

  bool IAcceptanceRule.CanHandle(PathShape3 shape)
  {
    PathShape3 pathShape = new PathShape3();
    for (int index = 0; index < shape.dwdj().dmcv(); ++index)
      pathShape.dwdj().dmcq(this.TransformPoint(shape.dwdj()[index]));
    this.currentFigure.copk().Add((Geometry) pathShape);
    return true;
  }

  bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
  {
    BezierSegment2 bezier = new BezierSegment2(this.TransformPoint(segment.eetv()), this.TransformPoint(segment.eetx()), this.TransformPoint(segment.eetz()), this.TransformPoint(segment.eeua()));
    this.currentFigure.copk().Add((Geometry) bezier);
    return true;
  }

  protected PointF TransformPoint(PointF point)
  {
    PathFigure figure = this.source.cliv()[this.currentIndex];
    float num1 = this.source.cliw()[this.currentIndex];
    SizeF size = this.source.cliy()[this.currentIndex].Size;
    // The pivot is the bounds' horizontal centre at y 0; its x over the element width sets the
    // fraction along the path, e.g. centre 50, width 200 and cliw value 400 give 0.25, so the
    // point at length 100.
    PointF point1 = new PointF(this.shapeBounds.X + this.shapeBounds.Width / 2f, 0.0f);
    float num2 = point1.X / size.Width;
    // The slope comes from a second point 0.0001 of the fraction further on, or back once the
    // fraction reaches 0.9999, near the path's end.
    int num3 = num2 < 0.9999f ? 1 : -1;
    PointF pointF1 = PathLengthLimiter.FindPointAtLength(figure, num2 * num1);
    PointF pointF2 = PathLengthLimiter.FindPointAtLength(figure, (num2 + num3 * 0.0001f) * num1);
    float num4 = (pointF1.Y - pointF2.Y) / (pointF1.X - pointF2.X);
    float a = (float) MathUtil.efpi(Math.Atan((double) num4));
    // Atan alone loses direction, so 180 is subtracted when x decreases moving forward along the
    // path.
    if (num3 * (pointF1.X - pointF2.X) > 0.0f)
      a -= 180f;
    TransformMatrix matrix = new TransformMatrix();
    matrix.elfp(-point1.X, -point1.Y, MatrixOrder.Append);
    matrix.elfq(a, MatrixOrder.Append);
    matrix.elfp(pointF1.X, pointF1.Y, MatrixOrder.Append);
    return matrix.elfp(point);
  }
}
