/*
 * Static helpers for Cad3DPoint. Angle and Rotate work only in the XY plane, while Distance,
 * Length, Cross, Dot, Min, Max and Negate use all three components.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;

internal static class Vector3Math2
{
    /// <summary>
    /// Returns the angle at p2 in radians, from 0 to π, ignoring Z. For (1,0), (0,0) and (0,1) the
    /// dot product is 0, so the result is π/2. A zero-length arm makes it 0/0 and returns NaN.
    /// </summary>
    public static double Angle(Cad3DPoint p1, Cad3DPoint p2, Cad3DPoint p3)
    {
        double dx1 = p1.X - p2.X;
        double dy1 = p1.Y - p2.Y;
        double dx2 = p3.X - p2.X;
        double dy2 = p3.Y - p2.Y;
        double length1 = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
        double length2 = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
        return Math.Acos((dx1 * dx2 + dy1 * dy2) / (length1 * length2));
    }

    /// <summary>
    /// Rotates p1 counterclockwise about p2 in the XY plane. Turning (1,0) about the origin by π/2
    /// gives about (0,1), since cos leaves a rounding residue near 6e-17.
    /// </summary>
    public static Cad3DPoint Rotate(Cad3DPoint p1, Cad3DPoint p2, double angleRad)
    {
        double cos = Math.Cos(angleRad);
        double sin = Math.Sin(angleRad);
        return new Cad3DPoint(cos * (p1.X - p2.X) - sin * (p1.Y - p2.Y) + p2.X, sin * (p1.X - p2.X) + cos * (p1.Y - p2.Y) + p2.Y);
    }

    public static double Distance(this Cad3DPoint point1, Cad3DPoint point2)
    {
        double dx = point1.X - point2.X;
        double dy = point1.Y - point2.Y;
        double dz = point1.Z - point2.Z;
        return Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    public static double Length(this Cad3DPoint a)
    {
        return Math.Sqrt(a.X * a.X + a.Y * a.Y + a.Z * a.Z);
    }

    /// <summary>
    /// Right-handed cross product: (1,0,0) crossed with (0,1,0) gives (0,0,1).
    /// </summary>
    public static Cad3DPoint Cross(Cad3DPoint a, Cad3DPoint b)
    {
        return new Cad3DPoint(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }

    public static double Dot(Cad3DPoint a, Cad3DPoint b)
    {
        return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
    }

    public static Cad3DPoint Min(Cad3DPoint p1, Cad3DPoint p2)
    {
        return new Cad3DPoint(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Min(p1.Z, p2.Z));
    }

    public static Cad3DPoint Max(Cad3DPoint p1, Cad3DPoint p2)
    {
        return new Cad3DPoint(Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y), Math.Max(p1.Z, p2.Z));
    }

    public static Cad3DPoint Negate(this Cad3DPoint a)
    {
        return new Cad3DPoint(0.0 - a.X, 0.0 - a.Y, 0.0 - a.Z);
    }
}
