/*
 * Converts 2D points and 4D vectors into rounded 3D points with a flipped Y axis, rotates points
 * about a pivot, thins point lists and computes bounding boxes. ConvertPoint, ConvertPath and
 * ConvertClippedPath all end in RoundPoint, so each converted point gets the same rounding and Y
 * negation. ConvertPath is ConvertClippedPath with both matrices null. The rotation overloads all
 * apply the same formula, given either an angle or a precomputed sine and cosine.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The math utils.
/// </summary>
[Tag]
internal sealed class GeometryHelpers
{
    #region Methods

    /// <summary>
    /// Translate a point to a 3D point.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="coordsPrec">The coordinates rounding precision.</param>
    /// <returns>The 3D point.</returns>
    public static PointD3 ConvertPoint(System.Drawing.PointF point, RoundingMode coordsPrec)
    {
        double x = point.X;
        double y = point.Y;
        // A flat point gets a Z of zero before rounding.
        double z = 0;
        RoundingMode precision1 = coordsPrec;

        return RoundPoint(x, y, z, precision1);
    }

    /// <summary>
    /// Creates a 3D point object representing the given vector.
    /// </summary>
    /// <param name="point">The vector.</param>
    /// <param name="coordsPrec">The coordinates rounding precision.</param>
    /// <returns>The 3D point.</returns>
    public static PointD3 ConvertPath(Vector4D point, RoundingMode coordsPrec)
    {
        Vector4D vector = point;
        Matrix4 projection = null;
        Matrix4 transform = null;
        RoundingMode precision1 = coordsPrec;

        return ConvertClippedPath(vector, projection, transform, precision1);
    }

    /// <summary>
    /// Creates a 3D point object representing the given vector after the optional transformations.
    /// </summary>
    /// <param name="point">The vector.</param>
    /// <param name="projection">The homogeneous transformation, applied last.</param>
    /// <param name="transform">The transformation, applied first.</param>
    /// <param name="coordsPrec">The coordinates rounding precision.</param>
    /// <returns>The 3D point.</returns>
    public static PointD3 ConvertClippedPath(Vector4D point, Matrix4 projection, Matrix4 transform, RoundingMode coordsPrec)
    {
        // The transform is applied before the projection, and the order matters because matrix
        // products do not commute; a null matrix skips its step.
        if (transform != null)
        {
            point.Transform(transform);
        }

        if (projection != null)
        {
            point.TransformHomogeneous(projection);
        }

        return RoundPoint(point.GetX(), point.GetY(), point.GetZ(), coordsPrec);
    }

    public static PointD3 RotatePointByDegrees(PointD3 point, double angle, PointD3 pivot, bool inDegrees)
    {
        // With inDegrees false, the angle is taken to be in radians already.
        double radians = inDegrees ? GeometryMath.DegreesToRadians(angle) : angle;
        return RotatePointAroundPivot(point, Math.Sin(radians), Math.Cos(radians), pivot);
    }

    public static PointD3 RotatePointAroundPivot(PointD3 point, double sin, double cos, PointD3 pivot)
    {
        return RotatePointAroundPoint(point.GetX(), point.GetY(), sin, cos, pivot);
    }

    public static PointD3 RotatePointAroundPoint(double x, double y, double sin, double cos, PointD3 pivot)
    {
        PointD3 result = new PointD3();
        // Translates to the pivot, rotates, then translates back, and sets only X and Y. Example:
        // (1,0) about (0,0) with sin 1 and cos 0 gives (0,1).
        result.SetX(cos * (x - pivot.GetX()) - sin * (y - pivot.GetY()) + pivot.GetX());
        result.SetY(sin * (x - pivot.GetX()) + cos * (y - pivot.GetY()) + pivot.GetY());
        return result;
    }

    public static PointD3 RotateCoordinatesAroundPivot(double x, double y, double sin, double cos, double pivotX, double pivotY)
    {
        PointD3 result = new PointD3();
        result.SetX(cos * (x - pivotX) - sin * (y - pivotY) + pivotX);
        result.SetY(sin * (x - pivotX) + cos * (y - pivotY) + pivotY);
        return result;
    }

    public static List<PointD3> DownsamplePoints(List<PointD3> points)
    {
        // The step grows with the count: above 5 points every 2nd point is kept, above 10 every
        // 4th, above 45 every 6th, above 90 every 8th and above 180 every 10th.
        int step = 1;
        if (points.Count > 5)
        {
            step = 2;
        }

        if (points.Count > 10)
        {
            step = 4;
        }

        if (points.Count > 45)
        {
            step = 6;
        }

        if (points.Count > 90)
        {
            step = 8;
        }

        if (points.Count > 180)
        {
            step = 10;
        }

        List<PointD3> result = new List<PointD3>();
        int i = 0;
        while (i < points.Count)
        {
            result.Add(points[i]);
            i += step;
        }

        // i - step is the last index added; if it is not the final index, the last point is
        // appended so the end is kept. Example: with 12 points and step 4, indexes 0, 4 and 8 are
        // kept, then 11 is added. An empty list gives -1 on both sides and stays empty.
        if (i - step != points.Count - 1)
        {
            result.Add(points[points.Count - 1]);
        }

        return result;
    }

    private static PointD3 RoundPoint(double x, double y, double z, RoundingMode precision1)
    {
        // None keeps the raw values, Low rounds to 3 decimals and any other mode rounds to 6,
        // using the round-half-to-even default of Math.Round.
        switch (precision1)
        {
            case RoundingMode.None:
                {
                    break;
                }

            case RoundingMode.Low:
                {
                    x = Math.Round(x, 3);
                    y = Math.Round(y, 3);
                    z = Math.Round(z, 3);
                    break;
                }

            default:
                {
                    x = Math.Round(x, 6);
                    y = Math.Round(y, 6);
                    z = Math.Round(z, 6);
                    break;
                }
        }

        // Y is negated, so callers get points with the vertical axis flipped; for example, (2, 5)
        // becomes (2, -5).
        return new PointD3(x, -y, z);
    }

    public static double[] GetBounds(PointD3[] aPoints)
    {
        // Because the bounds start from plus and minus float.MaxValue, an empty array returns
        // minima above maxima.
        double xMin = float.MaxValue;
        double xMax = -float.MaxValue;
        double yMin = float.MaxValue;
        double yMax = -float.MaxValue;
        for (int i = 0; i < aPoints.Length; i++)
        {
            xMin = Math.Min(xMin, aPoints[i].GetX());
            xMax = Math.Max(xMax, aPoints[i].GetX());
            yMin = Math.Min(yMin, aPoints[i].GetY());
            yMax = Math.Max(yMax, aPoints[i].GetY());
        }
        // The order is xMin, yMin, xMax, yMax.
        return new double[] { xMin, yMin, xMax, yMax };
    }

    #endregion
}
