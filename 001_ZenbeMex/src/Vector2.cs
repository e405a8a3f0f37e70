/*
 * Mutable two-component float vector with component-wise arithmetic, lengths, normalization,
 * interpolation, clamping and rotation by a quaternion. Many static operations come in pairs: a
 * by-value form that returns a new vector and a ref/out form that writes to a result. Instance
 * methods such as Add, Scale and Normalize change the vector in place instead. Equality compares
 * both components exactly.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[Serializable]
internal struct Vector2 : IEquatable<Vector2>
{
    public Vector2(float value)
    {
        this.X = value;
        this.Y = value;
    }

    public Vector2(float x, float y)
    {
        this.X = x;
        this.Y = y;
    }

    /// <summary>
    /// The obsolete copy constructors take only X and Y from their source.
    /// </summary>
    [Obsolete]
    public Vector2(Vector2 source)
    {
        this.X = source.X;
        this.Y = source.Y;
    }

    [Obsolete]
    public Vector2(Vector3Row source)
    {
        this.X = source.X;
        this.Y = source.Y;
    }

    [Obsolete]
    public Vector2(LegacyPoint source)
    {
        this.X = source.X;
        this.Y = source.Y;
    }

    [CLSCompliant(false)]
    public void Add(Vector2 other)
    {
        this.X += other.X;
        this.Y += other.Y;
    }

    [CLSCompliant(false)]
    public void Add(ref Vector2 other)
    {
        this.X += other.X;
        this.Y += other.Y;
    }

    [CLSCompliant(false)]
    public void Subtract(Vector2 other)
    {
        this.X -= other.X;
        this.Y -= other.Y;
    }

    [CLSCompliant(false)]
    public void Subtract(ref Vector2 other)
    {
        this.X -= other.X;
        this.Y -= other.Y;
    }

    public void Scale(float factor)
    {
        this.X *= factor;
        this.Y *= factor;
    }

    public void Divide(float divisor)
    {
        // Multiplies by the reciprocal instead of dividing each component; a zero divisor gives
        // infinite components, or NaN where a component is also 0.
        divisor = 1f / divisor;
        this.X *= divisor;
        this.Y *= divisor;
    }

    public float Length()
    {
        // Computed in double via Math.Sqrt and narrowed back to float.
        return (float)Math.Sqrt((double)(this.X * this.X + this.Y * this.Y));
    }

    public float InverseLength()
    {
        // Uses FastMath.InverseSqrt on the squared length rather than 1 / Length().
        return FastMath.InverseSqrt(this.X * this.X + this.Y * this.Y);
    }

    public float LengthSquared()
    {
        // Avoids the square root, which is enough for comparisons such as those in ShorterOf and
        // LongerOf.
        return this.X * this.X + this.Y * this.Y;
    }

    public Vector2 PerpendicularClockwise()
    {
        // Swaps the components and negates the new Y: UnitX (1, 0) becomes (0, -1), a quarter turn
        // clockwise when Y points up.
        return new Vector2(this.Y, -this.X);
    }

    public Vector2 PerpendicularCounterClockwise()
    {
        // UnitX (1, 0) becomes (0, 1).
        return new Vector2(-this.Y, this.X);
    }

    public Vector2 Normalized()
    {
        // Works on a copy, so this vector is unchanged.
        Vector2 copy = this;
        copy.Normalize();
        return copy;
    }

    public void Normalize()
    {
        // A zero vector has length 0, so scale is infinity and both components become NaN.
        float scale = 1f / this.Length();
        this.X *= scale;
        this.Y *= scale;
    }

    public void NormalizeFast()
    {
        // Same as Normalize but uses FastMath.InverseSqrt for the scale factor.
        float scale = FastMath.InverseSqrt(this.X * this.X + this.Y * this.Y);
        this.X *= scale;
        this.Y *= scale;
    }

    public void ScaleComponents(float factorX, float factorY)
    {
        this.X *= factorX;
        this.Y *= factorY;
    }

    [CLSCompliant(false)]
    public void Multiply(Vector2 other)
    {
        this.X *= other.X;
        this.Y *= other.Y;
    }

    [CLSCompliant(false)]
    public void Multiply(ref Vector2 other)
    {
        this.X *= other.X;
        this.Y *= other.Y;
    }

    public static Vector2 Difference(Vector2 left, Vector2 right)
    {
        // left is a by-value copy, so changing it does not affect the caller's vector.
        left.X -= right.X;
        left.Y -= right.Y;
        return left;
    }

    public static void Difference(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result.X = left.X - right.X;
        result.Y = left.Y - right.Y;
    }

    public static Vector2 Scale(Vector2 vector, float factor)
    {
        vector.X *= factor;
        vector.Y *= factor;
        return vector;
    }

    public static void Scale(ref Vector2 vector, float factor, out Vector2 result)
    {
        result.X = vector.X * factor;
        result.Y = vector.Y * factor;
    }

    public static Vector2 Divide(Vector2 vector, float divisor)
    {
        divisor = 1f / divisor;
        vector.X *= divisor;
        vector.Y *= divisor;
        return vector;
    }

    public static void Divide(ref Vector2 vector, float divisor, out Vector2 result)
    {
        divisor = 1f / divisor;
        result.X = vector.X * divisor;
        result.Y = vector.Y * divisor;
    }

    public static Vector2 Sum(Vector2 left, Vector2 right)
    {
        // The by-value wrappers reuse their own parameter copy as the out target of the ref form.
        Vector2.Sum(ref left, ref right, out left);
        return left;
    }

    public static void Sum(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result = new Vector2(left.X + right.X, left.Y + right.Y);
    }

    public static Vector2 Difference2(Vector2 left, Vector2 right)
    {
        Vector2.Difference2(ref left, ref right, out left);
        return left;
    }

    public static void Difference2(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result = new Vector2(left.X - right.X, left.Y - right.Y);
    }

    public static Vector2 Scale2(Vector2 vector, float factor)
    {
        Vector2.Scale2(ref vector, factor, out vector);
        return vector;
    }

    public static void Scale2(ref Vector2 vector, float factor, out Vector2 result)
    {
        result = new Vector2(vector.X * factor, vector.Y * factor);
    }

    public static Vector2 Product(Vector2 left, Vector2 right)
    {
        Vector2.Product(ref left, ref right, out left);
        return left;
    }

    public static void Product(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result = new Vector2(left.X * right.X, left.Y * right.Y);
    }

    public static Vector2 Divide2(Vector2 vector, float divisor)
    {
        Vector2.Divide2(ref vector, divisor, out vector);
        return vector;
    }

    public static void Divide2(ref Vector2 vector, float divisor, out Vector2 result)
    {
        // Scales by the reciprocal, unlike Quotient, which divides each component directly.
        Vector2.Scale2(ref vector, 1f / divisor, out result);
    }

    public static Vector2 Quotient(Vector2 left, Vector2 right)
    {
        Vector2.Quotient(ref left, ref right, out left);
        return left;
    }

    public static void Quotient(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        // Component-wise division; a zero component in right gives an infinite or NaN component.
        result = new Vector2(left.X / right.X, left.Y / right.Y);
    }

    public static Vector2 Min(Vector2 left, Vector2 right)
    {
        // Works per component, so Min((1, 5), (3, 2)) gives (1, 2), which need not equal either
        // input.
        left.X = ((left.X < right.X) ? left.X : right.X);
        left.Y = ((left.Y < right.Y) ? left.Y : right.Y);
        return left;
    }

    public static void Min(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result.X = ((left.X < right.X) ? left.X : right.X);
        result.Y = ((left.Y < right.Y) ? left.Y : right.Y);
    }

    public static Vector2 Max(Vector2 left, Vector2 right)
    {
        left.X = ((left.X > right.X) ? left.X : right.X);
        left.Y = ((left.Y > right.Y) ? left.Y : right.Y);
        return left;
    }

    public static void Max(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result.X = ((left.X > right.X) ? left.X : right.X);
        result.Y = ((left.Y > right.Y) ? left.Y : right.Y);
    }

    public static Vector2 ShorterOf(Vector2 left, Vector2 right)
    {
        // Compares squared lengths; on a tie right is returned.
        if (!(left.LengthSquared() < right.LengthSquared()))
        {
            return right;
        }
        return left;
    }

    public static Vector2 LongerOf(Vector2 left, Vector2 right)
    {
        // On a tie left is returned, so equal-length vectors favour different arguments in
        // ShorterOf and LongerOf.
        if (!(left.LengthSquared() >= right.LengthSquared()))
        {
            return right;
        }
        return left;
    }

    public static Vector2 Clamp(Vector2 value, Vector2 min, Vector2 max)
    {
        // The min test runs first: with min 5 and max 3, a value of 4 becomes 5 and a value of 6
        // becomes 3.
        value.X = ((value.X < min.X) ? min.X : ((value.X > max.X) ? max.X : value.X));
        value.Y = ((value.Y < min.Y) ? min.Y : ((value.Y > max.Y) ? max.Y : value.Y));
        return value;
    }

    public static void Clamp(ref Vector2 value, ref Vector2 min, ref Vector2 max, out Vector2 result)
    {
        result.X = ((value.X < min.X) ? min.X : ((value.X > max.X) ? max.X : value.X));
        result.Y = ((value.Y < min.Y) ? min.Y : ((value.Y > max.Y) ? max.Y : value.Y));
    }

    public static Vector2 NormalizedValue(Vector2 vector)
    {
        // As with Normalize, a zero vector yields NaN components.
        float scale = 1f / vector.Length();
        vector.X *= scale;
        vector.Y *= scale;
        return vector;
    }

    public static void NormalizedCopy(ref Vector2 vector, out Vector2 result)
    {
        float scale = 1f / vector.Length();
        result.X = vector.X * scale;
        result.Y = vector.Y * scale;
    }

    public static Vector2 NormalizeApproxValue(Vector2 vector)
    {
        // The NormalizeApprox forms use FastMath.InverseSqrt, like NormalizeFast.
        float scale = FastMath.InverseSqrt(vector.X * vector.X + vector.Y * vector.Y);
        vector.X *= scale;
        vector.Y *= scale;
        return vector;
    }

    public static void NormalizeApproxCopy(ref Vector2 vector, out Vector2 result)
    {
        float scale = FastMath.InverseSqrt(vector.X * vector.X + vector.Y * vector.Y);
        result.X = vector.X * scale;
        result.Y = vector.Y * scale;
    }

    public static float Dot(Vector2 left, Vector2 right)
    {
        return left.X * right.X + left.Y * right.Y;
    }

    public static void Dot(ref Vector2 left, ref Vector2 right, out float result)
    {
        result = left.X * right.X + left.Y * right.Y;
    }

    public static float Cross(Vector2 left, Vector2 right)
    {
        // Z component of the 3D cross product: Cross(UnitX, UnitY) is 1 and Cross(UnitY, UnitX) is
        // -1, and zero means the vectors are parallel or one is zero.
        return left.X * right.Y - left.Y * right.X;
    }

    public static void Cross(ref Vector2 left, ref Vector2 right, out float result)
    {
        result = left.X * right.Y - left.Y * right.X;
    }

    public static Vector2 Lerp(Vector2 start, Vector2 end, float amount)
    {
        // amount 0 gives start and 1 gives end. From (0, 0) to (10, 20), amount 0.25 gives (2.5,
        // 5), and values outside 0–1 extrapolate.
        start.X = amount * (end.X - start.X) + start.X;
        start.Y = amount * (end.Y - start.Y) + start.Y;
        return start;
    }

    public static void Lerp(ref Vector2 start, ref Vector2 end, float amount, out Vector2 result)
    {
        result.X = amount * (end.X - start.X) + start.X;
        result.Y = amount * (end.Y - start.Y) + start.Y;
    }

    public static Vector2 Blend(Vector2 origin, Vector2 first, Vector2 second, float firstWeight, float secondWeight)
    {
        // Adds the weighted offsets of first and second from origin: origin (0, 0), first (2, 0)
        // and second (0, 4) with weights 0.5 and 0.25 give (1, 1).
        return origin + firstWeight * (first - origin) + (second - origin) * secondWeight;
    }

    public static void Blend(ref Vector2 origin, ref Vector2 first, ref Vector2 second, float firstWeight, float secondWeight, out Vector2 result)
    {
        // Builds the same sum step by step with the ref helpers, reusing offset for both terms.
        result = origin;
        Vector2 offset = first;
        Vector2.Difference2(ref offset, ref origin, out offset);
        Vector2.Scale2(ref offset, firstWeight, out offset);
        Vector2.Sum(ref result, ref offset, out result);
        offset = second;
        Vector2.Difference2(ref offset, ref origin, out offset);
        Vector2.Scale2(ref offset, secondWeight, out offset);
        Vector2.Sum(ref result, ref offset, out result);
    }

    public static Vector2 Transform(Vector2 vector, Quaternion rotation)
    {
        Vector2 result;
        Vector2.Transform(ref vector, ref rotation, out result);
        return result;
    }

    public static void Transform(ref Vector2 vector, ref Quaternion rotation, out Vector2 result)
    {
        // Embeds the vector as a quaternion with zero third and fourth components, forms rotation
        // × point × conjugate, and keeps only X and Y of the product.
        Quaternion point = new Quaternion(vector.X, vector.Y, 0f, 0f);
        Quaternion conjugate;
        Quaternion.Conjugate(ref rotation, out conjugate);
        Quaternion rotated;
        Quaternion.Multiply(ref rotation, ref point, out rotated);
        Quaternion.Multiply(ref rotated, ref conjugate, out point);
        result = new Vector2(point.X, point.Y);
    }

    [IndexerName("Component")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float this[int index]
    {
        get
        {
            // Index 0 is X and 1 is Y; any other index throws IndexOutOfRangeException with the
            // index appended to the message.
            if (index == 0)
            {
                return this.X;
            }
            if (index == 1)
            {
                return this.Y;
            }
            throw new IndexOutOfRangeException(StringTable.Get(1246008715) + index);
        }
        set
        {
            if (index == 0)
            {
                this.X = value;
                return;
            }
            if (index == 1)
            {
                this.Y = value;
                return;
            }
            throw new IndexOutOfRangeException(StringTable.Get(1246008666) + index);
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [PropertyTag]
    public Vector2 Swapped
    {
        get
        {
            return new Vector2(this.Y, this.X);
        }
        set
        {
            // Setting assigns value.X to Y and value.Y to X, the same swap the getter applies.
            this.Y = value.X;
            this.X = value.Y;
        }
    }

    public static Vector2 operator +(Vector2 left, Vector2 right)
    {
        left.X += right.X;
        left.Y += right.Y;
        return left;
    }

    public static Vector2 operator -(Vector2 left, Vector2 right)
    {
        left.X -= right.X;
        left.Y -= right.Y;
        return left;
    }

    public static Vector2 operator -(Vector2 vector)
    {
        vector.X = -vector.X;
        vector.Y = -vector.Y;
        return vector;
    }

    public static Vector2 operator *(Vector2 vector, float factor)
    {
        vector.X *= factor;
        vector.Y *= factor;
        return vector;
    }

    /// <summary>
    /// Scalar multiplication works with the factor on either side.
    /// </summary>
    public static Vector2 operator *(float factor, Vector2 vector)
    {
        vector.X *= factor;
        vector.Y *= factor;
        return vector;
    }

    public static Vector2 operator *(Vector2 left, Vector2 right)
    {
        left.X *= right.X;
        left.Y *= right.Y;
        return left;
    }

    public static Vector2 operator /(Vector2 vector, float divisor)
    {
        divisor = 1f / divisor;
        vector.X *= divisor;
        vector.Y *= divisor;
        return vector;
    }

    public static bool operator ==(Vector2 left, Vector2 right)
    {
        // Delegates to Equals, so the operators and Equals agree exactly.
        return left.Equals(right);
    }

    public static bool operator !=(Vector2 left, Vector2 right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        return string.Format(StringTable.Get(1246008628), this.X, this.Y, Vector2.ListSeparator);
    }

    public override int GetHashCode()
    {
        // Multiplying X's hash by 397 before the XOR keeps (a, b) and (b, a) from always hashing
        // alike.
        return this.X.GetHashCode() * 397 ^ this.Y.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return obj is Vector2 && this.Equals((Vector2)obj);
    }

    public bool Equals(Vector2 other)
    {
        // Exact float comparison, so a NaN component makes a vector unequal to itself.
        return this.X == other.X && this.Y == other.Y;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float X;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float Y;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Vector2 UnitX = new Vector2(1f, 0f);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Vector2 UnitY = new Vector2(0f, 1f);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Vector2 Zero = new Vector2(0f, 0f);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Vector2 One = new Vector2(1f, 1f);

    /// <summary>
    /// Marshal size of two floats, 8 bytes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int Size = Marshal.SizeOf(default(Vector2));

    /// <summary>
    /// Read once from the culture current when the type initializes; later culture changes do not
    /// affect ToString.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string ListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
}
