/*
 * Converts CAD points into output coordinates. Every Quantize overload ends in ApplyQuality, which
 * rounds by rasterization quality and negates Y, after any matrix transforms. The class also
 * rotates points in the XY plane about a pivot. It thins long point lists to a stride that depends
 * on their count while keeping the last point, and it computes a 2D bounding box.
 */
# pragma warning disable
using ZenviNor;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using System.Collections.Generic;
using System;
internal sealed class PointQuantizer2
{
    public static Vector3D2 Quantize(Offset2D offset, RasterizationQualityValue quality)
    {
        double num = offset.GetX();
        double num2 = offset.GetY();
        double num3 = 0.0;
        RasterizationQualityValue rasterizationQualityValue = quality;
        return PointQuantizer2.ApplyQuality(num, num2, num3, rasterizationQualityValue);
    }

    public static Vector3D2 Quantize(Point3D point, RasterizationQualityValue quality)
    {
        Point3D p = point;
        Matrix4 transform = null;
        Matrix4 ucsTransform = null;
        RasterizationQualityValue rasterizationQualityValue = quality;
        return PointQuantizer2.Quantize(p, transform, ucsTransform, rasterizationQualityValue);
    }

    /// <summary>
    /// Y is negated here because ApplyQuality negates it again, so Y comes out unchanged. (1, 2, 3)
    /// returns (1, 2, 3), with no rounding at High.
    /// </summary>
    public static Vector3D2 Quantize(double x, double y, double z)
    {
        double x2 = x;
        double y2 = -y;
        double z2 = z;
        return PointQuantizer2.ApplyQuality(x2, y2, z2, RasterizationQualityValue.High);
    }

    /// <summary>
    /// The UCS matrix goes to gjmq before the transform goes to gjmr. A null matrix skips its step.
    /// </summary>
    public static Vector3D2 Quantize(Point3D point, Matrix4 transform, Matrix4 ucsTransform, RasterizationQualityValue quality)
    {
        if (ucsTransform != null)
        {
            point.gjmq(ucsTransform);
        }
        if (transform != null)
        {
            point.gjmr(transform);
        }
        return PointQuantizer2.ApplyQuality(point.X, point.Y, point.Z, quality);
    }

    /// <summary>
    /// Uses the same transform order as Quantize but skips ApplyQuality, so the result is neither
    /// rounded nor Y-negated.
    /// </summary>
    public static Vector3D2 QuantizeRaw(Point3D point, Matrix4 transform, Matrix4 ucsTransform, RasterizationQualityValue quality)
    {
        if (ucsTransform != null)
        {
            point.gjmq(ucsTransform);
        }
        if (transform != null)
        {
            point.gjmr(transform);
        }
        return new Vector3D2(point.X, point.Y, point.Z);
    }

    /// <summary>
    /// A null matrix returns the input as it is; otherwise the result is built from a transformed
    /// copy.
    /// </summary>
    public static Vector3D2 TransformPoint(Vector3D2 point, Matrix4 matrix)
    {
        if (matrix != null)
        {
            Point3D point2 = new Point3D(point);
            point2.gjmr(matrix);
            return new Vector3D2(point2.X, point2.Y, point2.Z);
        }
        return point;
    }

    public static Vector3D2 Rotate(Vector3D2 point, double rotdeg, Vector3D2 pivotPoint, bool isDegrees)
    {
        // The angle is converted only when isDegrees is set; otherwise rotdeg is taken as radians.
        double rotrad = isDegrees ? GeometryMath.DegreesToRadians(rotdeg) : rotdeg;
        return PointQuantizer2.Rotate(point, Math.Sin(rotrad), Math.Cos(rotrad), pivotPoint);
    }

    public static Vector3D2 Rotate(Vector3D2 point, double pSin, double pCos, Vector3D2 pivotPoint)
    {
        double x = point.GetX();
        double y = point.GetY();
        return PointQuantizer2.Rotate(x, y, pSin, pCos, pivotPoint);
    }

    /// <summary>
    /// Rotates counterclockwise about the pivot. Rotating (2, 0) by 90 degrees about (1, 0) uses
    /// sin 1 and cos 0 and gives (1, 1). Only X and Y of the result are set.
    /// </summary>
    public static Vector3D2 Rotate(double ptX, double ptY, double pSin, double pCos, Vector3D2 pivotPoint)
    {
        Vector3D2 point3D = new Vector3D2();
        point3D.SetX(pCos * (ptX - pivotPoint.GetX()) - pSin * (ptY - pivotPoint.GetY()) + pivotPoint.GetX());
        point3D.SetY(pSin * (ptX - pivotPoint.GetX()) + pCos * (ptY - pivotPoint.GetY()) + pivotPoint.GetY());
        return point3D;
    }

    public static Vector3D2 Rotate(double ptX, double ptY, double pSin, double pCos, double pivotPtX, double pivotPtY)
    {
        Vector3D2 point3D = new Vector3D2();
        point3D.SetX(pCos * (ptX - pivotPtX) - pSin * (ptY - pivotPtY) + pivotPtX);
        point3D.SetY(pSin * (ptX - pivotPtX) + pCos * (ptY - pivotPtY) + pivotPtY);
        return point3D;
    }

    public static List<Vector3D2> SimplifyPolyline(List<Vector3D2> points, Matrix4 transform, RasterizationQualityValue quality)
    {
        // The stride depends on the point count: up to 5 keeps every point, 6 to 10 every 2nd, 11
        // to 45 every 4th, 46 to 90 every 6th, 91 to 180 every 8th and above 180 every 10th.
        int num = 1;
        if (points.Count > 5)
        {
            num = 2;
        }
        if (points.Count > 10)
        {
            num = 4;
        }
        if (points.Count > 45)
        {
            num = 6;
        }
        if (points.Count > 90)
        {
            num = 8;
        }
        if (points.Count > 180)
        {
            num = 10;
        }
        List<Vector3D2> result = new List<Vector3D2>();
        int i = 0;
        while (i < points.Count)
        {
            Point3D point = new Point3D(points[i]);
            // Each sample goes through gjmr with the transform, then through Quantize with no
            // further matrices, so it is also rounded and Y-negated.
            point.gjmr(transform);
            Vector3D2 item = PointQuantizer2.Quantize(point, quality);
            result.Add(item);
            i += num;
        }
        // Appends the last point when the stride did not land on it. With 12 points and stride 4,
        // indices 0, 4 and 8 are sampled and 11 is added. For an empty list i - num is -1, which
        // equals Count - 1, so nothing is added.
        if (i - num != points.Count - 1)
        {
            Point3D point2 = new Point3D(points[points.Count - 1]);
            point2.gjmr(transform);
            Vector3D2 item2 = PointQuantizer2.Quantize(point2, quality);
            result.Add(item2);
        }
        return result;
    }

    /// <summary>
    /// Samples the same way as SimplifyPolyline but keeps the original points, with no transform or
    /// quantizing.
    /// </summary>
    public static List<Vector3D2> DecimatePoints(List<Vector3D2> points)
    {
        int num = 1;
        if (points.Count > 5)
        {
            num = 2;
        }
        if (points.Count > 10)
        {
            num = 4;
        }
        if (points.Count > 45)
        {
            num = 6;
        }
        if (points.Count > 90)
        {
            num = 8;
        }
        if (points.Count > 180)
        {
            num = 10;
        }
        List<Vector3D2> list = new List<Vector3D2>();
        int i = 0;
        while (i < points.Count)
        {
            list.Add(points[i]);
            i += num;
        }
        if (i - num != points.Count - 1)
        {
            list.Add(points[points.Count - 1]);
        }
        return list;
    }

    /// <summary>
    /// High leaves the values as they are, Low rounds to 3 decimals and any other quality rounds to
    /// 6; at Low, 1.23456789 becomes 1.235. Y is negated in every case.
    /// </summary>
    private static Vector3D2 ApplyQuality(double x, double y, double z, RasterizationQualityValue quality)
    {
        if (quality != RasterizationQualityValue.High)
        {
            int number = (quality == RasterizationQualityValue.Low) ? 3 : 6;
            x = Math.Round(x, number);
            y = Math.Round(y, number);
            z = Math.Round(z, number);
        }
        return new Vector3D2(x, -y, z);
    }

    /// <summary>
    /// Returns [minX, minY, maxX, maxY]. The running values start at the float limits, so an empty
    /// array gives float.MaxValue for both minimums and float.MinValue for both maximums.
    /// </summary>
    public static double[] GetBounds(Vector3D2[] points)
    {
        double num = float.MaxValue;
        double num2 = float.MinValue;
        double num3 = float.MaxValue;
        double num4 = float.MinValue;
        foreach (Vector3D2 point in points)
        {
            num = Math.Min(num, point.GetX());
            num2 = Math.Max(num2, point.GetX());
            num3 = Math.Min(num3, point.GetY());
            num4 = Math.Max(num4, point.GetY());
        }
        return new double[]
        {
            num,
            num3,
            num2,
            num4
        };
    }
}
