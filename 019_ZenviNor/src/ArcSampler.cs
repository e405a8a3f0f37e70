/*
 * Converts an elliptical 3D arc into points evenly spaced in parametric angle. SampleArc builds an
 * orthonormal frame, turns the start and end points into angles in that frame, and sizes the
 * segment count from the largest radius of curvature so that chords stay near maxError, using at
 * least 12 segments. ArcParameters then evaluates each point.
 */
using System;

internal sealed class ArcSampler
{
    internal static Vector3D2[] SampleArc(Vector3D2 center, Vector3D2 unitAxis1, Vector3D2 unitAxis2, double radius1, double radius2, Vector3D2 startPoint, Vector3D2 endPoint, double maxError)
    {
        var ca0 = new ArcParameters();
        ca0.Center = center;
        ca0.Radius1 = radius1;
        ca0.Radius2 = radius2;

        var v = Vector3D2.Normalize(unitAxis1);

        // v acts as the plane normal, and unitAxis2 loses its component along v, so the two axis
        // arguments need not be exactly perpendicular.
        ca0.Axis1 = Vector3D2.Normalize(unitAxis2 - v * (Vector3D2.Dot(unitAxis2, v)));
        ca0.Axis2 = Vector3D2.NormalizedCross(v, ca0.Axis1);

        double angle1 = Math.Atan2(
            Vector3D2.Dot(startPoint - ca0.Center, ca0.Axis2) / ca0.Radius2,
            Vector3D2.Dot(startPoint - ca0.Center, ca0.Axis1) / ca0.Radius1);

        double angle2 = Math.Atan2(
            Vector3D2.Dot(endPoint - ca0.Center, ca0.Axis2) / ca0.Radius2,
            Vector3D2.Dot(endPoint - ca0.Center, ca0.Axis1) / ca0.Radius1);

        // Forces a positive sweep. For example, a start of 3.0 and an end of −3.0 becomes an end
        // of 3.28, a sweep of about 0.28 rad.
        if (angle2 <= angle1)
            angle2 += Math.PI * 2;

        var totalAngle = angle2 - angle1;

        const int minimumSegments = 20;
        var maximum = 0.0;

        for (var i = 0; i <= minimumSegments; i++)
        {
            var t = angle1 + (i*totalAngle)/minimumSegments;
            var sinT = Math.Sin(t);
            var cosT = Math.Cos(t);
            var deriv = Math.Pow(ca0.Radius1*ca0.Radius1*sinT*sinT + ca0.Radius2*ca0.Radius2*cosT*cosT, 1.5);
            var curv2 = ca0.Radius1*ca0.Radius2;
            var curv = deriv/curv2;
            if (curv > maximum)
                maximum = curv;
        }

        // The loop above measures radius of curvature, despite the curv names. A chord over angle
        // 2θ strays R(1 − cos θ) from a circle of radius R. With R = 4 and maxError = 0.01, θ ≈
        // 0.071, so a π sweep needs 23 segments.
        var max = Math.Acos(GeometryUtils2.Clamp(1.0 - maxError/maximum, -1.0, 1.0));
        var newAlpha = 2.0*max;
        var nArc = (int)Math.Ceiling(totalAngle/newAlpha);
        nArc = (nArc < 12) ? 12 : nArc;
        var arcLen = totalAngle/nArc;

        var arcPts = new Vector3D2[nArc + 1];

        for (var i = 0; i <= nArc; i++)
        {
            var t = angle1 + i*arcLen;
            arcPts[i] = ca0.PointAt(t);
        }
        return arcPts;
    }

    private sealed class ArcParameters
    {
        public Vector3D2 Center;
        public Vector3D2 Axis1;
        public double Radius1;
        public Vector3D2 Axis2;
        public double Radius2;

        /// <summary>
        /// Gets the point using angle
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public Vector3D2 PointAt(double angle)
        {
            return Center + Axis1*Radius1*Math.Cos(angle) + Axis2*Radius2*Math.Sin(angle);
        }
    }
}
