using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Quadratic curve defined by three control points
/// </summary>
internal sealed class Curve3
{
    public DoublePoint2[] points;

    public Curve3()
    {
        this.points = new DoublePoint2[]{
            new DoublePoint2(),
            new DoublePoint2(),
            new DoublePoint2()
        };
    }

    public Curve3(DoublePoint2[] points)
    {
        this.points = points;
    }

    public Curve3(Curve3 path)
    {
        this.points = new DoublePoint2[]{
            new DoublePoint2(path[0]),
            new DoublePoint2(path[1]),
            new DoublePoint2(path[2])
        };
    }

    public DoublePoint2[] GetPoints()
    {
        return this.points;
    }

    [IndexerName("EntitieItemName")]
    public DoublePoint2 this[int point]
    {
        get
        {
            return this.points[point];
        }
        set
        {
            this.points[point] = value;
        }
    }

    /// <summary>
    /// Builds the cubic form of this curve
    /// </summary>
    public BilinearPatch ElevateDegree()
    {
        BilinearPatch patch = new BilinearPatch();
        patch[0] = this[0];
        patch[2] = this[1];
        patch[3] = this[2];
        patch[1].SetX((patch[0].GetX() + patch[2].GetX() * 2d) / 3d);
        patch[1].SetY((patch[0].GetY() + patch[2].GetY() * 2d) / 3d);
        patch[2].SetX((patch[3].GetX() + patch[2].GetX() * 2d) / 3d);
        patch[2].SetY((patch[3].GetY() + patch[2].GetY() * 2d) / 3d);
        return patch;
    }

    public static int SolveUnitRoots(double a, double b, double c, double[] roots)
    {
        double[] candidates = new double[2];
        int count = SolveQuadratic(a, b, c, candidates);
        return CollectUnitRoots(candidates, count, roots);
    }

    /// <summary>
    /// Solves a*t^2 + b*t + c = 0
    /// </summary>
    public static int SolveQuadratic(double a, double b, double c, double[] roots)
    {
        if (a == 0d)
        {
            return SolveLinear(b, c, roots);
        }
        double halfB = b / (2d * a);
        double ratio = c / a;
        if (NumericComparer.IsZeroSingle(a))
        {
            if (NumericComparer.IsLargeMagnitude(halfB) || NumericComparer.IsLargeMagnitude(ratio))
            {
                return SolveLinear(b, c, roots);
            }
        }
        double squared = halfB * halfB;
        if (!NumericComparer.AreRelativelyEqual(squared, ratio))
        {
            if (squared < ratio)
            {
                return 0;
            }
        }
        double root = 0d;
        if (squared > ratio)
        {
            root = Math.Sqrt(squared - ratio);
        }
        roots[0] = root - halfB;
        roots[1] = -root - halfB;
        return 1 + (NumericComparer.AreRelativelyEqual(roots[0], roots[1]) ? 0 : 1);
    }

    /// <summary>
    /// Keeps only the distinct values that lie in the unit interval
    /// </summary>
    public static int CollectUnitRoots(double[] values, int count, double[] unique)
    {
        int found = 0;
        for (int i = 0; i < count; i++)
        {
            double value = values[i];
            if (NumericComparer.IsNotNegativeSingle(value))
            {
                if (NumericComparer.IsBelowOnePlusEpsilon(value))
                {
                    if (NumericComparer.IsBelowSingleEpsilon(value))
                    {
                        value = 0d;
                    }
                    else if (NumericComparer.IsAboveOneMinusEpsilon(value))
                    {
                        value = 1d;
                    }
                    bool duplicate = false;
                    for (int k = 0; k < found; k++)
                    {
                        if (NumericComparer.AreEqualSingle(unique[k], value))
                        {
                            duplicate = true;
                            break;
                        }
                    }
                    if (!duplicate)
                    {
                        unique[found++] = value;
                    }
                }
            }
        }
        return found;
    }

    public Curve3 SetPoints(Vector22[] source)
    {
        this.points[0].CopyFrom(source[0]);
        this.points[1].CopyFrom(source[1]);
        this.points[2].CopyFrom(source[2]);
        return this;
    }

    public Curve3 SetPoints(DoublePoint2[] source)
    {
        this.points[0].CopyFrom(source[0]);
        this.points[1].CopyFrom(source[1]);
        this.points[2].CopyFrom(source[2]);
        return this;
    }

    public DoublePoint2 PointAt(double t)
    {
        if (t == 0d)
        {
            return this.points[0];
        }
        if (t == 1d)
        {
            return this.points[2];
        }
        double inverse = 1d - t;
        double weight0 = inverse * inverse;
        double weight1 = 2d * inverse * t;
        double weight2 = t * t;
        return new DoublePoint2(
            weight0 * this.points[0].GetX() + weight1 * this.points[1].GetX() + weight2 * this.points[2].GetX(),
            weight0 * this.points[0].GetY() + weight1 * this.points[1].GetY() + weight2 * this.points[2].GetY());
    }

    public bool IsMonotonicX()
    {
        return NumericComparer.IsOppositeSide(this[0].GetX(), this[1].GetX(), this[2].GetX());
    }

    public bool IsMonotonicY()
    {
        return NumericComparer.IsOppositeSide(this[0].GetY(), this[1].GetY(), this[2].GetY());
    }

    public int FindExtremumX(ref double t)
    {
        double x0 = this.points[0].GetX();
        double x1 = this.points[1].GetX();
        double x2 = this.points[2].GetX();
        return SolveExtremum(x0 - x1, x0 - x1 - x1 + x2, ref t);
    }

    public int FindExtremumY(ref double t)
    {
        double y0 = this.points[0].GetY();
        double y1 = this.points[1].GetY();
        double y2 = this.points[2].GetY();
        return SolveExtremum(y0 - y1, y0 - y1 - y1 + y2, ref t);
    }

    public bool IntersectsRectangle(int first, int second)
    {
        PlaneEquation line = new PlaneEquation();
        line.SetLineFromIndices(this, first, second);
        line.Normalize();
        double distance = line.EvaluateFirst(this);
        double min = Math.Min(Math.Min(Math.Min(Math.Min(Math.Min(this[0].GetX(), this[0].GetY()), this[1].GetX()), this[1].GetY()), this[2].GetX()), this[2].GetY());
        double max = Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(this[0].GetX(), this[0].GetY()), this[1].GetX()), this[1].GetY()), this[2].GetX()), this[2].GetY());
        double extent = Math.Max(max, -min);
        return NumericComparer.AreEqualRelativeSingle(distance, extent);
    }

    public Vector2D TangentAt(double t)
    {
        double weight0 = t - 1d;
        double weight1 = 1d - 2d * t;
        double weight2 = t;
        Vector2D tangent = new Vector2D(
            weight0 * this.points[0].GetX() + weight1 * this.points[1].GetX() + weight2 * this.points[2].GetX(),
            weight0 * this.points[0].GetY() + weight1 * this.points[1].GetY() + weight2 * this.points[2].GetY());
        if (tangent.GetX() == 0d)
        {
            if (tangent.GetY() == 0d && NumericComparer.IsOneOrZero(t))
            {
                tangent = this.points[2] - this.points[0];
            }
        }
        return tangent;
    }

    public bool IsNonDegenerate()
    {
        if (!this[0].IsWithinTolerance(this[1]))
        {
            return false;
        }
        return this[0].IsWithinTolerance(this[2]);
    }

    public bool IsConvex()
    {
        Vector2D firstToSecond = this[0] - this[1];
        Vector2D firstToThird = this[0] - this[2];
        Vector2D secondToThird = this[1] - this[2];
        return firstToThird.DotProduct(firstToSecond) > 0d && firstToThird.DotProduct(secondToThird) > 0d;
    }

    public bool IntersectsCurve(Curve3 other, ref bool collinear)
    {
        bool allOnLine = true;
        for (int edge = 0; edge < 3; edge++)
        {
            DoublePoint2[] edgePoints = new DoublePoint2[2];
            FillEdgePoints(edge, edgePoints);
            double originX = edgePoints[0].GetX();
            double originY = edgePoints[0].GetY();
            double dx = edgePoints[1].GetX() - originX;
            double dy = edgePoints[1].GetY() - originY;
            double side = (this.points[edge].GetY() - originY) * dx - (this.points[edge].GetX() - originX) * dy;
            if (!NumericComparer.IsZeroSingle(side))
            {
                allOnLine = false;
                bool sameSide = false;
                for (int i = 0; i < 3; i++)
                {
                    double otherSide = (other[i].GetY() - originY) * dx - (other[i].GetX() - originX) * dy;
                    if (otherSide * side > 0d && !NumericComparer.IsNearZeroDouble(otherSide))
                    {
                        sameSide = true;
                        break;
                    }
                }
                if (!sameSide)
                {
                    return false;
                }
            }
        }
        if (allOnLine && !HasEndpoint(this.points, other.points[0]) && !HasEndpoint(this.points, other.points[2]))
        {
            if (IsInsideTriangle(this.points, other.points[0]) || IsInsideTriangle(this.points, other.points[2]))
            {
                allOnLine = false;
            }
        }
        collinear = allOnLine;
        return true;
    }

    public bool IntersectsCurve(BilinearPatch other, ref bool collinear)
    {
        return other.eyzm(this, ref collinear);
    }

    public static bool HasEndpoint(DoublePoint2[] triangle, DoublePoint2 point)
    {
        if (triangle[0] == point)
        {
            return true;
        }
        return triangle[2] == point;
    }

    public static bool IsInsideTriangle(DoublePoint2[] triangle, DoublePoint2 point)
    {
        Vector2D edge0 = triangle[2] - triangle[0];
        Vector2D edge1 = triangle[1] - triangle[0];
        Vector2D offset = point - triangle[0];
        double dot00 = edge0.DotProduct(edge0);
        double dot01 = edge0.DotProduct(edge1);
        double dot02 = edge0.DotProduct(offset);
        double dot11 = edge1.DotProduct(edge1);
        double dot12 = edge1.DotProduct(offset);
        double denominator = dot00 * dot11 - dot01 * dot01;
        double u = dot11 * dot02 - dot01 * dot12;
        double v = dot00 * dot12 - dot01 * dot02;
        if (denominator >= 0d)
        {
            if (u >= 0d && v >= 0d)
            {
                return u + v < denominator;
            }
            return false;
        }
        return u <= 0d && v <= 0d && u + v > denominator;
    }

    /// <summary>
    /// Fills the two control points that lie opposite the given one
    /// </summary>
    public void FillEdgePoints(int index, DoublePoint2[] edge)
    {
        for (int i = 1; i < 3; i++)
        {
            int other = (index ^ i) - index;
            other &= ~(other >> 2);
            edge[i - 1] = this.points[other];
        }
    }

    public Curve3 Subcurve(double start, double end)
    {
        if (0d == start && 1d == end)
        {
            return this;
        }
        Curve3 part = new Curve3();
        double startX = EvaluateX(this.points, start);
        part[0].SetX(startX);
        double startY = EvaluateY(this.points, start);
        part[0].SetY(startY);
        double middleX = EvaluateX(this.points, (start + end) / 2d);
        double middleY = EvaluateY(this.points, (start + end) / 2d);
        double endX = EvaluateX(this.points, end);
        part[2].SetX(endX);
        double endY = EvaluateY(this.points, end);
        part[2].SetY(endY);
        part[1].SetX(2d * middleX - (startX + endX) / 2d);
        part[1].SetY(2d * middleY - (startY + endY) / 2d);
        return part;
    }

    public static DoublePoint2 IntersectLine(Vector22[] controlPoints, DoublePoint2 first, DoublePoint2 second, double start, double end)
    {
        Curve3 curve = new Curve3();
        curve.SetPoints(controlPoints);
        return curve.IntersectLine(first, second, start, end);
    }

    public void SnapToEdge(int index, ref DoublePoint2 point)
    {
        if (this.points[index].GetX() == this.points[1].GetX())
        {
            point.SetX(this.points[index].GetX());
        }
        if (this.points[index].GetY() == this.points[1].GetY())
        {
            point.SetY(this.points[index].GetY());
        }
    }

    public DoublePoint2 IntersectLine(DoublePoint2 first, DoublePoint2 second, double start, double end)
    {
        Curve3 part = this.Subcurve(start, end);
        LineSegment2 firstLine = new LineSegment2(first, part[1] + (first - part[0]));
        LineSegment2 secondLine = new LineSegment2(second, part[1] + (second - part[2]));
        IntersectionList intersections = new IntersectionList();
        intersections.djyf(firstLine, secondLine);
        if (intersections.djxz() != 1 || !(intersections[0][0] >= 0d && intersections[1][0] >= 0d))
        {
            return DoublePoint2.Midpoint(firstLine[1], secondLine[1]);
        }
        DoublePoint2 result = intersections.djxu(0);
        if (start == 0d || end == 0d)
        {
            SnapToEdge(0, ref result);
        }
        if (start == 1d || end == 1d)
        {
            SnapToEdge(2, ref result);
        }
        if (NumericComparer.AreNearlyEqualTight(result.GetX(), first.GetX()))
        {
            result.SetX(first.GetX());
        }
        else if (NumericComparer.AreNearlyEqualTight(result.GetX(), second.GetX()))
        {
            result.SetX(second.GetX());
        }
        if (NumericComparer.AreNearlyEqualTight(result.GetY(), first.GetY()))
        {
            result.SetY(first.GetY());
        }
        else if (NumericComparer.AreNearlyEqualTight(result.GetY(), second.GetY()))
        {
            result.SetY(second.GetY());
        }
        return result;
    }

    public int FindRoots(Curve3 curve, double value, double[] roots)
    {
        return new CurveIntersector2(curve).SolveCoordinateX(value, roots);
    }

    public int FindRootsFast(Curve3 curve, double value, double[] roots)
    {
        return new CurveIntersector2(curve).SolveCoordinateY(value, roots);
    }

    public static int SolveUnitRootsAlt(double a, double b, double c, double[] roots)
    {
        double[] candidates = new double[2];
        int count = SolveQuadraticAlt(a, b, c, candidates);
        return CollectUnitRoots(candidates, count, roots);
    }

    public static int SolveQuadraticAlt(double a, double b, double c, double[] roots)
    {
        if (a == 0d)
        {
            return SolveLinear(b, c, roots);
        }
        double halfB = b / (2d * a);
        double ratio = c / a;
        if (NumericComparer.IsZeroSingle(a))
        {
            if (NumericComparer.IsLargeMagnitude(halfB) || NumericComparer.IsLargeMagnitude(ratio))
            {
                return SolveLinear(b, c, roots);
            }
        }
        double squared = halfB * halfB;
        if (!NumericComparer.AreRelativelyEqual(squared, ratio))
        {
            if (squared < ratio)
            {
                return 0;
            }
        }
        double root = 0d;
        if (squared > ratio)
        {
            root = Math.Sqrt(squared - ratio);
        }
        roots[0] = root - halfB;
        roots[1] = -root - halfB;
        return 1 + (NumericComparer.AreRelativelyEqual(roots[0], roots[1]) ? 0 : 1);
    }

    private static double Lerp(double from, double to, double t)
    {
        return from + (to - from) * t;
    }

    private static double EvaluateQuadratic(double p0, double p1, double p2, double t)
    {
        if (0d == t)
        {
            return p0;
        }
        if (1d == t)
        {
            return p2;
        }
        double first = Lerp(p0, p1, t);
        double second = Lerp(p1, p2, t);
        return Lerp(first, second, t);
    }

    private static double EvaluateX(DoublePoint2[] controlPoints, double t)
    {
        return EvaluateQuadratic(controlPoints[0].GetX(), controlPoints[1].GetX(), controlPoints[2].GetX(), t);
    }

    private static double EvaluateY(DoublePoint2[] controlPoints, double t)
    {
        return EvaluateQuadratic(controlPoints[0].GetY(), controlPoints[1].GetY(), controlPoints[2].GetY(), t);
    }

    private static int SolveExtremum(double numerator, double denominator, ref double t)
    {
        if (numerator < 0d)
        {
            numerator = -numerator;
            denominator = -denominator;
        }
        if (denominator == 0d || numerator == 0d || numerator >= denominator)
        {
            return 0;
        }
        double ratio = numerator / denominator;
        if (ratio == 0d)
        {
            return 0;
        }
        t = ratio;
        return 1;
    }

    private static int SolveLinear(double a, double b, double[] roots)
    {
        if (NumericComparer.IsZeroSingle(a))
        {
            roots[0] = 0d;
            if (b == 0d)
            {
                return 1;
            }
            return 0;
        }
        roots[0] = -b / a;
        return 1;
    }
}
