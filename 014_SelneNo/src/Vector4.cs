/*
 * Double-precision 3D point with a homogeneous w component that defaults to 1. Addition,
 * subtraction, cross product, distance, dot product and normalization use only x, y and z, and the
 * vectors they return have w = 1. Scaling keeps w. Transform passes all four components through a
 * TransformMatrix, and TransformPerspective then divides by w. Equality compares all four
 * components within a tolerance.
 */
using System;

[Label]
sealed class Vector4
{
    private double x;

    private double y;

    private double z;

    private double w;

    public Vector4()
        : this(0.0, 0.0, 0.0, 1.0)
    {
    }

    public Vector4(double x, double y, double z, double w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public Vector4(double x, double y)
        : this(x, y, 0.0, 1.0)
    {
    }

    public Vector4(double x, double y, double z)
        : this(x, y, z, 1.0)
    {
    }

    public double GetX()
    {
        return x;
    }

    public void SetX(double value)
    {
        x = value;
    }

    public double GetY()
    {
        return y;
    }

    public void SetY(double value)
    {
        y = value;
    }

    public double GetZ()
    {
        return z;
    }

    public void SetZ(double value)
    {
        z = value;
    }

    public double GetW()
    {
        return w;
    }

    public void SetW(double value)
    {
        w = value;
    }

    /// <summary>
    /// Euclidean distance over x, y and z; w is ignored.
    /// </summary>
    public static double Distance(Vector4 first, Vector4 second)
    {
        return Math.Sqrt((first.GetX() - second.GetX()) * (first.GetX() - second.GetX()) + (first.GetY() - second.GetY()) * (first.GetY() - second.GetY()) + (first.GetZ() - second.GetZ()) * (first.GetZ() - second.GetZ()));
    }

    /// <summary>
    /// Angles are in degrees, with theta measured from the +Y axis and phi around it. For example,
    /// radius 2, theta 90 and phi 0 give (2, about 0, 0), while phi 90 gives (about 0, about 0,
    /// -2).
    /// </summary>
    public static Vector4 FromSpherical(double radius, double theta, double phi)
    {
        Vector4 result = new Vector4();
        double sinTheta = Math.Sin(theta * Math.PI / 180.0);
        double cosTheta = Math.Cos(theta * Math.PI / 180.0);
        double sinPhi = Math.Sin(phi * Math.PI / 180.0);
        double cosPhi = Math.Cos(phi * Math.PI / 180.0);
        result.SetX(radius * sinTheta * cosPhi);
        result.SetY(radius * cosTheta);
        result.SetZ(-radius * sinTheta * sinPhi);
        result.SetW(1.0);
        return result;
    }

    public static Vector4 Cross(Vector4 first, Vector4 second)
    {
        return new Vector4(first.GetY() * second.GetZ() - second.GetY() * first.GetZ(), first.GetZ() * second.GetX() - second.GetZ() * first.GetX(), first.GetX() * second.GetY() - second.GetX() * first.GetY(), 1.0);
    }

    public static double Dot(Vector4 first, Vector4 second)
    {
        return first.GetX() * second.GetX() + first.GetY() * second.GetY() + first.GetZ() * second.GetZ();
    }

    /// <summary>
    /// Unit normal of the triangle first, second, third. Swapping two points flips its direction,
    /// and collinear points give a zero cross product and therefore NaN components.
    /// </summary>
    public static Vector4 GetNormal(Vector4 first, Vector4 second, Vector4 third)
    {
        return Cross(second - first, third - first).Normalize();
    }

    public void Transform(TransformMatrix matrix)
    {
        // TransformVector is given x, y, z, w in that order, and its first four results replace
        // them.
        double[] result = matrix.TransformVector(new double[]
        {
            x,
            y,
            z,
            w
        });
        x = result[0];
        y = result[1];
        z = result[2];
        w = result[3];
    }

    public void TransformPerspective(TransformMatrix matrix)
    {
        Transform(matrix);
        // Divides by the transformed w; a w of 0 yields infinities or NaN.
        x /= w;
        y /= w;
        z /= w;
        w = 1.0;
    }

    /// <summary>
    /// Two nulls are equal and a null never equals a non-null; otherwise Equals decides.
    /// </summary>
    public static bool operator ==(Vector4 first, Vector4 second)
    {
        if ((object)first == null)
        {
            return (object)second == null;
        }
        return first.Equals((object)second);
    }

    public static bool operator !=(Vector4 first, Vector4 second)
    {
        return !(first == second);
    }

    public static Vector4 operator -(Vector4 first, Vector4 second)
    {
        return new Vector4(first.GetX() - second.GetX(), first.GetY() - second.GetY(), first.GetZ() - second.GetZ(), 1.0);
    }

    public static Vector4 operator +(Vector4 first, Vector4 second)
    {
        return new Vector4(first.GetX() + second.GetX(), first.GetY() + second.GetY(), first.GetZ() + second.GetZ(), 1.0);
    }

    public static Vector4 operator *(Vector4 vector, double factor)
    {
        return new Vector4(vector.GetX() * factor, vector.GetY() * factor, vector.GetZ() * factor, vector.GetW());
    }

    public override bool Equals(object obj)
    {
        // Through the overloaded ==, this is true for a null or non-Vector4 argument, so those
        // return false.
        if (obj as Vector4 == (Vector4)null)
        {
            return false;
        }
        return EqualsWithTolerance(obj, 1E-07);
    }

    public bool EqualsWithTolerance(object obj, double tolerance)
    {
        Vector4 other = obj as Vector4;
        // Each difference must be strictly below the tolerance; with 1E-07, x values of 1.0 and
        // 1.0000002 count as different.
        return Math.Abs(x - other.x) < tolerance && Math.Abs(y - other.y) < tolerance && Math.Abs(z - other.z) < tolerance && Math.Abs(w - other.w) < tolerance;
    }

    public override int GetHashCode()
    {
        return GetX().GetHashCode() ^ GetY().GetHashCode() ^ GetZ().GetHashCode();
    }

    public Vector4 ToHomogeneous()
    {
        return new Vector4(GetX(), GetY(), GetZ(), 1.0);
    }

    public Vector4 Normalize()
    {
        // Length is the distance from the origin; a zero vector divides 0 by 0 and returns NaN
        // components.
        double length = Distance(this, new Vector4(0.0, 0.0, 0.0, 1.0));
        return new Vector4(GetX() / length, GetY() / length, GetZ() / length, 1.0);
    }
}
