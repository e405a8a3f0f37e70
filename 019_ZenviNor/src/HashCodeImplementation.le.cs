/*
 * Finds where a point lies between a point on a path and that path point scaled componentwise,
 * with all coordinates relative to an origin. A straight segment is solved directly. A curve built
 * from three or four vertices is searched by FindNearest: a coarse scan of triangle-inequality
 * slack, then a golden-section refinement of the point's distance to the line through both path
 * points. A hit returns 1 and stores the path parameter in results[0][0] and the point's position
 * from scaled to unscaled path point in results[1][0]. A miss returns 0 and leaves results
 * untouched.
 */
using System;

internal sealed class CurveIntersector
{
    private Vector22 origin;
    private Vector22 scale;
    /// <summary>
    /// Two rows of 13 slots, but only index 0 of each row is ever written. The getters therefore
    /// carry data only at index 0, and only after a call returned 1.
    /// </summary>
    private double[][] results = new double[2][] { new double[13], new double[13] };

    public CurveIntersector(Vector22 point, Vector22 normal)
    { this.origin = point; this.scale = normal; }

    public double GetFirstResult(int index) { return this.results[0][index]; }
    public double GetSecondResult(int index) { return this.results[1][index]; }

    public int IntersectSegments(Vector22[] lineSegment, Vector22 normal)
    {
        double u0 = lineSegment[0].cdkt - this.origin.cdkt;
        double v0 = lineSegment[0].cdku - this.origin.cdku;
        double u1 = lineSegment[1].cdkt - this.origin.cdkt;
        double v1 = lineSegment[1].cdku - this.origin.cdku;
        double uNormal = normal.cdkt - this.origin.cdkt;
        double vNormal = normal.cdku - this.origin.cdku;
        double u1Double = u0 * this.scale.cdkt;
        double v1Double = v0 * this.scale.cdku;
        double u2Double = u1 * this.scale.cdkt;
        double v2Double = v1 * this.scale.cdku;

        double valueCommonDouble = u0 * vNormal - u1 * vNormal - u1Double * vNormal + u2Double * vNormal - uNormal * v0 + 2 * u1Double * v0 - u2Double * v0 + uNormal * v1 - u1Double * v1 + uNormal * v1Double - 2 * u0 * v1Double + u1 * v1Double - uNormal * v2Double + u0 * v2Double;

        // The path parameter t is a ratio over valueCommonDouble. Values within AreEqualSingle
        // tolerance of 0 or 1 are snapped, so a hit exactly at an endpoint isn't lost to rounding.
        double valueObject = -(-(u0 * vNormal) + u1Double * vNormal + uNormal * v0 - u1Double * v0 - uNormal * v1Double + u0 * v1Double) / valueCommonDouble;
        if (NumericComparer.AreEqualSingle(valueObject, 0.0))
            valueObject = 0.0;
        else if (NumericComparer.AreEqualSingle(valueObject, 1.0))
            valueObject = 1.0;
        if (valueObject >= 0 && valueObject <= 1)
        {
            double u2 = u1Double + valueObject * (u2Double - u1Double);
            double v2 = v1Double + valueObject * (v2Double - v1Double);
            double u3 = u0 + valueObject * (u1 - u0);
            double v3 = v0 + valueObject * (v1 - v0);

            // Measures the given point's position between the scaled point (u2,v2) and the
            // unscaled point (u3,v3) at t. Both this value and t must lie in [0,1] to count as a
            // hit.
            double valueRelation1 = ParameterOnEdge(new DoublePoint2(u2, v2), new DoublePoint2(u3, v3), new DoublePoint2(uNormal, vNormal));
            if (valueRelation1 >= 0 && valueRelation1 <= 1)
            {
                results[0][0] = valueObject;
                results[1][0] = valueRelation1;

                return 1;
            }
        }

        return 0;
    }

    public int IntersectTriangle(Vector22[] triangle, Vector22 point)
    {
        Curve3 curve = new Curve3();
        curve.awcp(new Vector22[] { triangle[0] - origin, triangle[1] - origin, triangle[2] - origin });

        return FindNearest((position) => curve.awcq(position), point);
    }

    public int IntersectQuad(Vector22[] quad, Vector22 point)
    {
        BilinearPatch patch = new BilinearPatch();
        patch.eyyw(new Vector22[] { quad[0] - origin, quad[1] - origin, quad[2] - origin, quad[3] - origin });

        return FindNearest((position) => patch.eyzg(position), point);
    }

    private delegate DoublePoint2 PointFunction(double position);
    private delegate double ScalarFunction(double position);

    /// <summary>
    /// Seeds the bracket with an interior point 1/2.618 (about 0.382) of the way from low to upper.
    /// Example: low 0 and upper 0.02 put it near 0.00764.
    /// </summary>
    private static double FindMinimum(double low, double upper, ScalarFunction function, double epsilon)
    { return GoldenSectionSearch(low, ((upper - low) / 2.618) + low, upper, function(low), function(((upper - low) / 2.618) + low), function(upper), function, epsilon); }
    private static double GoldenSectionSearch(double low, double midLower, double upper, double valueLower, double valueMidLower, double valueUpper, ScalarFunction function, double epsilon)
    {
        // Stops once the bracket or either part is narrower than epsilon. It returns whichever of
        // the three points has the least value, preferring low, then midLower, on ties.
        if ((upper - low) < epsilon || (midLower - low) < epsilon || (upper - midLower) < epsilon)
        {
            if (valueLower <= valueMidLower && valueLower <= valueUpper)
                return low;
            if (valueMidLower <= valueLower && valueMidLower <= valueUpper)
                return midLower;
            return upper;
        }

        // Probes the mirror image of midLower, e.g. 0.618 for low 0, midLower 0.382 and upper 1.
        // The swap keeps midLower left of midUpper.
        double midUpper = low + (upper - midLower);
        double valueMidUpper = function(midUpper);
        if (midUpper < midLower)
        {
            MathUtil2.bzmw<double>(ref midLower, ref midUpper);
            MathUtil2.bzmw<double>(ref valueMidLower, ref valueMidUpper);
        }

        // Keeps [low, midUpper] unless midUpper is strictly lower, in which case it keeps
        // [midLower, upper]. Each level shrinks the width by about 1.618, so a 0.02 bracket with
        // epsilon 0.0002 takes roughly ten levels.
        if (!(valueMidUpper < valueMidLower))
            return GoldenSectionSearch(low, midLower, midUpper, valueLower, valueMidLower, valueMidUpper, function, epsilon);
        return GoldenSectionSearch(midLower, midUpper, upper, valueMidLower, valueMidUpper, valueUpper, function, epsilon);
    }

    private static double ScanMinimum(double step, ScalarFunction function)
    {
        double valueMin = 0;
        double positionMin = 0;
        // Samples 0, step, 2·step and so on while not past 1. Position 0 seeds the minimum, and
        // the strict < keeps the earliest of equal values.
        for (double position = 0; position <= 1; position += step)
        {
            double value = function(position);
            if (position == 0 || value < valueMin)
            {
                positionMin = position;
                valueMin = value;
            }
        }
        return positionMin;
    }

    private static double Distance(DoublePoint2 firstPoint, DoublePoint2 secondPoint)
    {
        Vector2D difference = firstPoint - secondPoint;
        return Math.Sqrt((difference.GetX() * difference.GetX()) + (difference.GetY() * difference.GetY()));
    }
    private static double TriangleHeight(DoublePoint2 firstVertex, DoublePoint2 secondVertex, DoublePoint2 thirdVertex)
    {
        double fourthSide = Distance(firstVertex, thirdVertex);
        double fifthSide = Distance(thirdVertex, secondVertex);
        double sixthSide = Distance(firstVertex, secondVertex);
        double halfPerimeter = (fourthSide + sixthSide + fifthSide) / 2;

        // Heron's formula gives the area, and height = 2·area / base, where the base is the
        // first–second side. Example: (0,0), (4,0), (0,3) give sides 3, 5 and 4, half-perimeter 6,
        // area 6 and height 3. Collinear points give 0, or NaN if rounding makes the product
        // negative.
        return 2 * Math.Sqrt(halfPerimeter * (halfPerimeter - fourthSide) * (halfPerimeter - sixthSide) * (halfPerimeter - fifthSide)) / sixthSide;
    }
    private static double ParameterOnEdge(DoublePoint2 firstEdgeVertex, DoublePoint2 secondEdgeVertex, DoublePoint2 point)
    {
        double subtractionX = secondEdgeVertex.GetX() - firstEdgeVertex.GetX();
        double subtractionY = secondEdgeVertex.GetY() - firstEdgeVertex.GetY();
        double position = 0;
        // Divides along the edge's longer axis to keep the divisor large; a zero-length edge gives
        // 0. The point isn't required to lie on the edge: edge (0,0)-(4,1) with point (2,5) gives
        // 0.5.
        if (Math.Abs(subtractionX) > Math.Abs(subtractionY))
            position = (point.GetX() - firstEdgeVertex.GetX()) / subtractionX;
        else if (subtractionY != 0)
            position = (point.GetY() - firstEdgeVertex.GetY()) / subtractionY;

        if (NumericComparer.AreEqualSingle(position, 0.0))
            position = 0;
        else if (NumericComparer.AreEqualSingle(position, 1.0))
            position = 1;
        return position;
    }

    private int FindNearest(PointFunction curve, Vector22 point)
    {
        DoublePoint2 vector = new DoublePoint2(point.cdkt - this.origin.cdkt, point.cdku - this.origin.cdku);
        // The scan spacing also sets the refinement bracket: the best sample ±0.01, clamped to
        // [0,1].
        double valueStep = 0.01;
        double positionMin = ScanMinimum(valueStep, (t) => DistanceDefect(curve(t), vector));
        double lowerBound = Math.Max(positionMin - valueStep, 0.0);
        double upperBound = Math.Min(positionMin + valueStep, 1.0);
        double position = FindMinimum(lowerBound, upperBound, (t) => HeightToBase(curve(t), vector), 0.0002);
        var curvePoint = curve(position);
        // Accepts the refined position only when the triangle-inequality slack is below 0.01,
        // meaning the target lies close to the segment between the scaled and unscaled curve
        // points.
        if (DistanceDefect(curvePoint, vector) < 0.01)
        {
            results[0][0] = position;
            results[1][0] = ParameterOnEdge(ScalePoint(curvePoint), curvePoint, vector);
            return 1;
        }

        return 0;
    }
    private DoublePoint2 ScalePoint(DoublePoint2 point) { return new DoublePoint2(point.GetX() * this.scale.cdkt, point.GetY() * this.scale.cdku); }
    private double DistanceDefect(DoublePoint2 vertex, DoublePoint2 point)
    {
        DoublePoint2 vertex1 = ScalePoint(vertex);
        // Computes |S−N| + |P−N| − |S−P|, which is zero exactly when N lies on the segment from
        // the scaled vertex S to the vertex P.
        return Math.Abs(Distance(vertex1, point) + Distance(vertex, point) - Distance(vertex1, vertex));
    }
    private double HeightToBase(DoublePoint2 vertex, DoublePoint2 point) { return TriangleHeight(ScalePoint(vertex), vertex, point); }
}
