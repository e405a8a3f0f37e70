using System;
using System.Drawing;
/// <summary>
/// Float geometry helpers built on System.Drawing. Many overloads accept either a PointFList or an
/// array. The private overloads read the list when it is non-null and the array otherwise.
/// </summary>
internal static class GeometryHelpers
{
    /// <summary>
    /// Gets the center of rectangle. This is the intersection point of the two diagonal lines.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <returns>The center point of rectangle.</returns>
    public static PointF GetRectangleCenter(System.Drawing.RectangleF rect)
    {
        // For example, X = 10 and Width = 4 give a center X of 12.
        return new PointF(
            rect.X + rect.Width / 2,
            rect.Y + rect.Height / 2);
    }

    /// <summary>
    /// Gets the max distance of the rectangle's corners to the specified point.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <param name="point">The point.</param>
    internal static float GetMaxCornerDistance(
        RectangleF rect,
        PointF point)
    {
        // Starting at 0 is safe because distances are never negative.
        float maxDistance = 0f;
        PointF[] corners = GetCorners(rect);

        for (int i = 0;
             i < corners.Length;
             i++)
        {
            maxDistance = Math.Max(
                maxDistance,
                GetDistance(
                    point,
                    corners[i]));
        }

        return maxDistance;
    }

    /// <summary>
    /// Gets the average center of provided points.
    /// </summary>
    /// <param name="points">The points.</param>
    public static PointF GetCentroid(PointFList points)
    {
        return GetCentroid(points, null);
    }

    /// <summary>
    /// Gets the average center of provided points.
    /// </summary>
    /// <param name="points">The points.</param>
    public static PointF GetCentroid(PointF[] points)
    {
        return GetCentroid(null, points);
    }

    /// <summary>
    /// Gets the average center of provided points.
    /// </summary>
    /// <param name="points">The points in <see cref="PointFList"/>.</param>
    /// <param name="pointsArray">The points as array of PointF.</param>
    private static PointF GetCentroid(
        PointFList points,
        PointF[] pointsArray)
    {
        float sumX = 0f;
        float sumY = 0f;
        // With no points the division is 0/0, so both coordinates become NaN.
        int count = points != null ? points.GetCount() : pointsArray.Length;

        for (int i = 0; i < count; i++)
        {
            PointF point = points != null ? points[i] : pointsArray[i];
            sumX += point.X;
            sumY += point.Y;
        }

        // For example, (0,0), (4,0) and (4,2) give (8/3, 2/3).
        return new PointF(sumX / count, sumY / count);
    }

    /// <summary>
    /// Determines whether the specified point lies in the given rectangle.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <param name="point">The point.</param>
    public static bool IsPointInRectangle(
        RectangleF rect,
        PointF point)
    {
        // Points on the edges count as inside, within FloatComparer's tolerance.
        return FloatComparer.IsGreaterOrEqual(point.X, rect.X)
            && FloatComparer.IsLessOrEqual(point.X, rect.Right)
            && FloatComparer.IsGreaterOrEqual(point.Y, rect.Y)
            && FloatComparer.IsLessOrEqual(point.Y, rect.Bottom);
    }

    public static bool IsFiniteSize(RectangleF rect)
    {
        return FloatComparer.IsZero(rect.Width) && FloatComparer.IsZero(rect.Height);
    }

    /// <summary>
    /// Corners run top-left, top-right, bottom-right, bottom-left. Callers that index corners
    /// depend on this order.
    /// </summary>
    public static PointF[] GetCorners(RectangleF rect)
    {
        return new PointF[]
        {
            new PointF(rect.Left, rect.Top),
            new PointF(rect.Right, rect.Top),
            new PointF(rect.Right, rect.Bottom),
            new PointF(rect.Left, rect.Bottom)
        };
    }

    public static RectangleF TransformRectangle(
        RectangleF source,
        TransformMatrix matrix)
    {
        // The four corners are transformed and then boxed, so a rotated or skewed result stays
        // axis-aligned. The box can cover more area than the transformed shape.
        PointF[] corners = GetCorners(source);
        matrix.TransformPoints(corners);
        return GeometryHelpers.GetBoundingBox(corners);
    }

    public static System.Drawing.RectangleF ScaleRectangle(
        System.Drawing.RectangleF source,
        float value)
    {
        return GeometryHelpers.GetBoundingBox(GeometryHelpers.RotateCorners(source, value));
    }

    /// <summary>
    /// Gets the bounds of <see cref="PointFList"/>.
    /// </summary>
    /// <param name="points">The points.</param>
    public static RectangleF GetBoundingBox(PointFList points)
    {
        return GetBoundingBox(points, null);
    }

    /// <summary>
    /// Gets the bounds of specified array of PointF's.
    /// </summary>
    /// <param name="points">The points.</param>
    public static RectangleF GetBoundingBox(PointF[] points)
    {
        return GetBoundingBox(null, points);
    }

    /// <summary>
    /// Gets the bounds of specified points.
    /// </summary>
    /// <param name="points">The points in <see cref="PointFList"/>.</param>
    /// <param name="pointsArray">The points as array of PointF.</param>
    private static RectangleF GetBoundingBox(
        PointFList points,
        PointF[] pointsArray)
    {
        // Null or empty input returns RectangleF.Empty instead of throwing.
        if (points == null && pointsArray == null)
        {
            return RectangleF.Empty;
        }

        int i;
        float maxX, minX, maxY, minY;
        int count = points != null ? points.GetCount() : pointsArray.Length;

        if (count == 0)
        {
            return RectangleF.Empty;
        }

        PointF first = points != null ? points[0] : pointsArray[0];
        maxX = minX = first.X;
        maxY = minY = first.Y;
        for (i = 1; i < count; i++)
        {
            PointF current = points != null ? points[i] : pointsArray[i];
            // An else-if is enough here. The first point sets both bounds, so a value above the
            // max can never also be below the min.
            if (current.X > maxX)
            {
                maxX = current.X;
            }
            else if (current.X < minX)
            {
                minX = current.X;
            }

            if (current.Y > maxY)
            {
                maxY = current.Y;
            }
            else if (current.Y < minY)
            {
                minY = current.Y;
            }
        }

        // For example, (1,5) and (3,2) give the rectangle (1, 2, 2, 3).
        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    /// <summary>
    /// Rotates the corners of the given rectangle around its center.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <param name="angle">The rotation angle.</param>
    /// <returns>The rotated corner points.</returns>
    public static PointF[] RotateCorners(
        RectangleF rect,
        float angle)
    {
        TransformMatrix matrix = new TransformMatrix();
        matrix.RotateAt(
            angle,
            GetRectangleCenter(rect));
        PointF[] corners = GetCorners(rect);
        // The corner array is transformed in place and returned as the rotated points.
        matrix.TransformPoints(corners);

        return corners;
    }

    /// <summary>
    /// Rotates the point around the specified center by the given angle.
    /// </summary>
    /// <param name="point">The point to rotate.</param>
    /// <param name="center">Center of the rotation.</param>
    /// <param name="angle">The rotation angle.</param>
    /// <returns>The rotated point.</returns>
    public static PointF RotatePointAround(
        PointF point,
        PointF center,
        float angle)
    {
        TransformMatrix matrix = new TransformMatrix();
        matrix.RotateAt(angle, center);

        return matrix.TransformPoint(point);
    }

    /// <summary>
    /// Gets the bounds of two given rectangles.
    /// </summary>
    /// <param name="rect1">The rectangle 1.</param>
    /// <param name="rect2">The rectangle 2.</param>
    public static RectangleF UnionRectangles(
        RectangleF rect1,
        RectangleF rect2)
    {
        System.Drawing.PointF[] corners1 = GetCorners(rect1);
        System.Drawing.PointF[] corners2 = GetCorners(rect2);

        // Both rectangles' corners are boxed, so an empty rectangle still adds its location. For
        // example, (0,0,1,1) and (2,2,1,1) give (0,0,3,3).
        return GeometryHelpers.GetBoundingBox(new PointF[]
        {
            corners1[0], corners1[1], corners1[2], corners1[3],
            corners2[0], corners2[1], corners2[2], corners2[3]
        });
    }

    public static PointF DenormalizePoint(
        float x,
        float y,
        RectangleF box)
    {
        // Maps unit coordinates into the box. For example, (0.5, 0.5) in (10, 20, 100, 40) gives
        // (60, 40).
        return new PointF(x * box.Width + box.X, y * box.Height + box.Y);
    }

    /// <summary>
    /// Determines whether the path is clockwise.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns>
    ///   <c>true</c> if the path is clockwise; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsCounterClockwise(PointFList points)
    {
        return IsCounterClockwise(points, null);
    }

    /// <summary>
    /// Determines whether the path is clockwise.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns>
    ///   <c>true</c> if the path is clockwise; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsCounterClockwise(PointF[] points)
    {
        return IsCounterClockwise(null, points);
    }

    public static bool IsCounterClockwise(ElementRef[] points)
    {
        // Coordinates are narrowed to float before the orientation test.
        PointF[] flatPoints = new PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            ElementRef point = points[i];
            flatPoints[i] = new PointF(
                x: (float)point.GetX(),
                y: (float)point.GetY());
        }

        return IsCounterClockwise(flatPoints);
    }

    /// <summary>
    /// Determines whether the path is clockwise.
    /// </summary>
    /// <param name="points">The points in <see cref="PointFList"/>.</param>
    /// <param name="pointsArray">The points as array of PointF.</param>
    /// <returns>
    ///   <c>true</c> if the path is clockwise; otherwise, <c>false</c>.
    /// </returns>
    private static bool IsCounterClockwise(
        PointFList points,
        PointF[] pointsArray)
    {
        int i;
        float sum;
        int count, next;
        PointF point;
        // The sum adds the cross products of consecutive vertices taken relative to the centroid,
        // around the closed path. This gives twice the signed area. A positive sum is
        // counter-clockwise with y pointing up, which looks clockwise in y-down screen
        // coordinates.
        PointF center = GetCentroid(points, pointsArray);

        sum = 0;

        count = points != null ? points.GetCount() : pointsArray.Length;

        // Two points enclose no area, so direction comes only from whether the second point lies
        // to the right of the first. A vertical pair gives false.
        if (count == 2)
        {
            point = points != null ? points[1] : pointsArray[1];
            float secondX = point.X;
            point = points != null ? points[0] : pointsArray[0];
            return secondX - point.X > 0;
        }

        for (i = 0; i < count; i++)
        {
            // The last vertex pairs with the first to close the path.
            next = i == count - 1 ? 0 : i + 1;
            PointF current = points != null ? points[i] : pointsArray[i];
            PointF following = points != null ? points[next] : pointsArray[next];

            sum += (current.X - center.X) * (following.Y - center.Y) - (following.X - center.X) * (current.Y - center.Y);
        }

        return sum > 0;
    }

    /// <summary>
    /// Gets the distance.
    /// </summary>
    /// <param name="point1">The point1.</param>
    /// <param name="point2">The point2.</param>
    public static float GetDistance(
        PointF point1,
        PointF point2)
    {
        // For example, (0,0) and (3,4) are 5 apart.
        return (float)Math.Sqrt(FloatComparer.Square(point1.X - point2.X) + FloatComparer.Square(point1.Y - point2.Y));
    }

    /// <summary>
    /// Gets the distance.
    /// </summary>
    /// <param name="point1">The point1.</param>
    /// <param name="point2">The point2.</param>
    public static float GetDistance3D(
        ElementRef point1,
        ElementRef point2)
    {
        return (float)Math.Sqrt(FloatComparer.Square(point1.GetX() - point2.GetX()) + FloatComparer.Square(point1.GetY() - point2.GetY()) + FloatComparer.Square(point1.GetZ() - point2.GetZ()));
    }

    /// <summary>
    /// Determines whether two points are equal or almost equal by the degree of epsilon float value.
    /// </summary>
    /// <param name="first">The first value.</param>
    /// <param name="second">The second value.</param>
    /// <param name="epsilon">Specifies the degree of epsilon.</param>
    /// <returns>
    ///   <c>true</c> if the points are [almost] equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsWithinDistance(
        PointF first,
        PointF second,
        float epsilon)
    {
        // The test is strict, so a distance exactly equal to epsilon is not within.
        return GeometryHelpers.GetDistance(first, second) < epsilon;
    }

    /// <summary>
    /// Moves the first point along the line towards the second point by the given value.
    /// </summary>
    /// <param name="first">The point that is moved.</param>
    /// <param name="second">The point that defines the direction of the line.</param>
    /// <param name="value">The distance to move.</param>
    public static PointF OffsetPerpendicular(
        PointF first,
        PointF second,
        float value)
    {
        float dy = second.Y - first.Y;
        float dx = second.X - first.X;
        float slope = dy / dx;

        if (dx == 0d)
        {
            // Vertical line: the slope is undefined, so simply move the point
            // up or down.
            return new PointF(first.X, first.Y + value * Math.Sign(dy));
        }

        // deltaX scales value by the cosine of the line's angle, so the move has length value
        // along the line. For example, first (0,0), second (3,4) and value 5 give (3,4).
        float deltaX = value / (float)Math.Sqrt(1 + slope * slope);

        // The sign is flipped so the move heads toward second when second lies to the left.
        if (first.X > second.X)
        {
            deltaX = -deltaX;
        }

        float deltaY = slope * deltaX;

        return new PointF(
            first.X + deltaX,
            first.Y + deltaY);
    }

    /// <summary>
    /// Determines whether two points are equal or almost equal.
    /// </summary>
    /// <param name="first">The first value.</param>
    /// <param name="second">The second value.</param>
    /// <returns>
    ///   <c>true</c> if the points are [almost] equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool AreApproximatelyEqual(
        PointF first,
        PointF second)
    {
        // The tolerance is 0.001 in the points' own units.
        return GeometryHelpers.IsWithinDistance(first, second, 0.001f);
    }

    /// <summary>
    /// Determines whether two float values are equal or almost equal.
    /// </summary>
    /// <param name="first">The first value.</param>
    /// <param name="second">The second value.</param>
    /// <returns>
    ///   <c>true</c> if the numbers are [almost] equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool AreApproximatelyEqual(float first, float second)
    {
        return Math.Abs(second - first) < 0.001f;
    }

    /// <summary>
    /// Determines whether the first point lies in the second polygon, defined by its points.
    /// </summary>
    /// <param name="point">Point to test.</param>
    /// <param name="points">Points that represent polygon.</param>
    public static bool IsPointInPolygon(
        PointF point,
        PointF[] points)
    {
        return GeometryHelpers.IsPointInPolygon(point, null, points);
    }

    /// <summary>
    /// Determines whether the first point lies in the second polygon, defined by its points.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="points">The points.</param>
    /// <param name="pointsArray">The points as array of PointF.</param>
    public static bool IsPointInPolygon(
        PointF point,
        PointFList points,
        PointF[] pointsArray)
    {
        // Even-odd ray test. It counts the polygon edges crossed by a horizontal ray from the
        // point. nextIndex wraps to 0, so the last edge closes the polygon. The strict lower bound
        // and inclusive upper bound count a vertex at the ray's height once rather than for both
        // edges that meet there.
        int nextIndex = 0;
        int crossings = 0;
        int count = points != null ? points.GetCount() : pointsArray.Length;

        for (int i = 0; i < count; i++)
        {
            ++nextIndex;

            if (nextIndex == count)
            {
                nextIndex = 0;
            }

            PointF b1 = points != null ? points[i] : pointsArray[i];
            PointF b2 = points != null ? points[nextIndex] : pointsArray[nextIndex];

            // dx1 = point.X - b1.X
            float dx1 = point.X - b1.X;

            // dy1 = point.Y - b1.Y
            float dy1 = point.Y - b1.Y;

            // dx2 = b2.X - b1.X
            float dx2 = b2.X - b1.X;

            // dy2 = b2.Y - b1.Y
            float dy2 = b2.Y - b1.Y;

            // C = dx2 * dy1 - dx1 * dy2
            bool isLeft = dx2 * dy1 - dx1 * dy2 > 0;

            float epsilon = 1e-15f;

            // crossing
            // b1.Y < P.Y <= b2.Y
            // check if point is between y's and that segment isn't parallel to x axis  
            // isLeft
            // determine sign of the vector { b1 - b2, P - b2 }
            // if C == zero then P lies on the line 
            // if sign of C is positive then P lies on the left of the line
            // b2.Y < P.Y <= b1.Y
            // check if point is between y's and that segment isn't parallel to x axis  
            if (isLeft && b1.Y < point.Y && FloatComparer.IsLessOrEqual(point.Y, b2.Y, epsilon) ||
                !isLeft && b2.Y < point.Y && FloatComparer.IsLessOrEqual(point.Y, b1.Y, epsilon))
            {
                crossings++;
            }
        }

        // if crossing value is odd point is inside polygon otherwise its outside
        return crossings % 2 != 0;
    }

    public static bool IsPointInPolygon(ElementRef withPoint, ExpandableGroup polygon)
    {
        // Polygon vertices are narrowed to float before the 2D test.
        PointF[] points = new PointF[polygon.GetCount()];
        for (int i = 0; i < polygon.GetCount(); ++i)
        {
            ElementRef point = polygon[i];
            points[i] = new PointF((float)point.GetX(), (float)point.GetY());
        }

        return GeometryHelpers.IsPointInPolygon(
            new PointF((float)withPoint.GetX(), (float)withPoint.GetY()),
            points);
    }

    /// <summary>
    /// Calculates a 2D cubic Bezier point at step t. Time complexity is O(1).
    /// </summary>
    /// <param name="start">Start cubic Bezier point.</param>
    /// <param name="inStart">Check start point vector.</param>
    /// <param name="inEnd">Check end point vector.</param>
    /// <param name="end">End cubic Bezier point.</param>
    /// <param name="t">Time parameter that describes position along the curve. 0 at the start of the curve and 1 at the end of it.</param>
    /// <returns>Point on a curve at specified step t.</returns>
    public static PointF GetBezierPoint(PointF start, PointF inStart, PointF inEnd, PointF end, float t)
    {
        // These are the Bernstein weights (1-t)^3, 3t(1-t)^2, 3t^2(1-t) and t^3, which sum to 1. t
        // = 0 gives start and t = 1 gives end. t = 0.5 gives (start + 3*inStart + 3*inEnd + end) /
        // 8.
        float x = 1 - t;
        double y = Math.Pow(x, 2);
        double @as = Math.Pow(x, 3);
        double by = Math.Pow(t, 2);
        double cp = Math.Pow(t, 3);

        return new PointF(
            (float)((start.X * @as) + (3 * t * y * inStart.X) + (3 * by * x * inEnd.X) + (cp * end.X)),
            (float)((start.Y * @as) + (3 * t * y * inStart.Y) + (3 * by * x * inEnd.Y) + (cp * end.Y)));
    }

    /// <summary>
    /// Calculates the curvature of cubic Bezier subpath at step t.
    /// </summary>
    /// <param name="start">Start cubic Bezier point.</param>
    /// <param name="inStart">Check start point vector.</param>
    /// <param name="inEnd">Check end point vector.</param>
    /// <param name="end">End cubic Bezier point.</param>
    /// <param name="t">Time parameter that describes position along the curve. 0 at the start of the curve and 1 at the end of it.</param>
    /// <returns>Cubic Bezier curvature at step t.</returns>
    public static double GetBezierCurvature(PointF start, PointF inStart, PointF inEnd, PointF end, float t)
    {
        // Curvature is |x'y'' - y'x''| / (x'^2 + y'^2)^(3/2). A straight segment gives 0. Where
        // both first derivatives are zero, the division yields NaN or infinity.
        double x = 1 - t;
        double y = Math.Pow(x, 2);
        double @as = Math.Pow(t, 2);

        double firstDerivative =
            (-3 * start.X * y) + (3 * inStart.X * x * (1 - (3 * t))) + (3 * inEnd.X * t * ((2 * 1) - (3 * t))) +
            (3 * end.X * @as);
        double firstDerivativeY =
            (-3 * start.Y * y) + (3 * inStart.Y * x * (1 - (3 * t))) + (3 * inEnd.Y * t * ((2 * 1) - (3 * t))) +
            (3 * end.Y * @as);

        double secondDerivative = 6 * start.X * (1 - t) - 6 * inStart.X * ((2 * 1) - (3 * t)) + 6 * inEnd.X * (1 - (3 * t)) + 6 * end.X * t;
        double secondDerivativeY = 6 * start.Y * (1 - t) - 6 * inStart.Y * ((2 * 1) - (3 * t)) + 6 * inEnd.Y * (1 - (3 * t)) + 6 * end.Y * t;

        double ex = Math.Pow(firstDerivative, 2);
        double id = Math.Pow(firstDerivativeY, 2);

        double on = Math.Abs((firstDerivative * secondDerivativeY - firstDerivativeY * secondDerivative) / Math.Pow(ex + id, 3d / 2));

        return on;
    }

    /// <summary>
    /// Calculates the measure of a path contained in cubic Bezier points by steps 0.1 of length.
    /// </summary>
    /// <param name="start">Start Bezier point.</param>
    /// <param name="inStart">Check start point vector.</param>
    /// <param name="inEnd">Check end point vector.</param>
    /// <param name="end">End Bezier point.</param>
    public static double GetBezierLength(
        PointF start,
        PointF inStart,
        PointF inEnd,
        PointF end)
    {
        // Sums ten chord lengths between sampled points. Chords never exceed the arc, so a curved
        // path's length comes out at or below its true value.
        double length = 0d;
        // max cumulative step (weight) is 1
        PointF current = GeometryHelpers.GetBezierPoint(start, inStart, inEnd, end, 0);
        for (int i = 1; i <= 10; i++)
        {
            float step = i / 10f;
            PointF previous = current;
            current = GeometryHelpers.GetBezierPoint(start, inStart, inEnd, end, step);

            length += Math.Sqrt(Math.Pow(previous.X - current.X, 2d) + Math.Pow(previous.Y - current.Y, 2d));
        }

        return length;
    }

    /// <summary>
    /// Calculates a point on a Bezier path of any degree using Bernstein polynomials.
    /// </summary>
    /// <param name="points">Bezier path points.</param>
    /// <param name="distance">Distance of a point from the path start ranging from 0 to 1.</param>
    /// <remarks>Uses the Binomial distribution for the weights.</remarks>
    public static ElementRef GetBezierPoint3D(ElementRef[] points, float distance)
    {
        ElementRef result = new ElementRef();
        for (int i = 0; i < points.Length; i++)
        {
            // The weight is C(n,i) t^i (1-t)^(n-i) with n = points.Length - 1. For example, three
            // points at 0.5 get weights 0.25, 0.5 and 0.25.
            double weight = GeometryHelpers.GetBinomialProbability(i, points.Length - 1, (double)distance);

            result.SetX(result.GetX() + points[i].GetX() * weight);
            result.SetY(result.GetY() + points[i].GetY() * weight);
            result.SetZ(result.GetZ() + points[i].GetZ() * weight);
        }

        return result;
    }

    /// <summary>
    /// Binomial distribution probability.
    /// </summary>
    private static double GetBinomialProbability(int indexOfPoint, int numTrials, double successProbability)
    {
        return
            (FloatComparer.Factorial(numTrials) /
            (FloatComparer.Factorial(indexOfPoint) *
            FloatComparer.Factorial(numTrials - indexOfPoint)))
            * (Math.Pow(successProbability, indexOfPoint)
            * Math.Pow(1d - successProbability, numTrials - indexOfPoint));
    }

    /// <summary>
    /// Determines whether the sizes are equal with epsilon parameter as accuracy.
    /// </summary>
    /// <param name="size1">The size1.</param>
    /// <param name="size2">The size2.</param>
    /// <param name="checkSides">if set to <c>true</c> checks for swapped sides either.</param>
    /// <param name="epsilon">Allowed discrepancy in size.</param>
    /// <returns>
    /// True if sizes are equal withing allowed discrepancy
    /// </returns>
    public static bool AreSizesEqual(
        SizeF size1,
        SizeF size2,
        bool checkSides,
        double epsilon)
    {
        if (checkSides)
        {
            if ((Math.Abs(size1.Width - size2.Height) <= epsilon
                && Math.Abs(size1.Height - size2.Width) <= epsilon)
                || (Math.Abs(size1.Width - size2.Width) <= epsilon
                && Math.Abs(size1.Height - size2.Height) <= epsilon))
            {
                return true;
            }
        }
        else
        {
            if (Math.Abs(size1.Width - size2.Width) <= epsilon
                && Math.Abs(size1.Height - size2.Height) <= epsilon)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds the size to the point.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="size">The size.</param>
    /// <returns>PointF with added size.</returns>
    public static PointF AddSize(
        PointF point,
        SizeF size)
    {
        return new PointF(
            point.X + size.Width,
            point.Y + size.Height);
    }

    /// <summary>
    /// Determines the intersected point of two lines.
    /// </summary>
    /// <param name="a1">The a1.</param>
    /// <param name="a2">The a2.</param>
    /// <param name="b1">The b1.</param>
    /// <param name="b2">The b2.</param>
    public static PointF GetSegmentIntersection(
        PointF a1,
        PointF a2,
        PointF b1,
        PointF b2)
    {
        // If both endpoints of one segment fall on the same side of the other segment's line, or
        // both are collinear with it, the segments cannot cross. PointF.Empty, which is (0,0), is
        // returned.
        if (GeometryHelpers.GetOrientation(a1, a2, b1) == GeometryHelpers.GetOrientation(a1, a2, b2)
            || GeometryHelpers.GetOrientation(b1, b2, a1) == GeometryHelpers.GetOrientation(b1, b2, a2))
        {
            return System.Drawing.PointF.Empty;
        }

        // segment AB intersects segment CD only when points A and B belongs to the different sides of CD segment and at the same time
        // points C and D belongs to the different sides of AB segment

        return PathRouter.IntersectLines(a1, a2, b1, b2);
    }

    /// <summary>
    /// Determines rotation direction of triangle defined by given three points.
    /// </summary>
    /// <param name="first">Triangle first vertice.</param>
    /// <param name="second">Triangle second vertice.</param>
    /// <param name="third">Triangle third vertice.</param>
    /// <returns>Negative value if the points are clockwise, positive if counter-clockwise, zero if the points are collinear.</returns>
    public static int GetOrientation(
        PointF first,
        PointF second,
        PointF third)
    {
        // d is the z component of (second - first) x (third - first). For example, (0,0), (1,0)
        // and (0,1) give d = 1, so the result is 1.
        float d = (second.X - first.X) * (third.Y - first.Y) - (second.Y - first.Y) * (third.X - first.X);

        if (d < 0)
        {
            return -1;
        }

        if (d > 0)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns the distance between points.
    /// </summary>
    /// <param name="point1">First Point.</param>
    /// <param name="point2">Second Point.</param>
    public static float GetEuclideanDistance(PointF point1, PointF point2)
    {
        return (float)Math.Sqrt(Math.Pow(point2.X - point1.X, 2) + Math.Pow(point2.Y - point1.Y, 2));
    }

    /// <summary>
    /// Check if array is convex.
    /// </summary>
    /// <param name="points">Input points.</param>
    public static bool IsConvexPolygon(ExpandableGroup points)
    {
        //rotationDirection 0 if collinear, 1 if counter-clockwise, -1 if clockwise
        if (points.GetCount() < 3)
        {
            return false;
        }

        //for each peak check if rotation direction is the same
        for (int i = 0; i < points.GetCount() - 1; ++i)
        {
            int j;
            int xDirection = 0;
            int rotationDirection;

            System.Drawing.PointF l1 = new System.Drawing.PointF((float)points[i].GetX(), (float)points[i].GetY());
            System.Drawing.PointF l2 = new System.Drawing.PointF((float)points[i + 1].GetX(), (float)points[i + 1].GetY());

            //check for external point rotation direction to wrap up the result as is for the whole shape

            for (j = 0; j < points.GetCount(); j++)
            {
                System.Drawing.PointF point = new System.Drawing.PointF((float)points[j].GetX(), (float)points[j].GetY());
                rotationDirection = GeometryHelpers.GetOrientation(l1, l2, point);

                if (rotationDirection != 0)
                {
                    //take the first non-collinear rotation direction as the reference
                    if (xDirection == 0)
                    {
                        // The first non-zero orientation becomes the reference for this edge.
                        // Collinear points never change it.
                        xDirection = rotationDirection;
                    }

                    //if collinear or same rotation direction then continue if not return false
                    if (rotationDirection != xDirection)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Check if array of floats can be any kind of identity matrix.
    /// </summary>
    /// <returns>
    /// true if matrix is not identity matrix at all.
    /// </returns>
    public static bool IsValidParameters(float[] values)
    {
        bool isIdentity;
        // Null, empty or exactly {0, 1} count as identity and return false. Any other array
        // returns true.
        if (values == null || values.Length == 0
            || (values.Length == 2 && values[0] == 0.0 && values[1] == 1.0))
        { isIdentity = true; }
        else
        { isIdentity = false; }

        return !isIdentity;
    }

    /// <summary>
    /// Creates segment points from single point of a curve containing three points with fourth auxiliary point.
    /// </summary>
    /// <param name="poi">The point of intersect.</param>
    /// <param name="p">The second point of a curve.</param>
    /// <param name="d">The third point of a curve.</param>
    /// <param name="length">The offset length.</param>
    /// <returns> Array of two segment points: inner and outter.</returns>
    public static PointF[] GetMiterJoinPoints(PointF poi, PointF p, PointF d, float length)
    {
        System.Drawing.PointF[] firstInner = PathRouter.OffsetLine(poi, p, length);
        System.Drawing.PointF[] secondInner = PathRouter.OffsetLine(p, d, length);

        System.Drawing.PointF[] firstOuter = PathRouter.OffsetLine(poi, p, -length);
        System.Drawing.PointF[] secondOuter = PathRouter.OffsetLine(p, d, -length);

        System.Drawing.PointF inner, outter;

        // When one segment has zero length, the offset end of the other segment is used instead of
        // intersecting the offset lines.
        if (poi == p)
        {
            inner = secondInner[0];
            outter = secondOuter[0];
        }
        else if (p == d)
        {
            inner = firstInner[1];
            outter = firstOuter[1];
        }
        else
        {
            inner = GeometryHelpers.GetLineIntersection(firstInner[0], firstInner[1], secondInner[0], secondInner[1]);
            outter = GeometryHelpers.GetLineIntersection(firstOuter[0], firstOuter[1], secondOuter[0], secondOuter[1]);
        }

        return new System.Drawing.PointF[] { inner, outter };
    }

    /// <summary>
    /// Gets the intersection of two lines.
    /// </summary>
    /// <param name="first">A1.</param>
    /// <param name="second">A2.</param>
    /// <param name="third">B1.</param>
    /// <param name="fourth">B2.</param>
    private static PointF GetLineIntersection(PointF first, PointF second, PointF third, PointF fourth)
    {
        // Each line is written as A*x + B*y = C, with A = dy and B = -dx, and then solved by
        // Cramer's rule.
        float dyA = second.Y - first.Y;
        float dxA = first.X - second.X;
        float dyB, dxB, delta;
        float cA = dyA * first.X + dxA * first.Y;
        dyB = fourth.Y - third.Y;
        dxB = third.X - fourth.X;
        float cB = dyB * third.X + dxB * third.Y;
        delta = dyA * dxB - dyB * dxA;

        // Parallel or coincident lines have no single crossing, so second is returned as the
        // fallback.
        if (FloatComparer.IsZero(delta))
        {
            return second;
        }

        // For example, (0,0)-(2,2) and (0,2)-(2,0) give delta = -8 and the point (1,1).
        return new PointF((dxB * cA - dxA * cB) / delta, (dyA * cB - dyB * cA) / delta);
    }

    /// <summary>
    /// Intersects the segment p1p2 with p3p4, return null if no intersection or PointF if intersection is found.
    /// </summary>
    /// <param name="p1">The p1.</param>
    /// <param name="p2">The p2.</param>
    /// <param name="p3">The p3.</param>
    /// <param name="p4">The p4.</param>
    public static PointF IntersectSegments(PointF p1, PointF p2, PointF p3, PointF p4)
    {
        //http://stackoverflow.com/questions/1966587/given-two-line-segments-create-a-method-that-detects-if-they-intersect-and-the

        float x3, y3, s1X, s1Y;
        float x1 = p1.X;
        float y1 = p1.Y;
        s1X = p2.X - p1.X;
        s1Y = p2.Y - p1.Y;
        x3 = p3.X;
        y3 = p3.Y;
        float x4 = p4.X;
        float y4 = p4.Y;

        if (s1Y / s1X != (y4 - y3) / (x4 - x3))
        {
            float d = s1X * (y4 - y3) - s1Y * (x4 - x3);
            if (d != 0)
            {
                float s = ((y1 - y3) * (x4 - x3) - (x1 - x3) * (y4 - y3)) / d;
                float t = ((y1 - y3) * s1X - (x1 - x3) * s1Y) / d;
                if (FloatComparer.IsGreaterOrEqual(s, 0f) && FloatComparer.IsLessOrEqual(s, 1f) && FloatComparer.IsGreaterOrEqual(t, 0f) && FloatComparer.IsLessOrEqual(t, 1f))
                {
                    // s is the fraction along p1p2, so the point lies on the first line at that
                    // fraction.
                    return new PointF(x1 + s * s1X, y1 + s * s1Y);
                }
            }
        }

        // When no point is found the result is (NaN, NaN), which IsNaNPoint detects.
        return new PointF(float.NaN, float.NaN);
    }

    /// <summary>
    /// Determines whether the specified point is NaN.
    /// </summary>
    /// <param name="point">The point.</param>
    public static bool IsNaNPoint(PointF point)
    {
        // Only a point with both coordinates NaN counts.
        return float.IsNaN(point.X) && float.IsNaN(point.Y);
    }
}
