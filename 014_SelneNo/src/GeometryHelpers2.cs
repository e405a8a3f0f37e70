/*
 * Static helpers for point and rectangle arithmetic, angle conversion, four-byte size alignment
 * and relative floating-point comparison. Most methods stand alone. AngleBetween and PointOnArc
 * both use the private CalculateAngle, which derives a direction angle from an arcsine. The bounds
 * methods use the same minimum and maximum scan over a point array.
 */
using System;
using SelneNo;

[Tag]
internal static class GeometryHelpers2
{
        public static uint AlignToFourBytes(uint size)
        {
            uint skip = size;
            // Rounds up to the next multiple of four. Example: 5 gives 5&3=1, so mod=3 and the
            // result is 8. For 8, mod is 4 and the size is kept. Sizes above 0xFFFFFFFC wrap
            // around to 0 under default unchecked uint arithmetic.
            uint mod = 4 - (size & 3);
            if (mod != 4)
            {
                skip += mod;
            }

            return skip;
        }
        public static double Distance(PointF pointA, PointF pointB)
        {
            return Math.Sqrt(Math.Pow(pointA.X - pointB.X, 2) + Math.Pow(pointA.Y - pointB.Y, 2));
        }
        public static double ToRadians(double val)
        {
            // Degrees to radians: 180 gives π.
            return Math.PI / 180 * val;
        }
        /// <summary>
        ///  Convert radians to angle.
        /// </summary>
        /// <param name="val">Value in radians.</param>
        /// <returns>Angle value.</returns>
        public static double ToDegrees(double val)
        {
            return 180 / Math.PI * val;
        }

        public static RectangleF BoundingRectF(PointF pointA, PointF pointB)
        {
            // The two corners may come in any order. Example: (5,1) and (2,4) give left 2, top 1,
            // right 5, bottom 4.
            float left = Math.Min(pointA.X, pointB.X);
            float top = Math.Min(pointA.Y, pointB.Y);
            float right = Math.Max(pointA.X, pointB.X);
            float bottom = Math.Max(pointA.Y, pointB.Y);
            return RectangleF.FromLeftTopRightBottom(left, top, right, bottom);
        }
        public static Rectangle BoundingRect(Point pointA, Point pointB)
        {
            int left = Math.Min(pointA.X, pointB.X);
            int top = Math.Min(pointA.Y, pointB.Y);
            int right = Math.Max(pointA.X, pointB.X);
            int bottom = Math.Max(pointA.Y, pointB.Y);
            return Rectangle.FromLeftTopRightBottom(left, top, right, bottom);
        }

        public static Point Midpoint(Point point1, Point point2)
        {
            // Integer division truncates toward zero, so (1,0) and (2,0) give (1,0). A sum beyond
            // int range overflows before the division.
            return new Point((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
        }
        public static PointF MidpointF(PointF point1, PointF point2)
        {
            return new PointF((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
        }
        public static Point RectangleCenter(Rectangle rect)
        {
            return new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
        }
        public static PointF RectangleCenterF(RectangleF rect)
        {
            return new PointF((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
        }
        public static PointF Centroid(PointF[] points)
        {
            if (points == null)
                throw new ArgumentNullException(nameof(points));

            // The result is the arithmetic mean of the points, summed in float. An empty array
            // returns PointF.Empty, which cannot be told apart from a real centroid at the origin.
            if (points.Length > 0)
            {
                float x1 = 0, y1 = 0;
                foreach (PointF pt in points)
                {
                    x1 += pt.X;
                    y1 += pt.Y;
                }

                return new PointF((float)x1 / points.Length, (float)y1 / points.Length);
            }
            return PointF.Empty;
        }
        public static Rectangle BoundsOfPoints(Point[] points)
        {
            if (points == null)
                throw new ArgumentNullException(nameof(points));

            if (points.Length == 0)
                return Rectangle.Empty;

            // The extreme sentinels are replaced by the first point, so a single point gives a
            // zero-size rectangle at that point.
            int minX = int.MaxValue, maxX = int.MinValue;
            int minY = int.MaxValue, maxY = int.MinValue;
            foreach (Point pt in points)
            {
                if (pt.X < minX)
                    minX = pt.X;
                if (pt.X > maxX)
                    maxX = pt.X;
                if (pt.Y > maxY)
                    maxY = pt.Y;
                if (pt.Y < minY)
                    minY = pt.Y;
            }
            return Rectangle.FromLeftTopRightBottom(minX, minY, maxX, maxY);
        }


        public static RectangleF TransformedBounds(PointF[] points, Matrix matr) 
        {
            if (matr is null)
                throw new ArgumentNullException(nameof(matr));

            // BoundsOfPointsF reads the same array after TransformPoints, so the bounds reflect
            // whatever TransformPoints wrote into it.
            matr.TransformPoints(points);
            return BoundsOfPointsF(points);
        }

        public static RectangleF BoundsOfPointsF(PointF[] points)
        {
            if (points == null)
                throw new ArgumentNullException(nameof(points));

            if (points.Length == 0)
                return RectangleF.Empty;

            // float.MinValue is the most negative float, so any real coordinate replaces it.
            float minX = float.MaxValue, maxX = float.MinValue;
            float minY = float.MaxValue, maxY = float.MinValue;
            foreach(PointF pt in points)
            {
                if (pt.X < minX)
                    minX = pt.X;
                if (pt.X > maxX)
                    maxX = pt.X;
                if (pt.Y > maxY)
                    maxY = pt.Y;
                if (pt.Y < minY)
                    minY = pt.Y;
            }
            return RectangleF.FromLeftTopRightBottom(minX, minY, maxX, maxY);
        }
        public static RectangleF UnionOfRectangles(RectangleF[] rects)
        {
            if (rects == null)
                throw new ArgumentNullException(nameof(rects));

            RectangleF result = RectangleF.Empty;
            foreach (RectangleF r in rects)
            {
                // Rectangles that report IsEmpty are skipped, and the first non-empty one seeds
                // the union. If every rectangle is empty, the result stays RectangleF.Empty.
                if (!r.IsEmpty)
                {
                    if (result.IsEmpty)
                    {
                        //Initialization;
                        result = r;
                    }
                    else //Union;
                    {
                        result = RectangleF.Union(r, result);
                    }
                }
            }
            return result;
        }

        public static PointF PointOnEllipse(RectangleF bounds, double angle)
        {
            // Half the width and half the height are the ellipse radii; angle is in degrees and
            // measured from the centre. Example: bounds (0,0,10,4) at 90° give (5,4), because Y
            // grows with the sine.
            double ha = bounds.Width / 2.0;
            double va = bounds.Height / 2.0;

            double radAngle = ToRadians(angle);

            return new PointF((float)(Math.Cos(radAngle) * ha) + bounds.Left + bounds.Width / 2,
              (float)(Math.Sin(radAngle) * va) + bounds.Top + bounds.Height / 2);
        }

        public static double AngleBetween(PointF o, PointF s, PointF g)
        {
            // The result is the direction of s as seen from o; g only makes it 0 when g coincides
            // with o.
            double b = GeometryHelpers2.Distance(o, s);
            double a = GeometryHelpers2.Distance(o, g);
            //a is gamma angle side
            return GeometryHelpers2.CalculateAngle(o, s, b, a);
        }

        public static PointF PointOnArc(PointF pointC, PointF pointE, PointF pointG, double angle)
        {
            double b = GeometryHelpers2.Distance(pointC, pointE);
            double a = GeometryHelpers2.Distance(pointC, pointG);

            double hd = b / 2.0;
            double vd = a / 2.0;

            double x = GeometryHelpers2.ToRadians(angle) + GeometryHelpers2.CalculateAngle(pointC, pointE, b, a);

            // The ellipse is centred on the midpoint of G and E, with radii equal to half the C–E
            // and C–G distances.
            PointF middleOfC_G = GeometryHelpers2.MidpointF(pointG, pointE);

            return new PointF(
                (float)(Math.Cos(x) * hd + middleOfC_G.X),
                (float)(Math.Sin(x) * vd + middleOfC_G.Y));
        }

        private static double CalculateAngle(PointF pointC, PointF pointE, double b, double a)
        {
            double angle = 0;
            // When E lies directly right of C, the angle stays 0, matching asin(0).
            if (!(pointC.X < pointE.X) || pointC.Y != pointE.Y)
            {
                if (b > 0 && a > 0)
                {
                    // Asin only covers −π/2 to π/2, so a point left of C is mirrored to π−angle.
                    // Example: C(0,0), E(−1,1) gives π/4, then 3π/4.
                    angle = Math.Asin((pointE.Y - pointC.Y) / b);
                    if (pointE.X < pointC.X)
                        angle = Math.PI - angle;
                }
            }
            return angle;
        }

        public static bool ApproximatelyEqual(double valA, double valB, double epsilon)
        {
            // This is the smallest positive normal double, used as the near-zero threshold.
            const double minNormal = 2.2250738585072014E-308;

            double absA = Math.Abs(valA);
            double absB = Math.Abs(valB);
            double diff = Math.Abs(valA - valB);

            // Exact equality catches identical values, including equal infinities. NaN fails every
            // comparison below, so it returns false.
            if (valA == valB)
                return true;

            if (valA == 0 || valB == 0 || absA + absB < minNormal)
                return diff < epsilon * minNormal;

            // The difference is taken relative to the sum of magnitudes, and Math.Min caps an
            // overflowed infinite sum. Example: 1.0 and 1.0000001 with ε=1e-6 give about 5e-8, so
            // the result is true.
            return diff / Math.Min((absA + absB), double.MaxValue) < epsilon;
        }
}
