/*
 * Holds the three control points of a curved connector step and emits it either as a geometry
 * segment or as XML. Write(ITextMeasure, PathFigure) starts the Bezier at the measure's current
 * position and then moves that position to the third point, so consecutive segments chain end to
 * start. Next produces a copy whose points are separate Clone results, and Read always reports
 * ConnectorKind.Curve.
 */
using System.Drawing;

internal sealed class CurveSegment : IChainable2
{
    private Matrix2 firstPoint;
    private Matrix2 secondPoint;
    private Matrix2 thirdPoint;

    /// <summary>
    /// Takes up to three points in order; a null entry becomes a new Matrix2, while a position past
    /// the array's end leaves that point null.
    /// </summary>
    internal CurveSegment(Matrix2[] points)
    {
        if (points.Length != 0)
            FirstPoint(points[0] != null ? points[0] : new Matrix2());

        if (points.Length > 1)
            SecondPoint(points[1] != null ? points[1] : new Matrix2());

        if (points.Length > 2)
            ThirdPoint(points[2] != null ? points[2] : new Matrix2());
    }

    public IChainable2 Next()
    {
        // MemberwiseClone alone would share the point objects with this instance, so each non-null
        // point is replaced by its own Clone result.
        var copy = (CurveSegment)MemberwiseClone();
        if (firstPoint != null)
            copy.firstPoint = firstPoint.Clone();

        if (secondPoint != null)
            copy.secondPoint = secondPoint.Clone();

        if (thirdPoint != null)
            copy.thirdPoint = thirdPoint.Clone();

        return copy;
    }

    public void Write(ITextMeasure measure, PathFigure figure)
    {
        PointF first = measure.ToPoint(FirstPoint());
        PointF second = measure.ToPoint(SecondPoint());
        PointF third = measure.ToPoint(ThirdPoint());
        var segment = new BezierSegment2(measure.GetPosition(), first, second, third);
        figure.GetSegments().Add(segment);
        measure.SetPosition(third);
    }

    public void Write(ElementWriter3 writer)
    {
        // Start and end use the same looked-up name, and the points are written in first, second,
        // third order.
        writer.WriteStartElement(StringTable2.Lookup(-2076791172));
        ReportWriter3.WriteSummary(FirstPoint(), writer);
        ReportWriter3.WriteSummary(SecondPoint(), writer);
        ReportWriter3.WriteSummary(ThirdPoint(), writer);
        writer.WriteEndElement(StringTable2.Lookup(-2076791172));
    }

    public ConnectorKind Read()
    {
        return ConnectorKind.Curve;
    }

    internal Matrix2 FirstPoint()
    {
        return firstPoint;
    }

    internal void FirstPoint(Matrix2 point)
    {
        firstPoint = point;
    }

    internal Matrix2 SecondPoint()
    {
        return secondPoint;
    }

    internal void SecondPoint(Matrix2 point)
    {
        secondPoint = point;
    }

    internal Matrix2 ThirdPoint()
    {
        return thirdPoint;
    }

    internal void ThirdPoint(Matrix2 point)
    {
        thirdPoint = point;
    }
}
