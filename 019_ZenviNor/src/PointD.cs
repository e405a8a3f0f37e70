/*
 * A mutable two-component double point with arithmetic, distance and formatting helpers. Operators
 * and their named twins (Add, Subtract, Multiply, Divide) build new values and leave the operands
 * untouched. Equality is tolerant to 1E-13 per axis, while IsZero and GetHashCode work on the
 * exact values.
 */
using System;
using System.Globalization;
using ZenviNor;

[Serializable]
[StringValue]
internal struct PointD
{
    private static readonly PointD zero;

    private double x;

    private double y;

    static PointD()
    {
        // The shared zero is default(PointD), so both axes are 0.0.
        zero = default(PointD);
    }

    public PointD(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public PointD(Point point)
    {
        x = point.X;
        y = point.Y;
    }

    public static PointD GetZero()
    {
        return zero;
    }

    public bool IsZero()
    {
        // This is an exact comparison, unlike ==, so (1E-14, 0) is not zero here but == GetZero()
        // returns true.
        if (GetX() == 0.0)
        {
            return GetY() == 0.0;
        }
        return false;
    }

    public double GetX()
    {
        return x;
    }

    public void SetX(double x)
    {
        this.x = x;
    }

    public double GetY()
    {
        return y;
    }

    public void SetY(double y)
    {
        this.y = y;
    }

    public static PointD operator +(PointD left, PointD right)
    {
        return new PointD(left.GetX() + right.GetX(), left.GetY() + right.GetY());
    }

    public static PointD Add(PointD left, PointD right)
    {
        return new PointD(left.GetX() + right.GetX(), left.GetY() + right.GetY());
    }

    public static PointD operator -(PointD left, PointD right)
    {
        return new PointD(left.GetX() - right.GetX(), left.GetY() - right.GetY());
    }

    public static PointD Subtract(PointD left, PointD right)
    {
        return new PointD(left.GetX() - right.GetX(), left.GetY() - right.GetY());
    }

    /// <summary>
    /// Adds the same scalar to both axes, so (1.5, 2) + 3 gives (4.5, 5).
    /// </summary>
    public static PointD operator +(PointD point, int value)
    {
        return new PointD(point.GetX() + value, point.GetY() + value);
    }

    public static PointD Add(PointD point, int value)
    {
        return new PointD(point.GetX() + value, point.GetY() + value);
    }

    public static PointD operator -(PointD point, int value)
    {
        return new PointD(point.GetX() - value, point.GetY() - value);
    }

    public static PointD Subtract(PointD point, int value)
    {
        return new PointD(point.GetX() - value, point.GetY() - value);
    }

    public static PointD operator *(PointD point, int value)
    {
        return new PointD(point.GetX() * value, point.GetY() * value);
    }

    /// <summary>
    /// This is a component-wise product, not a dot product: (2, 3) * (4, 5) gives (8, 15).
    /// </summary>
    public static PointD operator *(PointD left, PointD right)
    {
        return new PointD(left.GetX() * right.GetX(), left.GetY() * right.GetY());
    }

    public static PointD Multiply(PointD point, int value)
    {
        return new PointD(point.GetX() * value, point.GetY() * value);
    }

    /// <summary>
    /// A double divided by an int is floating-point division, so dividing by 0 yields infinities or
    /// NaN instead of throwing.
    /// </summary>
    public static PointD operator /(PointD point, int value)
    {
        return new PointD(point.GetX() / value, point.GetY() / value);
    }

    public static PointD operator /(PointD left, PointD right)
    {
        return new PointD(left.GetX() / right.GetX(), left.GetY() / right.GetY());
    }

    /// <summary>
    /// Works like / but accepts a double divisor.
    /// </summary>
    public static PointD Divide(PointD point, double value)
    {
        return new PointD(point.GetX() / value, point.GetY() / value);
    }

    /// <summary>
    /// Equality allows a difference of less than 1E-13 on each axis. (0, 0) equals (5E-14, 0) but
    /// not (2E-13, 0).
    /// </summary>
    public static bool operator ==(PointD left, PointD right)
    {
        if (Math.Abs(left.GetX() - right.GetX()) < 1E-13)
        {
            return Math.Abs(left.GetY() - right.GetY()) < 1E-13;
        }
        return false;
    }

    public static bool operator !=(PointD left, PointD right)
    {
        // This is the exact negation of ==, so exactly one of the two operators holds for any
        // pair.
        if (Math.Abs(left.GetX() - right.GetX()) < 1E-13)
        {
            return Math.Abs(left.GetY() - right.GetY()) >= 1E-13;
        }
        return true;
    }

    public double DistanceTo(PointD other)
    {
        double dx = GetX() - other.GetX();
        double dy = GetY() - other.GetY();
        // Euclidean distance, so (0, 0) to (3, 4) gives 5.
        return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// Skips the square root, which suits comparisons; (0, 0) to a Point at (3, 4) gives 25.
    /// </summary>
    public double SquaredDistanceTo(Point point)
    {
        double dx = GetX() - point.X;
        double dy = GetY() - point.Y;
        return dx * dx + dy * dy;
    }

    public override bool Equals(object obj)
    {
        // Anything that is not a PointD, including null, is unequal; otherwise the tolerant ==
        // decides.
        if (!(obj is PointD))
        {
            return false;
        }
        return this == (PointD)obj;
    }

    public override int GetHashCode()
    {
        double a = GetX();
        int num = a.GetHashCode();
        double b = GetY();
        // XOR of the exact per-axis hashes.
        return num ^ b.GetHashCode();
    }

    public override string ToString()
    {
        // Invariant culture keeps '.' as the decimal separator whatever the current locale.
        return string.Format(CultureInfo.InvariantCulture, Point.PointFormat, GetX(), GetY());
    }

    /// <summary>
    /// Distance from the origin.
    /// </summary>
    public double Length()
    {
        return Math.Sqrt(GetX() * GetX() + GetY() * GetY());
    }
}
