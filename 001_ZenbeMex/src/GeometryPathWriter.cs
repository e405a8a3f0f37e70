/*
 * Turns path figures into drawing commands on the context's packet writer, emitting each point,
 * then its command code, then the element kind. BeginPath resets per-figure state: a figure's
 * first point becomes a move and later points become lines. Bézier segments join the previous end
 * with a line when needed, and CanEdit closes a closed figure that has a point.
 */
using System.Drawing;

internal sealed class GeometryPathWriter : IAccessChecker
{
    private readonly ReportingContext context;
    private bool isFirstPoint;
    /// <summary>
    /// End of the last segment written, compared with a Bézier start to avoid a redundant
    /// connecting line.
    /// </summary>
    private PointF lastPoint = PointF.Empty;

    internal GeometryPathWriter(ReportingContext context)
    {
        this.context = context;
    }

    bool IAccessChecker.BeginPath(PathFigure figure)
    {
        isFirstPoint = true;
        lastPoint = PointF.Empty;
        return true;
    }

    bool IAccessChecker.CanEdit(PathFigure figure)
    {
        if (!isFirstPoint && figure.IsClosed())
        {
            GetWriter().WriteElementKind(ElementKind3.ClosePath);
        }

        return true;
    }

    bool IAccessChecker.AddCurve(CurveEvent curve)
    {
        if (curve.GetPoints().GetCount() <= 0)
        {
            return true;
        }

        // Points A, B, C opening a figure give MoveTo A, LineTo B, LineTo C; if the figure already
        // started, A is reached by a line from the previous point.
        for (int i = 0; i < curve.GetPoints().GetCount(); i++)
        {
            if (isFirstPoint)
            {
                MoveTo(curve.GetPoints()[0]);
                isFirstPoint = false;
            }
            else
            {
                LineTo(curve.GetPoints()[i]);
            }
        }

        lastPoint = curve.GetPoints()[curve.GetPoints().GetCount() - 1];
        return true;
    }

    bool IAccessChecker.MarkBreak(QuadPointShape shape)
    {
        if (isFirstPoint)
        {
            MoveTo(shape.GetFirstPoint());
            isFirstPoint = false;
        }
        else if (lastPoint != shape.GetFirstPoint())
        {
            LineTo(shape.GetFirstPoint());
        }

        PointF[] points = new PointF[3];
        points[0] = shape.GetSecondPoint();
        points[1] = shape.GetThirdPoint();
        points[2] = shape.GetFourthPoint();
        CurveTo(points);
        lastPoint = shape.GetFourthPoint();
        return true;
    }

    private void MoveTo(PointF point)
    {
        GetWriter().WritePoint(point);
        GetWriter().WriteCommandCode(CommandCode2.StartPoint);
        GetWriter().WriteElementKind(ElementKind3.MoveTo);
    }

    private void LineTo(PointF point)
    {
        GetWriter().WritePoint(point);
        GetWriter().WriteCommandCode(CommandCode2.EndPoint);
        GetWriter().WriteElementKind(ElementKind3.LineTo);
    }

    private void CurveTo(PointF[] points)
    {
        GetWriter().WritePoint(points[0]);
        GetWriter().WriteCommandCode(CommandCode2.FirstControlPoint);
        GetWriter().WritePoint(points[1]);
        GetWriter().WriteCommandCode(CommandCode2.SecondControlPoint);
        GetWriter().WritePoint(points[2]);
        GetWriter().WriteCommandCode(CommandCode2.EndPoint);
        GetWriter().WriteElementKind(ElementKind3.CurveTo);
    }

    private BinaryPacketWriter GetWriter()
    {
        return context.GetContext();
    }
}
