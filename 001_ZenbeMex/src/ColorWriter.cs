using System.Drawing;

/// <summary>
/// Turns path figures into drawing instructions on the session emitter of DocumentContext. Each
/// MoveTo, LineTo or CurveTo is written as its points, each followed by an operand tag, and then
/// the opcode. CanAccept resets per-figure state, CanHandle and CanProcess write segments and
/// remember the last point, and CanDecline closes the figure; each callback returns true.
/// </summary>
internal sealed class ColorWriter : IAcceptanceRule
{
    internal ColorWriter(DocumentContext d)
    {
        context = d;
    }

    bool IAcceptanceRule.CanAccept(PathFigure d)
    {
        isFigureStart = true;
        lastPoint = PointF.Empty;
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure d)
    {
        // ClosePath is emitted only for a closed figure that wrote at least one point, since
        // isFigureStart stays true until a segment writes.
        if (!isFigureStart && d.IsClosed())
            GetEmitter().Emit(Opcode.ClosePath);

        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 d)
    {
        if (d.GetPoints().Count() <= 0)
            return true;

        // On a fresh figure, index 0 becomes the MoveTo and later indices become LineTo; on a
        // continued figure every point, the first included, is a LineTo.
        for (int i = 0; i < d.GetPoints().Count(); i++)
        {
            if (isFigureStart)
            {
                WriteMoveTo(d.GetPoints()[0]);
                isFigureStart = false;
            }
            else
            {
                WriteLineTo(d.GetPoints()[i]);
            }
        }

        lastPoint = d.GetPoints()[d.GetPoints().Count() - 1];

        return true;
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 d)
    {
        if (isFigureStart)
        {
            WriteMoveTo(d.GetStartPoint());
            isFigureStart = false;
        }
        else if (lastPoint != d.GetStartPoint())
        {
            WriteLineTo(d.GetStartPoint());
        }

        PointF[] points = new PointF[3];
        points[0] = d.GetControlPoint1();
        points[1] = d.GetControlPoint2();
        points[2] = d.GetEndPoint();
        WriteCurveTo(points);

        lastPoint = d.GetEndPoint();

        return true;
    }

    private void WriteMoveTo(PointF d)
    {
        GetEmitter().Emit(d);
        GetEmitter().Emit(Operand.StartPoint);
        GetEmitter().Emit(Opcode.MoveTo);
    }

    private void WriteLineTo(PointF d)
    {
        GetEmitter().Emit(d);
        GetEmitter().Emit(Operand.EndPoint);
        GetEmitter().Emit(Opcode.LineTo);
    }

    private void WriteCurveTo(PointF[] d)
    {
        GetEmitter().Emit(d[0]);
        GetEmitter().Emit(Operand.FirstControlPoint);
        GetEmitter().Emit(d[1]);
        GetEmitter().Emit(Operand.SecondControlPoint);
        GetEmitter().Emit(d[2]);
        GetEmitter().Emit(Operand.EndPoint);
        GetEmitter().Emit(Opcode.CurveTo);
    }

    private ByteEmitter GetEmitter()
    {
        return context.GetSession();
    }

    private readonly DocumentContext context;

    private bool isFigureStart;

    private PointF lastPoint = PointF.Empty;
}
