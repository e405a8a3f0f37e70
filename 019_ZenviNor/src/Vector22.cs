/*
 * A mutable two-float vector with arithmetic, dot and cross products, and in-place normalize,
 * scale and rotate helpers. Length checks share one squared-length threshold: IsTooShort rejects
 * at or below it, and IsLongerThanEpsilon accepts strictly above it. Length math squares in float
 * first and falls back to double only when that square is not finite. Methods that take a ref
 * target write into it, and the parameterless forms pass the vector itself as the target.
 */
using System;

internal struct Vector22
{
    public delegate Vector22 PointTransform(Vector22 a);

    public float X;

    public float Y;

    public Vector22(float a, float b)
    {
        this.X = a;
        this.Y = b;
    }

    public bool IsNaN()
    {
        // Zero times a finite product is 0, but zero times infinity or NaN is NaN, which never
        // equals itself; so this is true when either component is NaN or infinite.
        return 0f * this.X * this.Y != 0f * this.X * this.Y;
    }

    public float LengthSquared()
    {
        return Vector22.Dot(this, this);
    }

    public static bool operator ==(Vector22 a, Vector22 b)
    {
        // Exact float comparison, so vectors with NaN components are unequal even to themselves;
        // Equals relies on this.
        return a.X == b.X && a.Y == b.Y;
    }

    public static bool operator !=(Vector22 a, Vector22 b)
    {
        return a.X != b.X || a.Y != b.Y;
    }

    public static Vector22 operator +(Vector22 a, Vector22 b)
    {
        return new Vector22(a.X + b.X, a.Y + b.Y);
    }

    public static Vector22 operator -(Vector22 a, Vector22 b)
    {
        return new Vector22(a.X - b.X, a.Y - b.Y);
    }

    public static Vector22 operator -(Vector22 a)
    {
        return new Vector22(-a.X, -a.Y);
    }

    public static bool IsLongerThanEpsilon(float a, float b)
    {
        return a * a + b * b > 5.9604645E-08f;
    }

    public static float Hypot(float a, float b)
    {
        float num = a * a + b * b;
        // For a = 1e20 the float square overflows to infinity, so the sum is recomputed in double,
        // giving 1e20 after the cast back.
        if (MathUtil2.IsFinite(num))
        {
            return (float)Math.Sqrt((double)num);
        }
        double d = a;
        double d2 = b;
        return (float)Math.Sqrt(d * d + d2 * d2);
    }

    public static float Distance(Vector22 a, Vector22 b)
    {
        return Vector22.Hypot(a.X - b.X, a.Y - b.Y);
    }

    public static float Dot(Vector22 a, Vector22 b)
    {
        return a.X * b.X + a.Y * b.Y;
    }

    public float Dot(Vector22 a)
    {
        return Vector22.Dot(this, a);
    }

    public static float Cross(Vector22 a, Vector22 b)
    {
        return a.X * b.Y - a.Y * b.X;
    }

    public float Cross(Vector22 a)
    {
        return Vector22.Cross(this, a);
    }

    public bool TryNormalize()
    {
        return this.TrySetFromDirection(this.X, this.Y, 1f);
    }

    public bool TrySetDirection(float a, float b)
    {
        return this.TrySetFromDirection(a, b, 1f);
    }

    public bool TrySetFromDirection(float a, float b, float c)
    {
        // Too-short input returns false and leaves X and Y unchanged.
        if (Vector22.IsTooShort(a, b, out var num))
        {
            return false;
        }
        float num2;
        if (MathUtil2.IsFinite(num))
        {
            // The factor is c over the length, so direction (3,4) with c = 10 has length 5, factor
            // 2, and becomes (6,8).
            num2 = c / (float)Math.Sqrt((double)num);
        }
        else
        {
            double d = a;
            double d2 = b;
            num2 = (float)((double)c / Math.Sqrt(d * d + d2 * d2));
        }
        this.X = a * num2;
        this.Y = b * num2;
        return true;
    }

    public bool TrySetLength(float a)
    {
        return this.TrySetFromDirection(this.X, this.Y, a);
    }

    public void Scale(float a, ref Vector22 b)
    {
        b.Set(this.X * a, this.Y * a);
    }

    public void Scale(float a)
    {
        this.Scale(a, ref this);
    }

    public void Rotate90CCW(ref Vector22 a)
    {
        // X is saved first because a may be this same vector, as in the parameterless Rotate90CW;
        // writing a.X first would overwrite a value still needed. (3,4) becomes (-4,3).
        float x = this.X;
        a.X = 0f - this.Y;
        a.Y = x;
    }

    public void Rotate90CW(ref Vector22 a)
    {
        float x = this.X;
        a.X = this.Y;
        a.Y = 0f - x;
    }

    public void Rotate90CW()
    {
        this.Rotate90CW(ref this);
    }

    public void Negate()
    {
        this.X = 0f - this.X;
        this.Y = 0f - this.Y;
    }

    public bool NotApproximatelyEqual(Vector22 a)
    {
        // True when the squared difference exceeds the threshold, so it is false for equal vectors
        // and for differences too small to register.
        return Vector22.IsLongerThanEpsilon(this.X - a.X, this.Y - a.Y);
    }

    public override bool Equals(object a)
    {
        // Null and boxed values of any other type compare unequal.
        if (a == null || base.GetType() != a.GetType())
        {
            return false;
        }
        Vector22 other = (Vector22)a;
        return this == other;
    }

    public override int GetHashCode()
    {
        // Mixes the components as X + 31*Y truncated to int, so vectors equal under == hash alike.
        return unchecked((int)(this.X + this.Y * 31f));
    }

    public void Set(float a, float b)
    {
        this.X = a;
        this.Y = b;
    }

    public void ClearTinyComponents()
    {
        // Each component is zeroed on its own once its magnitude falls below the threshold.
        if ((double)Math.Abs(this.X) < 1.9073486328125E-06)
        {
            this.X = 0f;
        }
        if ((double)Math.Abs(this.Y) < 1.9073486328125E-06)
        {
            this.Y = 0f;
        }
    }

    private static float LengthSquaredOf(float a, float b)
    {
        return a * a + b * b;
    }

    private static bool IsTooShort(float a, float b, out float c)
    {
        c = Vector22.LengthSquaredOf(a, b);
        return c <= 5.96046448e-08f;
    }
}
