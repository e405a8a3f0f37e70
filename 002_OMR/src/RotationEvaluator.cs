/*
 * Decides a matched element's corner orientation by placing its point A in a quadrant around the
 * center of a byte matrix and testing A's bounding box against segments between its corner points.
 * EvaluateRotation runs Analyze, which tries eight fixed quadrant-and-segment pairings in order.
 * It stores the first matching RotationPointPosition through SetRotationPoint and reports 0, or -1
 * if none matches. Segment hits come from a parametric line-intersection test.
 */
using Aspose.OMR.Generation;
using Aspose.OMR.Model.Elementary;

#pragma warning disable 1591

internal sealed class RotationEvaluator : ScoreCalculatorBase
{
    private readonly PooledByteMatrix content;
    /// <summary>
    /// The matrix center, at half its width and height, which the quadrant tests compare against.
    /// </summary>
    private readonly Point baz;

    internal RotationEvaluator(PooledByteMatrix matrix)
    {
        this.content = matrix;
        this.baz = new Point(Matrix.Width / 2, Matrix.Height / 2);
    }

    private PooledByteMatrix Matrix => this.content;

    private Point Point => this.baz;

    public float EvaluateRotation(ElementCorners corners)
    {
        bool found = Analyze(corners);

        // On -1 no rotation point has been set on corners.
        return found ? 0 : -1;
    }

    private bool Analyze(ElementCorners matchingLocation)
    {
        // Each array is a segment built from the Point that fdw() returns: position11to22 joins B
        // and C, position11to44 B and E, position33to44 E and D, position33to11 D and C.
        var position11to22 = new[]
        {
            matchingLocation.GetPointB().fdw(), matchingLocation.GetPointC().fdw()
        };
        var position11to44 = new[]
        {
            matchingLocation.GetPointB().fdw(), matchingLocation.GetPointE().fdw()
        };
        var position33to44 = new[]
        {
            matchingLocation.GetPointE().fdw(), matchingLocation.GetPointD().fdw()
        };
        var position33to11 = new[]
        {
            matchingLocation.GetPointD().fdw(), matchingLocation.GetPointC().fdw()
        };

        // The first match wins, which matters because quadrant bounds are inclusive and a box can
        // cross several segments; with A up-left and its box crossing both B-C and B-E, the result
        // is TopLeft2, not TopLeft1.
        if (IsPointInSpecificArea(matchingLocation.GetPointA().fdw(), true, true) &&
            IsPointOnSegmentOfStraightLineInBoundedBox(matchingLocation.GetPointA().fdy(), position11to22))
        {
            matchingLocation.SetRotationPoint(RotationPointPosition.TopLeft2);
            return true;
        }

        if (IsPointInSpecificArea(matchingLocation.GetPointA().fdw(), true, false) &&
            IsPointOnSegmentOfStraightLineInBoundedBox(matchingLocation.GetPointA().fdy(), position11to22))
        {
            matchingLocation.SetRotationPoint(RotationPointPosition.TopRight2);
            return true;
        }

        if (IsPointInSpecificArea(matchingLocation.GetPointA().fdw(), true, false) &&
            IsPointOnSegmentOfStraightLineInBoundedBox(matchingLocation.GetPointA().fdy(), position33to11))
        {
            matchingLocation.SetRotationPoint(RotationPointPosition.TopRight1);
            return true;
        }

        if (IsPointInSpecificArea(matchingLocation.GetPointA().fdw(), false, false) &&
            IsPointOnSegmentOfStraightLineInBoundedBox(matchingLocation.GetPointA().fdy(), position33to11))
        {
            matchingLocation.SetRotationPoint(RotationPointPosition.BottomRight1);
            return true;
        }

        if (IsPointInSpecificArea(matchingLocation.GetPointA().fdw(), false, false) &&
            IsPointOnSegmentOfStraightLineInBoundedBox(matchingLocation.GetPointA().fdy(), position33to44))
        {
            matchingLocation.SetRotationPoint(RotationPointPosition.BottomRight2);
            return true;
        }

        if (IsPointInSpecificArea(matchingLocation.GetPointA().fdw(), false, true) &&
            IsPointOnSegmentOfStraightLineInBoundedBox(matchingLocation.GetPointA().fdy(), position33to44))
        {
            matchingLocation.SetRotationPoint(RotationPointPosition.BottomLeft2);
            return true;
        }

        if (IsPointInSpecificArea(matchingLocation.GetPointA().fdw(), false, true) &&
            IsPointOnSegmentOfStraightLineInBoundedBox(matchingLocation.GetPointA().fdy(), position11to44))
        {
            matchingLocation.SetRotationPoint(RotationPointPosition.BottomLeft1);
            return true;
        }

        if (IsPointInSpecificArea(matchingLocation.GetPointA().fdw(), true, true) &&
            IsPointOnSegmentOfStraightLineInBoundedBox(matchingLocation.GetPointA().fdy(), position11to44))
        {
            matchingLocation.SetRotationPoint(RotationPointPosition.TopLeft1);
            return true;
        }

        return false;
    }

    /// <summary>
    /// isToUp selects Y at or below the center's Y, and isToLeft selects X at or below its X.
    /// Bounds are inclusive, so with the center at (50, 40) a point at (50, 10) passes with isToUp
    /// true for either isToLeft value.
    /// </summary>
    private bool IsPointInSpecificArea(Point point, bool isToUp, bool isToLeft)
    {
        bool checkY = false;
        bool checkX = false;

        if (isToUp)
        {
            checkY = point.Y <= Point.Y;
        }
        else
        {
            checkY = point.Y >= Point.Y;
        }

        if (isToLeft)
        {
            checkX = point.X <= Point.X;
        }
        else
        {
            checkX = point.X >= Point.X;
        }

        return checkX && checkY;
    }

    private bool
        IsPointOnSegmentOfStraightLineInBoundedBox(BoundingBox areaLocation, Point[] segmentStraightLinePoints)
    {
        // Only the four box edges are tested, so a segment lying wholly inside the box without
        // touching an edge returns false.
        var segmentOfLineLocation = new[] { areaLocation.TopLeft, areaLocation.TopRight };
        if (AreLinesIntersect(segmentOfLineLocation, segmentStraightLinePoints))
            return true;

        var firstSegmentOfLineLocation = new[] { areaLocation.TopLeft, areaLocation.BottomLeft };
        if (AreLinesIntersect(firstSegmentOfLineLocation, segmentStraightLinePoints))
            return true;

        var secondSegmentOfLineLocation = new[] { areaLocation.TopRight, areaLocation.BottomRight };
        if (AreLinesIntersect(secondSegmentOfLineLocation, segmentStraightLinePoints))
            return true;

        var thirdSegmentOfLineLocation = new[] { areaLocation.BottomLeft, areaLocation.BottomRight };
        if (AreLinesIntersect(thirdSegmentOfLineLocation, segmentStraightLinePoints))
            return true;

        return false;
    }

    private bool AreLinesIntersect(Point[] firstStraightLinePoints, Point[] secondStraightLinePoints)
    {
        return FindIntersection(firstStraightLinePoints[0].X, firstStraightLinePoints[0].Y,
            firstStraightLinePoints[1].X, firstStraightLinePoints[1].Y,
            secondStraightLinePoints[0].X, secondStraightLinePoints[0].Y,
            secondStraightLinePoints[1].X, secondStraightLinePoints[1].Y, out _, out _);
    }

    private bool FindIntersection(double x1, double y1, double x2, double y2, double x3, double y3, double x4,
        double y4, out double iX, out double iY)
    {
        // Solves P1 + s*(a1, b1) = P3 + t*(a2, b2), with s on the first segment and t on the
        // second; the shared denominator is the cross product of the two directions. For parallel
        // or collinear segments it is zero, the quotients become infinite or NaN, and the range
        // test fails.
        var a1 = x2 - x1;
        var b1 = y2 - y1;
        var a2 = x4 - x3;
        var b2 = y4 - y3;
        var t = (-b1 * (x1 - x3) + a1 * (y1 - y3)) / (-a2 * b1 + a1 * b2);
        var s = (a2 * (y1 - y3) - b2 * (x1 - x3)) / (-a2 * b1 + a1 * b2);

        // Both parameters in [0, 1] put the crossing on both segments, endpoints included; for
        // (0,0)-(2,2) against (0,2)-(2,0) the denominator is -8, s and t are both 0.5, and the
        // point is (1, 1).
        if (t >= 0 && t <= 1 && s >= 0 && s <= 1)
        {
            // intersection
            iX = x1 + (s * a1);
            iY = y1 + (s * b1);
            return true;
        }

        // no intersection
        iX = 0;
        iY = 0;
        return false;
    }
}
