/*
 * Static geometry and number helpers with no shared state, so calls can come in any order. Most
 * are single calculations, and a few build on others: GetArcPoint uses GetDistance, GetStartAngle,
 * DegreesToRadians and GetMidpoint; GetPointOnEllipse uses DegreesToRadians; LeastCommonMultiple
 * divides by GreatestCommonDivisor. GetTransformedBounds hands its array to matrix.TransformPoints
 * and then bounds that same array with GetBounds.
 */
using System;

namespace ZenviNor
{
	/// <summary>
	/// Helper methods
	/// </summary>
	internal static class GeometryUtils
    {
		public static uint AlignToFourBytes(uint size)
        {
            uint resultSize = size;
            // size & 3 is size modulo 4, and 4 minus it is the padding needed. For example, 5
            // gives 5 & 3 = 1, padding 3, result 8. A multiple of four gives padding 4, which the
            // check below treats as already aligned, so 8 stays 8.
            uint remainder = 4 - (size & 3);
            if (remainder != 4)
            {
                resultSize += remainder;
            }

            return resultSize;
        }

        public static double GetDistance(PointF point1, PointF point2)
        {
            // Euclidean distance, computed as the square root of the summed squared coordinate
            // differences; (0,0) to (3,4) gives 5.
            return Math.Sqrt(Math.Pow((double)(point1.X - point2.X), 2) + Math.Pow((double)(point1.Y - point2.Y), 2));
        }

        public static double DegreesToRadians(double degree)
        {
            // The factor equals pi/180, so 180 degrees gives about 3.14159.
            double radiansPerDegree = 0.017453292519943295;
            return radiansPerDegree * degree;
        }

        public static double RadiansToDegrees(double radian)
        {
            // The factor equals 180/pi, so pi radians gives about 180.
            double degreesPerRadian = 57.29577951308232;
            return degreesPerRadian * radian;
        }

        public static RectangleF GetBoundingRectangle(PointF point1, PointF point2)
        {
            // Taking min and max per axis makes the result the same whichever diagonal corners are
            // passed and in whichever order.
            float xMin = Math.Min(point1.X, point2.X);            
            float yMin = Math.Min(point1.Y, point2.Y);            
            float xMax = Math.Max(point1.X, point2.X);
            float yMax = Math.Max(point1.Y, point2.Y);

            return RectangleF.FromLeftTopRightBottom(xMin, yMin, xMax, yMax);
        }

        public static Rectangle GetBoundingRectangle(Point point1, Point point2)
        {
            int xMin = Math.Min(point1.X, point2.X);
            int yMin = Math.Min(point1.Y, point2.Y);
            int xMax = Math.Max(point1.X, point2.X);
            int yMax = Math.Max(point1.Y, point2.Y);

            return Rectangle.FromLeftTopRightBottom(xMin, yMin, xMax, yMax);
        }

        public static Point GetMidpoint(Point point1, Point point2)
        {
            // Integer division truncates toward zero, so (1,0) and (2,0) give (1,0), and a sum of
            // -3 gives -1.
            return new Point((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
        }

        public static PointF GetMidpoint(PointF point1, PointF point2)
        {
            return new PointF((point1.X + point2.X) / 2.0f, (point1.Y + point2.Y) / 2.0f);
        }

        public static Point GetMidpoint(Rectangle rect)
        {
            return new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
        }

        public static PointF GetMidpoint(RectangleF rect)
        {
            return new PointF((rect.Left + rect.Right) / 2.0f, (rect.Top + rect.Bottom) / 2.0f);
        }

        public static PointF GetCentroid(PointF[] pointsContour)
        {
            if (pointsContour == null)
            {
                // An empty array yields PointF.Empty rather than dividing by zero; otherwise the
                // result is the plain average of all points.
                throw new ArgumentNullException("points");
            }
            if (pointsContour.Length != 0)
            {
                float x = 0;
                float y = 0;
                foreach (PointF pf in pointsContour)
                {
                    x += pf.X;
                    y += pf.Y;
                }
                return new PointF(x / pointsContour.Length, y / pointsContour.Length);
            }
            else
            {
                return PointF.Empty;
            }
        }

        public static Rectangle GetBounds(Point[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            else if (points.Length == 0)
            {
                return Rectangle.Empty;
            }
            else
            {
                // Seeding min with MaxValue and max with MinValue lets the first point set both
                // bounds; each later point can only widen them.
                int xMin = Int32.MaxValue;
                int xMax = Int32.MinValue;
                int yMin = Int32.MaxValue;
                int yMax = Int32.MinValue;

                foreach (Point p in points)
                {
                    if (p.X < xMin)
                    {
                        xMin = p.X;
                    }
                    if (p.X > xMax)
                    {
                        xMax = p.X;
                    }
                    if (p.Y > yMax)
                    {
                        yMax = p.Y;
                    }
                    if (p.Y < yMin)
                    {
                        yMin = p.Y;
                    }
                }
                return Rectangle.FromLeftTopRightBottom(xMin, yMin, xMax, yMax);
            }
        }

        public static RectangleF GetTransformedBounds(PointF[] points, Matrix matrix)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException("transform");
            }
            // Bounds are taken from the same array after TransformPoints, so the result reflects
            // whatever that call leaves in it.
            matrix.TransformPoints(points);
            return GetBounds(points);
        }

        public static RectangleF GetBounds(PointF[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            else if (points.Length == 0)
            {
                return RectangleF.Empty;
            }
            else
            {
                // Single.MinValue is the most negative float, so any finite coordinate replaces it
                // on the first comparison.
                float xMin = Single.MaxValue;
                float xMax = Single.MinValue;
                float yMin = Single.MaxValue;
                float yMax = Single.MinValue;

                foreach (PointF p in points)
                {
                    if (p.X < xMin)
                    {
                        xMin = p.X;
                    }
                    if (p.X > xMax)
                    {
                        xMax = p.X;
                    }
                    if (p.Y > yMax)
                    {
                        yMax = p.Y;
                    }
                    if (p.Y < yMin)
                    {
                        yMin = p.Y;
                    }

                }
                return RectangleF.FromLeftTopRightBottom(xMin, yMin, xMax, yMax);
            }
        }

        public static RectangleF GetUnionBounds(RectangleF[] rects)
        {
            if (rects == null)
            {
                throw new ArgumentNullException("rectangles");
            }
            // Empty rectangles are skipped and the first non-empty one seeds the result, so an
            // empty rectangle never takes part in a union; a null throws, while all-empty or
            // zero-length input returns RectangleF.Empty.
            RectangleF result = RectangleF.Empty;
            foreach (RectangleF rect in rects)
            {
                if (!rect.IsEmpty)
                {
                    if (result.IsEmpty)
                    {
                        result = rect;
                    }
                    else
                    {
                        result = RectangleF.Union(rect, result);
                    }
                }
            }
            return result;
        }

        public static PointF GetPointOnEllipse(RectangleF rect, double angle)
        {
            // The half-width and half-height act as the ellipse radii about the rectangle's
            // centre. For a rectangle at (0,0) of size 10x4, angle 0 gives (10,2) and angle 90
            // gives about (5,4).
            double a2 = rect.Width / 2;
            double b2 = rect.Height / 2;
            double fi = DegreesToRadians(angle);
            return new PointF((float)(Math.Cos(fi) * a2) + rect.Left + rect.Width / 2.0f, (float)(Math.Sin(fi) * b2) + rect.Top + rect.Height / 2.0f);
        }

        public static double GetAngle(PointF point1, PointF point2, PointF point3)
        {
            double startAngle = 0;
            // The case where point2 lies straight to the right of point1 skips the calculation and
            // keeps 0. Zero distance to either point2 or point3 also returns 0.
            if (!(point1.X < point2.X) || point1.Y != point2.Y)
            {
                double dCentr2P1 = GetDistance(point1, point2);
                double dCentr2P0 = GetDistance(point1, point3);
                if ((dCentr2P1 > 0) && (dCentr2P0 > 0))
                {
                    // Asin of dy over the distance covers only -pi/2..pi/2; mirroring to pi minus
                    // that angle when point2 is left of point1 covers the other half. For point1
                    // (0,0) and point2 (-1,0), asin gives 0 and the result is pi.
                    startAngle = Math.Asin((double)(point2.Y - point1.Y) / dCentr2P1);
                    if (point2.X < point1.X)
                    {
                        startAngle = Math.PI - startAngle;
                    }
                }
            }
            return startAngle;
        }

        public static PointF GetArcPoint(PointF point1, PointF point2, PointF point3, double angle)
        {
            double dCentr2P1 = GetDistance(point1, point2);
            double dCentr2P0 = GetDistance(point1, point3);
            // Semi-axes are half the distances from point1 to point2 and to point3, and the centre
            // is the midpoint of point3 and point2. The angle in degrees is offset by the start
            // angle in radians.
            double a2 = dCentr2P1 / (2);
            double b2 = dCentr2P0 / (2);
            double dA = GetStartAngle(point1, point2, dCentr2P1, dCentr2P0);
            double fi = DegreesToRadians(angle) + dA;
            PointF dE = GetMidpoint(point3, point2);
            return new PointF((float)(Math.Cos(fi) * a2 + dE.X), (float)(Math.Sin(fi) * b2 + dE.Y));
        }

        /// <summary>
        /// Calculation of the start angle initial ellipse
        /// </summary>
        /// <param name="point1">central point</param>
        /// <param name="point2">primary point</param>
        /// <param name="dCentr2P1">distance to primary point</param>
        /// <param name="dCentr2P0">distance to secondary point</param>
        /// <returns>Start angle</returns>
        private static double GetStartAngle(PointF point1, PointF point2, double dCentr2P1, double dCentr2P0)
        {
            double startAngle = 0;
            if (!(point1.X < point2.X) || point1.Y != point2.Y)
            {
                if ((dCentr2P1 > 0) && (dCentr2P0 > 0))
                {
                    startAngle = Math.Asin((double)(point2.Y - point1.Y) / dCentr2P1);
                    if (point2.X < point1.X)
                    {
                        startAngle = Math.PI - startAngle;
                    }
                }
            }
            return startAngle;
        }

        public static bool AreApproximatelyEqual(double first, double second, double epsilon)
        {
            double absFirst = Math.Abs(first);
            double absSecond = Math.Abs(second);
            double difference = Math.Abs(first - second);

            // Exact equality, including infinities of the same sign, returns true first. When
            // either value is zero or both are tiny, a relative test is meaningless, so the
            // absolute difference is compared against epsilon scaled by the same tiny constant.
            if (first == second)
            {
                return true;
            }
            else if (first == 0 || second == 0 || (absFirst + absSecond < 2.2250738585072014e-308))
            {
                return difference < epsilon * 2.2250738585072014e-308;
            }
            else
            {
                // Otherwise the difference is compared relative to the summed magnitudes, with the
                // sum capped at Double.MaxValue. For example, 1.0 and 1.0000001 with epsilon 1e-6
                // give about 5e-8 and return true.
                return difference / Math.Min((absFirst + absSecond), Double.MaxValue) < epsilon;
            }
        }

        public static long GreatestCommonDivisor(long a, long b)
        {
            // Euclid's algorithm replaces (a, b) with (b, a % b) until b is 0. For 12 and 18:
            // (18,12), then (12,6), then (6,0), so it returns 6. C# % keeps the dividend's sign,
            // so negative inputs can yield a negative result.
            while (b != 0L)
            {
                long tmpValue = b;
                long tmpValue2 = a % b;
                b = tmpValue2;
                a = tmpValue;
            }
            return a;
        }

        public static long LeastCommonMultiple(long a, long b)
        {
            long tmp = a;
            // Dividing a by the GCD before multiplying by b keeps the intermediate value smaller;
            // 4 and 6 give 4 / 2 * 6 = 12. Both inputs being 0 makes the divisor 0 and throws
            // DivideByZeroException.
            return (tmp / GreatestCommonDivisor(a, b)) * b;
        }  
    }
}
