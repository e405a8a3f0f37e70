/// <summary>
/// A mutable pair of doubles used as a 2D point or direction, with component-wise arithmetic
/// offered in three styles. Instance methods change this value in place. Static methods take copies
/// and return a new value. The ...To methods take ref arguments and write an out result. Most
/// value-returning statics forward to their ...To twin, while the operators repeat the same
/// arithmetic inline. Equality compares components exactly, and hashing, culture-aware text and a
/// Quaternion transform complete the type.
/// </summary>
[System.Serializable]
internal struct Vector2 : System.IEquatable<Vector2>
{
    /// <summary>
    /// Puts the same value in both components, so new Vector2(3) equals (3, 3).
    /// </summary>
    public Vector2(double x)
    {
        X = x;
        Y = x;
    }

    public Vector2(double x, double y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Index 0 reads or writes X and index 1 reads or writes Y. Any other index, negatives
    /// included, throws IndexOutOfRangeException with the index appended to the message.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public double this[int index]
    {
        get
        {
            if (index == 0)
            {
                return X;
            }

            if (index == 1)
            {
                return Y;
            }

            throw new System.IndexOutOfRangeException(StringTable.GetString(1246008715) + index);
        }
        set
        {
            if (index == 0)
            {
                X = value;
                return;
            }

            if (index == 1)
            {
                Y = value;
                return;
            }

            throw new System.IndexOutOfRangeException(StringTable.GetString(1246008666) + index);
        }
    }

    /// <summary>
    /// Instance arithmetic mutates this vector. Called on a readonly field such as Zero or UnitX,
    /// it changes only a defensive copy, so the field keeps its value.
    /// </summary>
    [System.CLSCompliant(false)]
    public void Add(Vector2 vector)
    {
        X += vector.X;
        Y += vector.Y;
    }

    /// <summary>
    /// Same result as the by-value overload; the argument is passed by reference instead of copied.
    /// </summary>
    [System.CLSCompliant(false)]
    public void Add(ref Vector2 vector)
    {
        X += vector.X;
        Y += vector.Y;
    }

    [System.CLSCompliant(false)]
    public void Subtract(Vector2 vector)
    {
        X -= vector.X;
        Y -= vector.Y;
    }

    [System.CLSCompliant(false)]
    public void Subtract(ref Vector2 vector)
    {
        X -= vector.X;
        Y -= vector.Y;
    }

    public void Scale(double scalar)
    {
        X *= scalar;
        Y *= scalar;
    }

    /// <summary>
    /// Multiplies by the reciprocal, so a result can differ in the last bit from dividing each
    /// component. A zero scalar gives infinite components, or NaN where a component is 0.
    /// </summary>
    public void Divide(double scalar)
    {
        double d = 1.0 / scalar;
        X *= d;
        Y *= d;
    }

    /// <summary>
    /// (3, 4) gives 5; LengthSquared gives 25 without a square root, which is enough for comparing
    /// lengths.
    /// </summary>
    public double Length() => System.Math.Sqrt(X * X + Y * Y);

    public double LengthSquared() => X * X + Y * Y;

    /// <summary>
    /// (1, 0) becomes (0, -1), while RotatedCounterClockwise turns (1, 0) into (0, 1); both keep
    /// the length.
    /// </summary>
    public Vector2 RotatedClockwise() => new Vector2(Y, -X);

    public Vector2 RotatedCounterClockwise() => new Vector2(-Y, X);

    /// <summary>
    /// Returns a unit-length copy and leaves this vector unchanged.
    /// </summary>
    public Vector2 Normalized()
    {
        Vector2 result = this;
        result.Normalize();
        return result;
    }

    /// <summary>
    /// (3, 4) becomes (0.6, 0.8). A zero vector has Length 0, so the reciprocal is infinite and
    /// both components become NaN.
    /// </summary>
    public void Normalize()
    {
        double d = 1.0 / Length();
        X *= d;
        Y *= d;
    }

    public void ScaleXY(double x, double y)
    {
        X *= x;
        Y *= y;
    }

    [System.CLSCompliant(false)]
    public void MultiplyBy(Vector2 vector)
    {
        X *= vector.X;
        Y *= vector.Y;
    }

    [System.CLSCompliant(false)]
    public void MultiplyBy(ref Vector2 vector)
    {
        X *= vector.X;
        Y *= vector.Y;
    }

    /// <summary>
    /// Parameters are copies, so editing vector here never touches the caller's value. The same
    /// holds for every static method and operator that edits its parameter.
    /// </summary>
    public static Vector2 Subtract(Vector2 vector, Vector2 value2)
    {
        vector.X -= value2.X;
        vector.Y -= value2.Y;
        return vector;
    }

    public static void SubtractTo(ref Vector2 value, ref Vector2 value2, out Vector2 result)
    {
        result.X = value.X - value2.X;
        result.Y = value.Y - value2.Y;
    }

    public static Vector2 Scale(Vector2 d, double factor)
    {
        d.X *= factor;
        d.Y *= factor;
        return d;
    }

    public static void ScaleTo(ref Vector2 d, double factor, out Vector2 result)
    {
        result.X = d.X * factor;
        result.Y = d.Y * factor;
    }

    public static Vector2 Divide(Vector2 d, double value)
    {
        double d2 = 1.0 / value;
        d.X *= d2;
        d.Y *= d2;
        return d;
    }

    public static void DivideTo(ref Vector2 d, double value, out Vector2 result)
    {
        double num = 1.0 / value;
        result.X = d.X * num;
        result.Y = d.Y * num;
    }

    /// <summary>
    /// Uses the same local as ref input and out result; this works because AddTo reads both inputs
    /// before it assigns the result.
    /// </summary>
    public static Vector2 Add(Vector2 vector, Vector2 rhs)
    {
        AddTo(ref vector, ref rhs, out vector);
        return vector;
    }

    public static void AddTo(ref Vector2 lhs, ref Vector2 rhs, out Vector2 result)
    {
        result = new Vector2(lhs.X + rhs.X, lhs.Y + rhs.Y);
    }

    public static Vector2 Difference(Vector2 vector, Vector2 rhs)
    {
        DifferenceTo(ref vector, ref rhs, out vector);
        return vector;
    }

    public static void DifferenceTo(ref Vector2 lhs, ref Vector2 rhs, out Vector2 result)
    {
        result = new Vector2(lhs.X - rhs.X, lhs.Y - rhs.Y);
    }

    public static Vector2 Multiply(Vector2 vector, double f)
    {
        MultiplyTo(ref vector, f, out vector);
        return vector;
    }

    public static void MultiplyTo(ref Vector2 vector, double f, out Vector2 result)
    {
        result = new Vector2(vector.X * f, vector.Y * f);
    }

    public static Vector2 Product(Vector2 vector, Vector2 f)
    {
        ProductTo(ref vector, ref f, out vector);
        return vector;
    }

    public static void ProductTo(ref Vector2 vector, ref Vector2 f, out Vector2 result)
    {
        result = new Vector2(vector.X * f.X, vector.Y * f.Y);
    }

    public static Vector2 ScaleInverse(Vector2 vector, double f)
    {
        ScaleInverseTo(ref vector, f, out vector);
        return vector;
    }

    /// <summary>
    /// Multiplies by 1 / f, e.g. (4, 6) with f = 2 gives (2, 3). An f of 0 yields infinite or NaN
    /// components.
    /// </summary>
    public static void ScaleInverseTo(ref Vector2 vector, double f, out Vector2 result)
    {
        MultiplyTo(ref vector, 1.0 / f, out result);
    }

    public static Vector2 Quotient(Vector2 vector, Vector2 rhs)
    {
        QuotientTo(ref vector, ref rhs, out vector);
        return vector;
    }

    /// <summary>
    /// Divides each component directly, with no reciprocal, so (6, 8) by (2, 4) gives (3, 2).
    /// </summary>
    public static void QuotientTo(ref Vector2 lhs, ref Vector2 rhs, out Vector2 result)
    {
        result = new Vector2(lhs.X / rhs.X, lhs.Y / rhs.Y);
    }

    /// <summary>
    /// Picks the smaller of each pair. Any comparison with NaN is false, so a NaN on either side
    /// makes rhs's component the result.
    /// </summary>
    public static Vector2 Min(Vector2 vector, Vector2 rhs)
    {
        vector.X = ((vector.X < rhs.X) ? vector.X : rhs.X);
        vector.Y = ((vector.Y < rhs.Y) ? vector.Y : rhs.Y);
        return vector;
    }

    public static void MinTo(ref Vector2 lhs, ref Vector2 rhs, out Vector2 result)
    {
        result.X = ((lhs.X < rhs.X) ? lhs.X : rhs.X);
        result.Y = ((lhs.Y < rhs.Y) ? lhs.Y : rhs.Y);
    }

    public static Vector2 Max(Vector2 vector, Vector2 rhs)
    {
        vector.X = ((vector.X > rhs.X) ? vector.X : rhs.X);
        vector.Y = ((vector.Y > rhs.Y) ? vector.Y : rhs.Y);
        return vector;
    }

    public static void MaxTo(ref Vector2 lhs, ref Vector2 rhs, out Vector2 result)
    {
        result.X = ((lhs.X > rhs.X) ? lhs.X : rhs.X);
        result.Y = ((lhs.Y > rhs.Y) ? lhs.Y : rhs.Y);
    }

    /// <summary>
    /// Tests min before max, so when min exceeds max, values below min get min and all others get
    /// max. (5, -1) clamped to (0, 0)..(3, 3) gives (3, 0).
    /// </summary>
    public static Vector2 Clamp(Vector2 vector, Vector2 min, Vector2 max)
    {
        vector.X = ((vector.X < min.X) ? min.X : ((vector.X > max.X) ? max.X : vector.X));
        vector.Y = ((vector.Y < min.Y) ? min.Y : ((vector.Y > max.Y) ? max.Y : vector.Y));
        return vector;
    }

    public static void ClampTo(ref Vector2 lhs, ref Vector2 min, ref Vector2 max, out Vector2 result)
    {
        result.X = ((lhs.X < min.X) ? min.X : ((lhs.X > max.X) ? max.X : lhs.X));
        result.Y = ((lhs.Y < min.Y) ? min.Y : ((lhs.Y > max.Y) ? max.Y : lhs.Y));
    }

    public static Vector2 NormalizeValue(Vector2 vector)
    {
        double d = 1.0 / vector.Length();
        vector.X *= d;
        vector.Y *= d;
        return vector;
    }

    public static void NormalizeTo(ref Vector2 vector, out Vector2 result)
    {
        double d = 1.0 / vector.Length();
        result.X = vector.X * d;
        result.Y = vector.Y * d;
    }

    /// <summary>
    /// Multiplies by Mathematics.InverseSqrt of the squared length, where NormalizeValue divides by
    /// Length().
    /// </summary>
    public static Vector2 NormalizeByRoot(Vector2 vector)
    {
        double num = Mathematics.InverseSqrt(vector.X * vector.X + vector.Y * vector.Y);
        vector.X *= num;
        vector.Y *= num;
        return vector;
    }

    public static void NormalizeByRootTo(ref Vector2 vector, out Vector2 result)
    {
        double num = Mathematics.InverseSqrt(vector.X * vector.X + vector.Y * vector.Y);
        result.X = vector.X * num;
        result.Y = vector.Y * num;
    }

    public static double Dot(Vector2 @this, Vector2 rhs)
    {
        return @this.X * rhs.X + @this.Y * rhs.Y;
    }

    public static void DotTo(ref Vector2 @this, ref Vector2 rhs, out double result)
    {
        result = @this.X * rhs.X + @this.Y * rhs.Y;
    }

    /// <summary>
    /// Computes start + blend * (end - start) without clamping. Blend 0 gives start and 1 gives
    /// end; 0.25 from (0, 0) to (8, 4) gives (2, 1); 2 extrapolates past end.
    /// </summary>
    public static Vector2 Lerp(Vector2 start, Vector2 end, double blend)
    {
        start.X = blend * (end.X - start.X) + start.X;
        start.Y = blend * (end.Y - start.Y) + start.Y;
        return start;
    }

    public static void LerpTo(ref Vector2 start, ref Vector2 end, double blend, out Vector2 result)
    {
        result.X = blend * (end.X - start.X) + start.X;
        result.Y = blend * (end.Y - start.Y) + start.Y;
    }

    /// <summary>
    /// Returns a + u(b - a) + v(c - a): u = v = 0 gives a, u = 1 with v = 0 gives b, and v = 1 with
    /// u = 0 gives c.
    /// </summary>
    public static Vector2 Barycentric(Vector2 a, Vector2 b, Vector2 c, double u, double v)
    {
        return a + u * (b - a) + v * (c - a);
    }

    /// <summary>
    /// Builds the same sum step by step, reusing result2 first for u(b - a) and then for v(c - a).
    /// </summary>
    public static void BarycentricTo(ref Vector2 a, ref Vector2 b, ref Vector2 c, double u, double v, out Vector2 result)
    {
        result = a;
        Vector2 result2 = b;
        DifferenceTo(ref result2, ref a, out result2);
        MultiplyTo(ref result2, u, out result2);
        AddTo(ref result, ref result2, out result);
        result2 = c;
        DifferenceTo(ref result2, ref a, out result2);
        MultiplyTo(ref result2, v, out result2);
        AddTo(ref result, ref result2, out result);
    }

    public static Vector2 Transform(Vector2 v, Quaternion m)
    {
        TransformTo(ref v, ref m, out var result);
        return result;
    }

    /// <summary>
    /// Forms a quaternion from X, Y and two zeros, computes m * p * Conjugate(m), and keeps only
    /// the X and Y of the product.
    /// </summary>
    public static void TransformTo(ref Vector2 v, ref Quaternion m, out Vector2 result)
    {
        Quaternion lhs = new Quaternion(v.X, v.Y, 0.0, 0.0);
        Quaternion.Conjugate(ref m, out var result2);
        Quaternion.Multiply(ref m, ref lhs, out var result3);
        Quaternion.Multiply(ref result3, ref result2, out lhs);
        result = new Vector2(lhs.X, lhs.Y);
    }

    /// <summary>
    /// Reading gives (Y, X); assigning w stores w.X in Y and w.Y in X, so both directions swap.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [PropertyTag]
    public Vector2 Swapped
    {
        get => new Vector2(Y, X);
        set
        {
            Y = value.X;
            X = value.Y;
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

    public static Vector2 operator *(Vector2 vector, double scalar)
    {
        vector.X *= scalar;
        vector.Y *= scalar;
        return vector;
    }

    public static Vector2 operator *(double scalar, Vector2 vector)
    {
        vector.X *= scalar;
        vector.Y *= scalar;
        return vector;
    }

    public static Vector2 operator *(Vector2 left, Vector2 right)
    {
        left.X *= right.X;
        left.Y *= right.Y;
        return left;
    }

    public static Vector2 operator /(Vector2 vector, double scalar)
    {
        double d = 1.0 / scalar;
        vector.X *= d;
        vector.Y *= d;
        return vector;
    }

    /// <summary>
    /// Exact comparison of both doubles with no tolerance: a vector holding NaN never equals
    /// itself, while 0 and -0 compare equal.
    /// </summary>
    public static bool operator ==(Vector2 left, Vector2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Vector2 left, Vector2 right)
    {
        return !left.Equals(right);
    }

    public static explicit operator Vector2(Point2D2 p)
    {
        return new Vector2(p.X, p.Y);
    }

    /// <summary>
    /// Narrows each component to float, so precision is lost and values beyond float range become
    /// infinity.
    /// </summary>
    public static explicit operator Point2D2(Vector2 vector)
    {
        return new Point2D2((float)vector.X, (float)vector.Y);
    }

    /// <summary>
    /// Passes X, Y and the list separator to a string-table format.
    /// </summary>
    public override string ToString()
    {
        return string.Format(StringTable.GetString(1246008628), X, Y, ListSeparator);
    }

    /// <summary>
    /// Multiplying X's hash by 397 before the XOR makes (a, b) and (b, a) usually hash differently.
    /// </summary>
    public override int GetHashCode()
    {
        return X.GetHashCode() * 397 ^ Y.GetHashCode();
    }

    /// <summary>
    /// Returns false for null and for boxed values of other types before any unboxing.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is Vector2))
        {
            return false;
        }

        return Equals((Vector2)obj);
    }

    public bool Equals(Vector2 other)
    {
        if (X == other.X)
        {
            return Y == other.Y;
        }

        return false;
    }

    /// <summary>
    /// Unmanaged size of the struct: two doubles, 16 bytes under the default sequential layout.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int SizeInBytes = System.Runtime.InteropServices.Marshal.SizeOf(default(Vector2));

    /// <summary>
    /// X component of the vector.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public double X;

    /// <summary>
    /// Y component of the vector.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public double Y;

    /// <summary>Defines a unit-length vector that points towards the X-axis.</summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Vector2 UnitX = new Vector2(1.0, 0.0);

    /// <summary>Defines a unit-length vector that points towards the Y-axis.</summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Vector2 UnitY = new Vector2(0.0, 1.0);

    /// <summary>Defines a zero-length vector.</summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Vector2 Zero = new Vector2(0.0, 0.0);

    /// <summary>Defines an instance with all components set to 1.</summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Vector2 One = new Vector2(1.0, 1.0);

    /// <summary>
    /// Captured once when the type initializes, so later culture changes on the thread never alter
    /// ToString output.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static string ListSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
}
