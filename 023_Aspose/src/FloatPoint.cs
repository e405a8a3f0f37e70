/*
 * A mutable pair of floats stored as x and y but printed as Width and Height. Addition and
 * subtraction work per component, and equality compares the floats exactly. It converts to
 * ControlPoint and DataSource2.
 */
using System.Globalization;
using System;

[Serializable]
internal struct FloatPoint
{
    /// <summary>
    /// Empty returns a copy of this default, so callers cannot change the shared value.
    /// </summary>
    private static readonly FloatPoint empty;
    private float x;
    private float y;

    static FloatPoint()
    {
        empty = default;
    }

    public FloatPoint(FloatPoint other)
    {
        x = other.x;
        y = other.y;
    }

    public FloatPoint(ControlPoint point)
    {
        x = point.GetX();
        y = point.v();
    }

    public FloatPoint(float width, float height)
    {
        x = width;
        y = height;
    }

    public float v()
    {
        return y;
    }

    public static FloatPoint Empty()
    {
        return empty;
    }

    public bool IsZero()
    {
        // The comparison is exact. Since -0f == 0f, a negative zero also counts as zero.
        return x == 0f && y == 0f;
    }

    public float GetX()
    {
        return x;
    }

    public void SetX(float value)
    {
        x = value;
    }

    public float GetY()
    {
        return y;
    }

    public void SetY(float value)
    {
        y = value;
    }

    public static explicit operator ControlPoint(FloatPoint p)
    {
        return new ControlPoint(p.GetX(), p.GetY());
    }

    public static FloatPoint operator +(FloatPoint sz1, FloatPoint sz2)
    {
        return FloatPoint.Add(sz1, sz2);
    }

    public static FloatPoint operator -(FloatPoint sz1, FloatPoint sz2)
    {
        return FloatPoint.Subtract(sz1, sz2);
    }

    public static bool operator ==(FloatPoint sz1, FloatPoint sz2)
    {
        // NaN never equals itself, so a point with a NaN coordinate is unequal to itself here.
        return sz1.GetX() == sz2.GetX() && sz1.GetY() == sz2.GetY();
    }

    public static bool operator !=(FloatPoint sz1, FloatPoint sz2)
    {
        return !(sz1 == sz2);
    }

    public static FloatPoint Add(FloatPoint left, FloatPoint right)
    {
        return new FloatPoint(left.GetX() + right.GetX(), left.GetY() + right.GetY());
    }

    public static FloatPoint Subtract(FloatPoint left, FloatPoint right)
    {
        return new FloatPoint(left.GetX() - right.GetX(), left.GetY() - right.GetY());
    }

    public ControlPoint ToVector()
    {
        return (ControlPoint)this;
    }

    public DataSource2 ToRectangle()
    {
        return DataSource2.Truncate(this);
    }

    public override bool Equals(object o)
    {
        if (o is not FloatPoint)
        {
            return false;
        }

        var other = (FloatPoint)o;
        return other.GetX() == this.GetX() && other.GetY() == GetY() && other.GetType().Equals(GetType());
    }

    public override int GetHashCode()
    {
        // Coordinates are truncated before the XOR, so (1.2, 3.9) and (1.9, 3.1) both hash to 1 ^
        // 3 = 2. Points that compare equal therefore always share a hash.
        return (int)x ^ (int)y;
    }

    public override string ToString()
    {
        // The current culture picks the decimal separator, so (1.5, 2) may print as {Width=1,5,
        // Height=2}.
        return "{Width=" + x.ToString(CultureInfo.CurrentCulture) + ", Height=" +
               y.ToString(CultureInfo.CurrentCulture) + "}";
    }
}
