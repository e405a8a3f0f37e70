/*
 * Approximates arcs in 3D, either as cubic Bezier segments or as sampled points. BuildArcQuads
 * maps three points into the XY plane with a matrix built from their plane normal, then lets
 * ArcCalculator produce curves there. It maps each curve back with the inverse matrix. When the
 * plane is already horizontal or its normal is undefined, it keeps world coordinates and stamps
 * the third point's Z on every control point. SampleArcPoints rotates the start direction around
 * an axis in equal angular steps, sized so each chord stays within a given distance of the arc.
 */
using System;
using System.Collections.Generic;
using ZenviNor.Primitives;

/// <summary>
/// Arc approximating utils.
/// </summary>
internal sealed class ArcGeometry3
{
    /// <summary>
    /// Calculates the unit normal of the plane through three points.
    /// For degenerate input an X or Y axis vector is used when the points share that coordinate.
    /// </summary>
    private static Vector3D2 GetPlaneNormal(Vector3D2 a, Vector3D2 b, Vector3D2 c)
    {
        Vector3D2 point3D = Vector3D2.NormalizedCross(a - c, b - c);
        // The fallback runs only for a normal with a non-finite component, and only when the Z
        // values differ; collinear points at one height keep the non-finite normal, which
        // GetTransformationMatrix then rejects.
        if (double.IsNaN(point3D.GetX()) || double.IsInfinity(point3D.GetX()) || double.IsNaN(point3D.GetY()) || double.IsInfinity(point3D.GetY()) || double.IsNaN(point3D.GetZ()) || double.IsInfinity(point3D.GetZ()))
        {
            if (a.GetZ() != b.GetZ() || a.GetZ() != c.GetZ())
            {
                if (a.GetX() == b.GetX() && a.GetX() == c.GetX())
                {
                    point3D = new Vector3D2(1.0, 0.0, 0.0);
                }
                else if (a.GetY() == b.GetY() && a.GetY() == c.GetY())
                {
                    point3D = new Vector3D2(0.0, 1.0, 0.0);
                }
            }
        }

        return point3D;
    }

    /// <summary>
    /// Builds a transformation from the plane of the three points to the XY plane and its inverse.
    /// Returns false when the plane normal is undefined or already lies along the Z axis.
    /// </summary>
    private static bool GetTransformationMatrix(Vector3D2 pt0, Vector3D2 pt1, Vector3D2 pt2, out Matrix4 forwardMatrix,
        out Matrix4 backwardMatrix)
    {
        Vector3D2 normal = GetPlaneNormal(pt0, pt1, pt2);
        // The comparison with 1 and -1 is exact, so only a normal lying precisely on the Z axis
        // counts as already in the XY plane; a nearly horizontal plane still gets a transform.
        bool isValidECS = !double.IsNaN(normal.GetX()) && !double.IsInfinity(normal.GetX()) &&
                          !double.IsNaN(normal.GetY()) && !double.IsInfinity(normal.GetY()) &&
                          !double.IsNaN(normal.GetZ()) && !double.IsInfinity(normal.GetZ()) && !normal.GetZ().Equals(1.0) && !normal.GetZ().Equals(-1.0);
        if (!isValidECS)
        {
            forwardMatrix = new Matrix4();
            backwardMatrix = new Matrix4();
            return false;
        }

        forwardMatrix = Matrix4.RotationBetween(new Point3D(normal.GetX(), normal.GetY(), normal.GetZ()), new Point3D(0, 0, 1));
        forwardMatrix = forwardMatrix * Matrix4.Scaling(-pt2.GetX(), -pt2.GetY(), -pt2.GetZ());
        backwardMatrix = forwardMatrix.Inverse();
        return true;
    }

    internal static List<BezierSegment> BuildArcQuads(Vector3D2 startPoint, Vector3D2 middlePoint, Vector3D2 endPoint,
        double yBound, bool reverse)
    {
        bool matricesValid = GetTransformationMatrix(startPoint, middlePoint, endPoint,
            out Matrix4 transformMatrix, out Matrix4 backTransformMatrix);
        Vector3D2 transformedStartPoint = PointExtensions2.Clone(startPoint);
        Vector3D2 transformedMiddlePoint = PointExtensions2.Clone(middlePoint);
        Vector3D2 transformedEndPoint = PointExtensions2.Clone(endPoint);
        double zValue = 0.0;
        if (matricesValid)
        {
            GeometryUtils2.TransformPoint(transformedStartPoint, transformMatrix);
            GeometryUtils2.TransformPoint(transformedMiddlePoint, transformMatrix);
            GeometryUtils2.TransformPoint(transformedEndPoint, transformMatrix);
        }
        else
        {
            // Without a transform the points stay in world coordinates, and this Z is later
            // written into every control point, flattening the result onto the third point's
            // height.
            zValue = transformedEndPoint.GetZ();
        }

        // The box is a square of side 2*yBound centred on the third transformed point; for
        // example, point (5,5) with yBound 2 gives x=3, y=3 and width=height=4.
        FloatRect boundingBox = new FloatRect((float)(transformedEndPoint.GetX() - yBound),
            (float)(transformedEndPoint.GetY() - yBound), (float)yBound * 2.0f, (float)yBound * 2.0f);
        CubicCurve[] quads = new ArcCalculator().ComputeArc(boundingBox, transformedStartPoint, transformedMiddlePoint).buer();
        // When ArcCalculator returns no curves the result is null rather than an empty list, so
        // callers must test for null.
        List<BezierSegment> res = quads.Length > 0 ? new List<BezierSegment>() : null;
        foreach (var quad in quads)
        {
            Vector3D2 t_0 = quad.GetStartPoint();
            Vector3D2 t_1 = quad.GetStartHandle();
            Vector3D2 t_2 = quad.GetEndHandle();
            Vector3D2 t_3 = quad.GetEndPoint();
            if (matricesValid)
            {
                GeometryUtils2.TransformPoint(t_0, backTransformMatrix);
                GeometryUtils2.TransformPoint(t_1, backTransformMatrix);
                GeometryUtils2.TransformPoint(t_2, backTransformMatrix);
                GeometryUtils2.TransformPoint(t_3, backTransformMatrix);
            }
            else
            {
                t_0.SetZ(zValue);
                t_1.SetZ(zValue);
                t_2.SetZ(zValue);
                t_3.SetZ(zValue);
            }

            // Reverse flips the control points within each segment but keeps the segments in the
            // order ArcCalculator returned them.
            if (reverse)
            {
                res.Add(new BezierSegment(t_3, t_2, t_1, t_0));
            }
            else
            {
                res.Add(new BezierSegment(t_0, t_1, t_2, t_3));
            }
        }

        return res;
    }

    /// <summary>
    /// Applies Rodrigues' rotation v·cosθ + (n×v)·sinθ + n(n·v)(1−cosθ) after normalizing the axis;
    /// for example, v=(1,0,0), n=(0,0,1), θ=π/2 gives (0,1,0).
    /// </summary>
    private static Vector3D2 RotateAroundUnitVector(Vector3D2 v, Vector3D2 n_unit, double teta)
    {
        n_unit = Vector3D2.Normalize(n_unit);
        double t = Math.Cos(teta);
        double sin = Math.Sin(teta);
        return v * t + Vector3D2.CrossProduct(n_unit, v) * sin + n_unit * Vector3D2.Dot(n_unit, v) * (1 - t);
    }

    internal static Vector3D2[] SampleArcPoints(Vector3D2 startPoint, Vector3D2 endPoint, Vector3D2 center, Vector3D2 nx,
        double arcRadius, double lineType)
    {
        double fi;
        Vector3D2 uvec = Vector3D2.Normalize(startPoint - center);
        Vector3D2 vvec = Vector3D2.Normalize(endPoint - center);
        // Clamping stops rounding just past ±1 from making Acos return NaN.
        fi = Math.Acos(GeometryUtils2.Clamp(Vector3D2.Dot(uvec, vvec), -1, 1));

        Vector3D2 normal = Vector3D2.CrossProduct(uvec, vvec);
        // A near-zero angle is treated as a full circle; when the cross product points against nx,
        // the sweep takes the long way, 2π minus the angle.
        if (Math.Abs(fi) < 0.000001)
            fi = 2.0 * Math.PI;
        else if (Vector3D2.Dot(normal, nx) < 0)
            fi = 2.0 * Math.PI - fi;

        // A chord spanning 2·ang leaves a gap of r(1−cos ang) to the arc, so this makes that gap
        // equal lineType; for example, r=10 and lineType=0.1 give acos(0.99)≈0.1415 and a step of
        // about 0.283 rad.
        double ang = Math.Acos(GeometryUtils2.Clamp(1 - (lineType / arcRadius), -1, 1));
        double arcDelta = 2.0 * ang;
        // For example, a quarter circle (≈1.571 rad) with a 0.283 step needs ceil(5.55)=6
        // segments, which the minimum raises to 12, giving steps of about 0.131 rad.
        int segmentsNumber = (int)Math.Ceiling(fi / arcDelta);
        const int minSegmentsNumber = 12;
        if (segmentsNumber < minSegmentsNumber)
            segmentsNumber = minSegmentsNumber;
        arcDelta = fi / segmentsNumber;
        Vector3D2[] PointsOfArc = new Vector3D2[segmentsNumber + 1];
        for (int i = 0; i <= segmentsNumber; i++)
        {
            double tettaI = i * arcDelta;
            // Each point is built from the normalized start direction scaled by arcRadius, so
            // every point lies exactly on that radius; index segmentsNumber lands at the full
            // sweep fi.
            PointsOfArc[i] = center + RotateAroundUnitVector(uvec * arcRadius, nx, tettaI);
        }

        return PointsOfArc;
    }
}
