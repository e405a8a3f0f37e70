/*
 * Gives geometric helpers for Cad3DPoint: distances, vector products, componentwise bounds and
 * negation work in three dimensions, while the angle and rotation helpers work only in the XY
 * plane.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Helpers
{
    /// <summary>
    /// CAD 3D point helper
    /// </summary>
    [ComVisible(false)]
    public static class Cad3DPointHelper
    {
        /// <summary>
        /// Calculates the angle between 3 points, where point 'b' is the vertex
        /// </summary>
        /// <param name="a">The Triangle first vertex</param>
        /// <param name="b">The Triangle second(middle) vertex</param>
        /// <param name="c">The Triangle third vertex</param>
        /// <returns>The angle between 3 points, where point 'b' is the vertex</returns>
        public static double AngleBetween3Points(Cad3DPoint a, Cad3DPoint b, Cad3DPoint c)
        {
            // Only X and Y are read, so the angle is measured in the XY plane and Z is ignored.
            var abX = a.X - b.X;
            var cbX = c.X - b.X;
            var abY = a.Y - b.Y;
            var cbY = c.Y - b.Y;
            var ab = Math.Sqrt(abX * abX + abY * abY);
            var bc = Math.Sqrt(cbX * cbX + cbY * cbY);
            // Uses the dot product divided by both lengths, giving an angle from 0 to π in
            // radians. Example: a=(1,0), b=(0,0), c=(0,1) gives a dot product of 0 and lengths of
            // 1, so Acos(0)=π/2. If a or c coincides with b the division is 0/0 and the result is
            // NaN.
            return Math.Acos((abX * cbX + abY * cbY) / (ab * bc));
        }

        /// <summary>
        /// Rotates counterclockwise in the XY plane about centerPoint. The result uses the
        /// two-argument constructor, so the input's Z is not carried over. Example: (1,0) about the
        /// origin by π/2 gives about (0,1).
        /// </summary>
        public static Cad3DPoint RotatePoint(Cad3DPoint pointToRotate, Cad3DPoint centerPoint, double angleInRadians)
        {
            var cosTheta = Math.Cos(angleInRadians);
            var sinTheta = Math.Sin(angleInRadians);
            return new Cad3DPoint(
                    cosTheta * (pointToRotate.X - centerPoint.X) -
                    sinTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.X,
                    sinTheta * (pointToRotate.X - centerPoint.X) +
                    cosTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.Y);
        }

        public static double Distance(this Cad3DPoint point, Cad3DPoint destination)
        {
            var tx = point.X - destination.X;
            var ty = point.Y - destination.Y;
            var tz = point.Z - destination.Z;
            return Math.Sqrt(tx * tx + ty * ty + tz * tz);
        }

        public static double Length(this Cad3DPoint point) => Math.Sqrt(point.X * point.X + point.Y * point.Y + point.Z * point.Z);

        /// <summary>
        /// Right-handed cross product; for example, X (1,0,0) crossed with Y (0,1,0) gives Z
        /// (0,0,1).
        /// </summary>
        public static Cad3DPoint Cross(Cad3DPoint vc1, Cad3DPoint vc2) => new Cad3DPoint(vc1.Y * vc2.Z - vc1.Z * vc2.Y, vc1.Z * vc2.X - vc1.X * vc2.Z, vc1.X * vc2.Y - vc1.Y * vc2.X);

        public static double Dot(Cad3DPoint vc1, Cad3DPoint vc2) => vc1.X * vc2.X + vc1.Y * vc2.Y + vc1.Z * vc2.Z;

        /// <summary>
        /// Takes the smaller value per axis separately, so the result can match neither input, as a
        /// bounding-box corner does.
        /// </summary>
        public static Cad3DPoint Min(Cad3DPoint pt1, Cad3DPoint pt2) => new Cad3DPoint(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y), Math.Min(pt1.Z, pt2.Z));

        public static Cad3DPoint Max(Cad3DPoint pt1, Cad3DPoint pt2) => new Cad3DPoint(Math.Max(pt1.X, pt2.X), Math.Max(pt1.Y, pt2.Y), Math.Max(pt1.Z, pt2.Z));

        public static Cad3DPoint Inverse(this Cad3DPoint point) => new Cad3DPoint(-point.X, -point.Y, -point.Z);
    }
}
