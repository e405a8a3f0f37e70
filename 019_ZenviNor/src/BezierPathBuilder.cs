/*
 * Turns a Bezier curve into a polyline. CollectPoints reads the control points, and Convert
 * samples the curve with Evaluate at steps of t from 0 toward 1, joining each sample to the one
 * before it. A final segment ends exactly on the last control point.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;

#pragma warning disable CS1591
internal sealed class BezierPathBuilder : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        CurveSource curve = (CurveSource)owner;
        List<IRelatedItems> segments = new List<IRelatedItems>();
        List<Vector34> points = CollectPoints(curve);

        // Throws when there are no control points. The first pass evaluates t = 0, which yields
        // points[0] itself.
        Vector34 previous = points[0];
        double t = 0d;
        while (t < 1d)
        {
            Vector34 current = Evaluate(points, t);
            segments.Add((IRelatedItems)new LineSegment4(previous, current));
            previous = new Vector34(current.GetX(), current.GetY(), current.GetZ());
            // The step is 1/(3n) for n points; for example, 4 points step by 1/12. The last
            // evaluated t is below 1, so the curve's end is joined after the loop.
            t += 1d / (points.Count * 3);
        }

        segments.Add((IRelatedItems)new LineSegment4(previous, points[points.Count - 1]));
        return new ItemCollections(segments);
    }

    private static List<Vector34> CollectPoints(CurveSource curve)
    {
        List<Vector34> points = new List<Vector34>();
        IfcCollection<IValueSeries> controlPoints = curve.GetControlPoints();
        foreach (IValueSeries controlPoint in controlPoints)
        {
            IfcCollection<double> coordinates = controlPoint.GetValues();
            // Z is read only when exactly three coordinates are present; otherwise it is 0.
            points.Add(new Vector34(coordinates[0], coordinates[1], coordinates.Count == 3 ? coordinates[2] : 0d));
        }

        // A null closed flag counts as open. A closed curve repeats the first control point, which
        // raises the degree by one.
        if (curve.GetClosedCurve().HasValue && curve.GetClosedCurve().Value)
        {
            IfcCollection<double> first = controlPoints[0].GetValues();
            points.Add(new Vector34(first[0], first[1], first.Count == 3 ? first[2] : 0d));
        }

        return points;
    }

    private static Vector34 Evaluate(List<Vector34> points, double t)
    {
        // Works on copies because the loops below scale each entry in place.
        List<Vector34> weighted = new List<Vector34>();
        foreach (Vector34 point in points)
        {
            weighted.Add(new Vector34(point.GetX(), point.GetY(), point.GetZ()));
        }

        Vector34 result = new Vector34();
        int degree = points.Count - 1;

        // Computes C(n,i) by the recurrence C(n,i+1) = C(n,i)(n-i)/(i+1), multiplying before
        // dividing; degree 3 gives 1, 3, 3, 1.
        int binomial = 1;
        for (int i = 0; i <= degree; i++)
        {
            weighted[i].SetX(weighted[i].GetX() * binomial);
            weighted[i].SetY(weighted[i].GetY() * binomial);
            weighted[i].SetZ(weighted[i].GetZ() * binomial);
            binomial = (degree - i) * binomial / (i + 1);
        }

        double power = 1d;
        for (int i = 0; i <= degree; i++)
        {
            weighted[i].SetX(weighted[i].GetX() * power);
            weighted[i].SetY(weighted[i].GetY() * power);
            weighted[i].SetZ(weighted[i].GetZ() * power);
            power *= t;
        }

        // Scales entry i by (1-t)^(n-i) after the t^i pass; for degree 2 and t = 0.5 the weights
        // become 0.25, 0.5, 0.25.
        power = 1d;
        for (int i = degree; i >= 0; i--)
        {
            weighted[i].SetX(weighted[i].GetX() * power);
            weighted[i].SetY(weighted[i].GetY() * power);
            weighted[i].SetZ(weighted[i].GetZ() * power);
            power *= 1d - t;
        }

        for (int i = 0; i <= degree; i++)
        {
            result.SetX(result.GetX() + weighted[i].GetX());
            result.SetY(result.GetY() + weighted[i].GetY());
            result.SetZ(result.GetZ() + weighted[i].GetZ());
        }

        return result;
    }
}
#pragma warning restore CS1591
