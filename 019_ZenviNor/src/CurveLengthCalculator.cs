using System.Collections.Generic;

using ZenviNor.Primitives;

internal sealed class CurveLengthCalculator
{
    /// <summary>
    /// Calculates the circumference for the given radius holder.
    /// </summary>
    /// <param name="holder">The radius holder.</param>
    /// <returns></returns>
    internal double GetCircumference(WeightHolder holder)
    {
        double fullTurn = 2 * System.Math.PI;
        return fullTurn * holder.GetWeight();
    }

    internal double GetArcLength(Arc2 arc)
    {
        if (arc.Equals(Arc2.ailj()))
        {
            return 0;
        }

        if (System.Math.Abs(arc.ailq()) < 0.001)
        {
            return 0;
        }

        double startAngle = arc.ailo();
        double endAngle = arc.ailo() + arc.ailq();
        double semiMajorAxis = arc.ailk();
        double semiMinorAxis = arc.ailm();

        double h = System.Math.Pow((semiMajorAxis - semiMinorAxis), 2) / System.Math.Pow((semiMajorAxis + semiMinorAxis), 2);
        double perimeter = System.Math.PI * (semiMajorAxis + semiMinorAxis) * (1 + ((3 * h) / (10 + System.Math.Sqrt(4 - (3 * h)))));

        return (System.Math.Abs(endAngle - startAngle) / (2 * System.Math.PI)) * perimeter;
    }

    internal double GetSweepLength(Vector3D arc)
    {
        double sweepRadians = GeometryMath.DegreesToRadians(System.Math.Abs(arc.Z()));
        return sweepRadians * arc.X();
    }

    internal double GetPolylineLength(GeometryData2 polyline)
    {
        List<Point3D> points = new List<Point3D>();
        for (int j = 0; j < polyline.GetPoints().Count; j++)
        {
            points.Add(new Point3D(polyline.GetPoints()[j].X, polyline.GetPoints()[j].Y, polyline.GetPoints()[j].Z));
        }

        if (polyline.GetClosed())
        {
            points.Add(points[0]);
        }

        double length = 0;
        for (int i = 0; i < points.Count - 1; i++)
        {
            double bulgeCoef = polyline.GetWeights().Count > i ? polyline.GetWeights()[i] : 0;
            if (System.Math.Abs(bulgeCoef) > 0.001)
            {
                double[] bulgesRes = ArcTessellator.BulgeToArcParams(bulgeCoef, points[i], points[i + 1]);
                length += bulgesRes[0] * bulgesRes[1];
            }
            else
            {
                length += points[i].Distance(points[i + 1]);
            }
        }

        if (polyline.GetClosed())
        {
            length += points[0].Distance(points[points.Count - 1]);
        }

        return length;
    }
}
