/*
 * Rebuilds every shape of a group so that it follows a text path. The visitor computes each
 * shape's bounds, walks its path and copies each figure, curve and quad with every point passed
 * through MapPoint. It then adds a new shape with the original fill and stroke. The path length is
 * measured once, and the results are collected in visit order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeTransformer : NodeVisitor2, IAccessChecker
{
    private RectangleF shapeBounds;
    private PathFigure currentFigure;
    private Brush4 currentBrush;
    private readonly float pathLength;
    private readonly List<DrawingShape> shapes;
    private readonly PathFigure path;
    private readonly BoundsCalculator boundsCalculator;
    private RectangleF textBounds = RectangleF.Empty;

    private ShapeTransformer(RectangleF bounds, PathFigure textPath)
    {
        shapes = new List<DrawingShape>();
        path = textPath;
        textBounds = bounds;
        pathLength = WidthMeasurer.MeasureWidth(path);
        boundsCalculator = new BoundsCalculator();
    }

    internal static DrawingShape[] ConvertShapes(GroupShape4 group, RectangleF bounds, PathFigure textPath)
    {
        ShapeTransformer transformer = new ShapeTransformer(bounds, textPath);
        group.Accept(transformer);
        return transformer.shapes.ToArray();
    }

    public override void VisitShape(DrawingShape shape)
    {
        // These bounds fix one anchor point and one angle that are shared by all points of this
        // shape. The whole shape therefore moves rigidly rather than bending point by point.
        shapeBounds = boundsCalculator.GetBounds(shape);
        currentBrush = new Brush4();
        // Walking the path triggers the IAccessChecker callbacks below, which fill currentBrush.
        shape.GetPath().Walk(this);
        DrawingShape result = new DrawingShape(currentBrush);
        result.SetFill(shape.GetFill());
        result.SetStroke(shape.GetStroke());
        shapes.Add(result);
        base.VisitShape(shape);
    }

    bool IAccessChecker.BeginPath(PathFigure figure)
    {
        // BeginPath must come before the element callbacks: AddCurve and MarkBreak append to the
        // figure created here.
        currentFigure = new PathFigure();
        currentFigure.SetFlags(figure.GetFlags());
        currentBrush.GetFigures().Add(currentFigure);
        // Returning true lets the walk continue for every figure and element.
        return true;
    }
    bool IAccessChecker.CanEdit(PathFigure figure)
    {
        return true;
    }
    bool IAccessChecker.AddCurve(CurveEvent curve)
    {
        CurveEvent result = new CurveEvent();
        for (int i = 0; i < curve.GetPoints().GetCount(); i++)
            result.GetPoints().AddPoint(this.MapPoint(curve.GetPoints()[i]));

        currentFigure.GetElements().Add(result);
        return true;
    }
    bool IAccessChecker.MarkBreak(QuadPointShape shape)
    {
        QuadPointShape result = new QuadPointShape(this.MapPoint(shape.GetFirstPoint()), this.MapPoint(shape.GetSecondPoint()), this.MapPoint(shape.GetThirdPoint()), this.MapPoint(shape.GetFourthPoint()));
        currentFigure.GetElements().Add(result);
        return true;
    }

    private PointF MapPoint(PointF point)
    {
        PathFigure figure = path;

        // scale maps text-box width onto path length. offset is the shape centre's fraction along
        // the path: with a width of 100, a path of 200 and a centre X of 25, the offset is 0.25,
        // which is 50 units along the path.
        float scale = pathLength / textBounds.Width;
        PointF center = new PointF(shapeBounds.Left + shapeBounds.Width / 2, shapeBounds.Top + shapeBounds.Height / 2);
        float offset = center.X * scale / pathLength;
        // The probe steps 0.001 forward, or backward once the offset reaches 0.999, so that it
        // stays on the path.
        int direction = offset < 0.999f ? 1 : -1;
        PointF origin = PointAtLengthFinder.PointAtLength(figure, offset * pathLength);
        PointF next = PointAtLengthFinder.PointAtLength(figure, (offset + direction * 0.001f) * pathLength);
        // Atan only returns angles from -90 to 90 degrees. The sign test adds the 180-degree turn
        // that is needed when the chord points the other way.
        float angle = (float)MathUtil.ToDegrees(System.Math.Atan((origin.Y - next.Y) / (origin.X - next.X)));
        if (direction * (origin.X - next.X) > 0.0)
        {
            angle -= 180f;
        }
        AffineMatrix matrix = new AffineMatrix();
        // The shape centre and the text box's vertical centre are moved to the origin and scaled.
        // The two half-height shifts cancel out, which leaves the point positioned at the path
        // point. It is then rotated about that point.
        matrix.Translate(-(shapeBounds.Left + shapeBounds.Width / 2), -(textBounds.Top + textBounds.Height / 2), MatrixOrder.Append);
        matrix.Scale(scale, scale, MatrixOrder.Append);
        matrix.Translate(0.0f, textBounds.Height / 2 * scale, MatrixOrder.Append);
        matrix.Translate(origin.X, origin.Y - textBounds.Height / 2 * scale, MatrixOrder.Append);
        matrix.RotateAt(angle, origin, MatrixOrder.Append);
        return matrix.TransformPoint(point);
    }
}
