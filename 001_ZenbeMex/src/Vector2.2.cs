using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

[Serializable]
internal struct Vector2 : IEquatable<Vector2> // Represents a 2D vector using two single-precision floating-point numbers.
{
    #region Constructors

    /// <summary>
    /// Constructs a vector with both components set to <paramref name="value"/>.
    /// </summary>
    /// <param name="value">The value of both coordinates.</param>
    public Vector2(float value)
    {
        X = value;
        Y = value;
    }

    /// <summary>
    /// Constructs a vector with X set to <paramref name="x"/> and the Y set to <paramref name="y"/>
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    public Vector2(float x, float y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Constructs a copy of another vector.
    /// </summary>
    [Obsolete]
    public Vector2(Vector2 other)
    {
        X = other.X;
        Y = other.Y;
    }

    /// <summary>
    /// Constructs a vector from the first two components of a <see cref="Vector33"/>.
    /// </summary>
    [Obsolete]
    public Vector2(Vector33 vector)
    {
        X = vector.evhq;
        Y = vector.evhr;
    }

    /// <summary>
    /// Constructs a vector from the first two components of a <see cref="Vector42"/>.
    /// </summary>
    [Obsolete]
    public Vector2(Vector42 vector)
    {
        X = vector.bnle;
        Y = vector.bnlf;
    }
    #endregion

    #region Fields

    /// <summary>
    /// The X coordinate of this <see cref="Vector2"/>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float X;

    /// <summary>
    /// The Y coordinate of this <see cref="Vector2"/>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float Y;

    /// <summary>
    /// Defines a unit-length <see cref="Vector2"/> that points towards the X-axis.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Vector2 UnitX = new Vector2(1, 0);

    /// <summary>
    /// Defines a unit-length <see cref="Vector2"/> that points towards the Y-axis.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Vector2 UnitY = new Vector2(0, 1);

    /// <summary>
    /// Defines an instance of <see cref="Vector2"/> with all components set to zero.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Vector2 Zero = new Vector2(0, 0);

    /// <summary>
    /// Defines an instance of <see cref="Vector2"/> with all components set to one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Vector2 One = new Vector2(1, 1);

    /// <summary>
    /// Defines the size of the <see cref="Vector2"/> struct in bytes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int SizeInBytes = Marshal.SizeOf(default(Vector2));

    /// <summary>
    /// Used to keep the culture-specific list separator (usually a comma) when formatting as a string.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

    #endregion

    #region Indexer

    /// <summary>
    /// Gets or sets the component at the specified index.
    /// </summary>
    /// <param name="index">The index of the component to access. Use 0 for the x component and 1 for the y component.</param>
    /// <exception cref="System.IndexOutOfRangeException">Thrown when the <paramref name="index"/> is out of the range [0, 1].</exception>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float this[int index]
    {
        get
        {
            if (index == 0)
            {
                return this.X;
            }
            if (index == 1)
            {
                return this.Y;
            }
            // Any index other than 0 or 1 throws, for reads and writes alike.
            throw new IndexOutOfRangeException(StringTable2.Lookup(-2077901026) + index);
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
            throw new IndexOutOfRangeException(StringTable2.Lookup(-2077901011) + index);
        }
    }
    #endregion

    #region Instance

    /// <summary>
    /// Add the Vector passed as parameter to this instance.
    /// </summary>
    [CLSCompliant(false)]
    public void Add(Vector2 right)
    {
        X += right.X; Y += right.Y;
    }

    /// <summary>
    /// Add the Vector passed as parameter to this instance.
    /// </summary>
    [CLSCompliant(false)]
    public void Add(ref Vector2 right)
    {
        X += right.X; Y += right.Y;
    }

    /// <summary>
    /// Subtract the Vector passed as parameter from this instance.
    /// </summary>
    [CLSCompliant(false)]
    public void Subtract(Vector2 right)
    {
        X -= right.X; Y -= right.Y;
    }

    /// <summary>
    /// Subtract the Vector passed as parameter from this instance.
    /// </summary>
    [CLSCompliant(false)]
    public void Subtract(ref Vector2 right)
    {
        X -= right.X; Y -= right.Y;
    }

    /// <summary>
    /// Scales this instance by the given factor.
    /// </summary>
    public void Scale(float scale)
    {
        X = X * scale; Y = Y * scale;
    }

    /// <summary>
    /// Divides this instance by the given value.
    /// </summary>
    public void Divide(float divisor)
    {
        // Multiplies by the reciprocal instead of dividing twice. A divisor of 0 gives an infinite
        // factor, so nonzero components become infinite and zero components become NaN.
        float factor = 1 / divisor;
        X = X * factor; Y = Y * factor;
    }

    /// <summary>
    /// Gets the length (magnitude) of the vector.
    /// </summary>
    public float Length()
    {
        return (float)System.Math.Sqrt(X * X + Y * Y);
    }

    public float InverseLength()
    {
        return ArgumentValidator.djyh(X * X + Y * Y);
    }

    /// <summary>
    /// Gets the square of the vector length (magnitude).
    /// </summary>
    public float LengthSquared()
    {
        return X * X + Y * Y;
    }

    /// <summary>
    /// Returns a perpendicular vector to the right.
    /// </summary>
    public Vector2 RotatedClockwise90()
    {
        // Swaps the components and negates one. For example, (1,0) becomes (0,-1); the length is
        // kept.
        return new Vector2(Y, -X);
    }

    /// <summary>
    /// Returns a perpendicular vector to the left.
    /// </summary>
    public Vector2 RotatedCounterClockwise90()
    {
        return new Vector2(-Y, X);
    }

    /// <summary>Returns a normalized copy of this vector.</summary>
    public Vector2 Normalized()
    {
        Vector2 result = this;
        result.Normalize();
        return result;
    }

    /// <summary>Scales the Vector2 to unit length.</summary>
    public void Normalize()
    {
        // A zero-length vector gives an infinite factor, and then both components become NaN.
        float factor = 1 / Length();
        X = X * factor;
        Y = Y * factor;
    }

    /// <summary>
    /// Scales the Vector2 to approximately unit length.
    /// </summary>
    public void NormalizeApprox()
    {
        // The djyh result is used directly as the scale factor here, unlike Normalize, which uses
        // the reciprocal of the exact length.
        float factor = ArgumentValidator.djyh(X * X + Y * Y);
        X = X * factor;
        Y = Y * factor;
    }

    /// <summary>
    /// Scales the current Vector2 by the given amounts.
    /// </summary>
    /// <param name="scaleX">The scale of the X component.</param>
    /// <param name="scaleY">The scale of the Y component.</param>
    public void Scale(float scaleX, float scaleY)
    {
        X *= scaleX;
        Y *= scaleY;
    }

    /// <summary>
    /// Multiplies an instance by a Vector2 scale on a component-by-component basis.
    /// </summary>
    [CLSCompliant(false)]
    public void Multiply(Vector2 scale)
    {
        this.X *= scale.X;
        this.Y *= scale.Y;
    }

    /// <summary>
    /// Multiplies an instance by a Vector2 scale on a component-by-component basis.
    /// </summary>
    [CLSCompliant(false)]
    public void Multiply(ref Vector2 scale)
    {
        this.X *= scale.X;
        this.Y *= scale.Y;
    }

    #endregion

    #region Static

    /// <summary>
    /// Subtract a Vector from another.
    /// </summary>
    public static Vector2 Subtract(Vector2 left, Vector2 right)
    {
        left.X -= right.X; left.Y -= right.Y;
        return left;
    }

    /// <summary>
    /// Subtract a Vector from another.
    /// </summary>
    public static void Subtract(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result.X = left.X - right.X; result.Y = left.Y - right.Y;
    }

    /// <summary>
    /// Multiplies a vector by a scalar.
    /// </summary>
    public static Vector2 Scale(Vector2 vector, float scale)
    {
        vector.X *= scale; vector.Y *= scale;
        return vector;
    }

    /// <summary>
    /// Multiplies a vector by a scalar.
    /// </summary>
    public static void Scale(ref Vector2 vector, float scale, out Vector2 result)
    {
        result.X = vector.X * scale; result.Y = vector.Y * scale;
    }

    /// <summary>
    /// Divides a vector by a scalar.
    /// </summary>
    public static Vector2 Divide(Vector2 vector, float divisor)
    {
        float factor = 1 / divisor;
        vector.X *= factor;
        vector.Y *= factor;
        return vector;
    }

    /// <summary>
    /// Divides a vector by a scalar.
    /// </summary>
    public static void Divide(ref Vector2 vector, float divisor, out Vector2 result)
    {
        float factor = 1 / divisor;
        result.X = vector.X * factor;
        result.Y = vector.Y * factor;
    }

    /// <summary>
    /// Adds two vectors.
    /// </summary>
    public static Vector2 Add(Vector2 left, Vector2 right)
    {
        // Passing left as both input and output is allowed because the new value is built in full
        // before it is assigned.
        Add(ref left, ref right, out left);
        return left;
    }

    /// <summary>
    /// Adds two vectors.
    /// </summary>
    public static void Add(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result = new Vector2(left.X + right.X, left.Y + right.Y);
    }

    /// <summary>
    /// Subtract one Vector from another.
    /// </summary>
    public static Vector2 Subtract2(Vector2 left, Vector2 right)
    {
        Subtract2(ref left, ref right, out left);
        return left;
    }

    /// <summary>
    /// Subtract one Vector from another.
    /// </summary>
    public static void Subtract2(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result = new Vector2(left.X - right.X, left.Y - right.Y);
    }

    /// <summary>
    /// Multiplies a vector by a scalar.
    /// </summary>
    public static Vector2 Multiply(Vector2 vector, float scale)
    {
        Multiply(ref vector, scale, out vector);
        return vector;
    }

    /// <summary>
    /// Multiplies a vector by a scalar.
    /// </summary>
    public static void Multiply(ref Vector2 vector, float scale, out Vector2 result)
    {
        result = new Vector2(vector.X * scale, vector.Y * scale);
    }

    /// <summary>
    /// Multiplies a vector by the components of a vector (scale).
    /// </summary>
    public static Vector2 MultiplyComponents(Vector2 left, Vector2 right)
    {
        MultiplyComponents(ref left, ref right, out left);
        return left;
    }

    /// <summary>
    /// Multiplies a vector by the components of a vector (scale).
    /// </summary>
    public static void MultiplyComponents(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result = new Vector2(left.X * right.X, left.Y * right.Y);
    }

    /// <summary>
    /// Divides a vector by a scalar.
    /// </summary>
    public static Vector2 Divide2(Vector2 vector, float divisor)
    {
        Divide2(ref vector, divisor, out vector);
        return vector;
    }

    /// <summary>
    /// Divides a vector by a scalar.
    /// </summary>
    public static void Divide2(ref Vector2 vector, float divisor, out Vector2 result)
    {
        Multiply(ref vector, 1 / divisor, out result);
    }

    /// <summary>
    /// Divide a vector by the components of a vector (scale).
    /// </summary>
    public static Vector2 DivideComponents(Vector2 left, Vector2 right)
    {
        DivideComponents(ref left, ref right, out left);
        return left;
    }

    /// <summary>
    /// Divide a vector by the components of a vector (scale).
    /// </summary>
    public static void DivideComponents(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result = new Vector2(left.X / right.X, left.Y / right.Y);
    }

    /// <summary>
    /// Calculate the component-wise minimum of two vectors.
    /// </summary>
    public static Vector2 Min(Vector2 left, Vector2 right)
    {
        left.X = left.X < right.X ? left.X : right.X;
        left.Y = left.Y < right.Y ? left.Y : right.Y;
        return left;
    }

    /// <summary>
    /// Calculate the component-wise minimum of two vectors.
    /// </summary>
    public static void Min(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result.X = left.X < right.X ? left.X : right.X;
        result.Y = left.Y < right.Y ? left.Y : right.Y;
    }

    /// <summary>
    /// Calculate the component-wise maximum of two vectors.
    /// </summary>
    public static Vector2 Max(Vector2 left, Vector2 right)
    {
        left.X = left.X > right.X ? left.X : right.X;
        left.Y = left.Y > right.Y ? left.Y : right.Y;
        return left;
    }

    /// <summary>
    /// Calculate the component-wise maximum of two vectors.
    /// </summary>
    public static void Max(ref Vector2 left, ref Vector2 right, out Vector2 result)
    {
        result.X = left.X > right.X ? left.X : right.X;
        result.Y = left.Y > right.Y ? left.Y : right.Y;
    }

    /// <summary>
    /// Returns the vector with the smaller length; the second one when both are equal.
    /// </summary>
    public static Vector2 ShorterOf(Vector2 left, Vector2 right)
    {
        // A strict less-than means a tie in length returns right.
        return left.LengthSquared() < right.LengthSquared() ? left : right;
    }

    /// <summary>
    /// Returns the vector with the greater length; the first one when both are equal.
    /// </summary>
    public static Vector2 LongerOf(Vector2 left, Vector2 right)
    {
        // Greater-or-equal means a tie in length returns left.
        return left.LengthSquared() >= right.LengthSquared() ? left : right;
    }

    /// <summary>
    /// Clamps a vector to the given minimum and maximum vectors.
    /// </summary>
    public static Vector2 Clamp(Vector2 vector, Vector2 min, Vector2 max)
    {
        // The min bound is checked first, so when min.X is greater than max.X the result is min.X.
        vector.X = vector.X < min.X ? min.X : vector.X > max.X ? max.X : vector.X;
        vector.Y = vector.Y < min.Y ? min.Y : vector.Y > max.Y ? max.Y : vector.Y;
        return vector;
    }

    /// <summary>
    /// Clamps a vector to the given minimum and maximum vectors.
    /// </summary>
    public static void Clamp(ref Vector2 vector, ref Vector2 min, ref Vector2 max, out Vector2 result)
    {
        result.X = vector.X < min.X ? min.X : vector.X > max.X ? max.X : vector.X;
        result.Y = vector.Y < min.Y ? min.Y : vector.Y > max.Y ? max.Y : vector.Y;
    }

    /// <summary>
    /// Scale a vector to unit length.
    /// </summary>
    public static Vector2 Normalize(Vector2 vector)
    {
        float factor = 1 / vector.Length();
        vector.X *= factor;
        vector.Y *= factor;
        return vector;
    }

    /// <summary>
    /// Scale a vector to unit length.
    /// </summary>
    public static void Normalize(ref Vector2 vector, out Vector2 result)
    {
        float factor = 1 / vector.Length();
        result.X = vector.X * factor;
        result.Y = vector.Y * factor;
    }

    /// <summary>
    /// Scale a vector to approximately unit length.
    /// </summary>
    public static Vector2 Normalize2(Vector2 vector)
    {
        float factor = ArgumentValidator.djyh(vector.X * vector.X + vector.Y * vector.Y);
        vector.X *= factor;
        vector.Y *= factor;
        return vector;
    }

    /// <summary>
    /// Scale a vector to approximately unit length.
    /// </summary>
    public static void NormalizeApprox(ref Vector2 vector, out Vector2 result)
    {
        float factor = ArgumentValidator.djyh(vector.X * vector.X + vector.Y * vector.Y);
        result.X = vector.X * factor;
        result.Y = vector.Y * factor;
    }

    /// <summary>
    /// Calculate the dot product of two vectors.
    /// </summary>
    public static float Dot(Vector2 left, Vector2 right)
    {
        return left.X * right.X + left.Y * right.Y;
    }

    /// <summary>
    /// Calculate the dot product of two vectors.
    /// </summary>
    public static void Dot(ref Vector2 left, ref Vector2 right, out float result)
    {
        result = left.X * right.X + left.Y * right.Y;
    }

    /// <summary>
    /// Returns the perpendicular dot product of two 2d vectors.
    /// </summary>
    public static float Cross(Vector2 left, Vector2 right)
    {
        // The z part of the 3D cross product. For example, (1,0) and (0,1) give 1; the sign tells
        // whether right lies counterclockwise from left.
        return left.X * right.Y - left.Y * right.X;
    }

    /// <summary>
    /// Returns the perpendicular dot product of two 2d vectors.
    /// </summary>
    public static void Cross(ref Vector2 left, ref Vector2 right, out float result)
    {
        result = left.X * right.Y - left.Y * right.X;
    }

    /// <summary>
    /// Returns a new Vector that is the linear blend of the 2 given Vectors
    /// </summary>
    /// <param name="a">First input vector.</param>
    /// <param name="b">Second input vector.</param>
    /// <param name="blend">The blend factor. a when blend=0, b when blend=1.</param>
    public static Vector2 Lerp(Vector2 a, Vector2 b, float blend)
    {
        // Written as a + blend*(b-a). For example, a=2, b=6, blend=0.25 gives 3. A blend outside 0
        // to 1 extrapolates.
        a.X = blend * (b.X - a.X) + a.X;
        a.Y = blend * (b.Y - a.Y) + a.Y;
        return a;
    }

    /// <summary>
    /// Returns a new Vector that is the linear blend of the 2 given Vectors
    /// </summary>
    /// <param name="a">First input vector.</param>
    /// <param name="b">Second input vector.</param>
    /// <param name="blend">The blend factor. a when blend=0, b when blend=1.</param>
    /// <param name="result">a when blend=0, b when blend=1, and a linear combination otherwise</param>
    public static void Lerp(ref Vector2 a, ref Vector2 b, float blend, out Vector2 result)
    {
        result.X = blend * (b.X - a.X) + a.X;
        result.Y = blend * (b.Y - a.Y) + a.Y;
    }

    /// <summary>
    /// Interpolate 3 Vectors using Barycentric coordinates
    /// </summary>
    /// <returns>a when u=v=0, b when u=1,v=0, c when u=0,v=1, and a linear combination of a,b,c otherwise</returns>
    public static Vector2 Barycentric(Vector2 a, Vector2 b, Vector2 c, float u, float v)
    {
        return a + u * (b - a) + v * (c - a);
    }

    /// <summary>
    /// Interpolate 3 Vectors using Barycentric coordinates
    /// </summary>
    /// <param name="result">Output Vector. a when u=v=0, b when u=1,v=0, c when u=0,v=1, and a linear combination of a,b,c otherwise</param>
    public static void Barycentric(ref Vector2 a, ref Vector2 b, ref Vector2 c, float u, float v, out Vector2 result)
    {
        result = a;

        // Works on a copy so that a is only read. result may be the same variable as a, b or c
        // because each step writes through out only after reading.
        Vector2 temp = b;
        Subtract2(ref temp, ref a, out temp);
        Multiply(ref temp, u, out temp);
        Add(ref result, ref temp, out result);

        temp = c;
        Subtract2(ref temp, ref a, out temp);
        Multiply(ref temp, v, out temp);
        Add(ref result, ref temp, out result);
    }

    /// <summary>
    /// Transform a Vector by the given Quaternion.
    /// </summary>
    public static Vector2 Transform(Vector2 vector, Quaternion rotation)
    {
        Vector2 result;
        Transform(ref vector, ref rotation, out result);
        return result;
    }

    /// <summary>
    /// Transform a Vector by the given Quaternion.
    /// </summary>
    public static void Transform(ref Vector2 vector, ref Quaternion rotation, out Vector2 result)
    {
        // The vector is placed in the quaternion's first two parts with both other parts zero. The
        // result is the product rotation * point * inverse, and the first two parts of the result
        // are kept.
        Quaternion point = new Quaternion(vector.X, vector.Y, 0, 0), inverse;
        Quaternion.ceax(ref rotation, out inverse);
        Quaternion product;
        Quaternion.ceaz(ref rotation, ref point, out product);
        Quaternion.ceaz(ref product, ref inverse, out point);
        result = new Vector2(point.fjwf, point.fjwg);
    }

    #endregion

    #region Swizzle

    /// <summary>
    /// Gets or sets a Vector2 with the X and Y components of this instance swapped.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public Vector2 Swapped
    {
        get
        {
            return new Vector2(this.Y, this.X);
        }
        set
        {
            // The swap happens in one assignment per field, so setting s.Swapped = v gives X = v.Y
            // and Y = v.X.
            this.Y = value.X;
            this.X = value.Y;
        }
    }

    #endregion

    #region Operators

    /// <summary>
    /// Adds two instances.
    /// </summary>
    public static Vector2 operator +(Vector2 left, Vector2 right)
    {
        left.X += right.X;
        left.Y += right.Y;
        return left;
    }

    /// <summary>
    /// Subtracts two instances.
    /// </summary>
    public static Vector2 operator -(Vector2 left, Vector2 right)
    {
        left.X -= right.X;
        left.Y -= right.Y;
        return left;
    }

    /// <summary>
    /// Negates an instance.
    /// </summary>
    public static Vector2 operator -(Vector2 vector)
    {
        vector.X = -vector.X;
        vector.Y = -vector.Y;
        return vector;
    }

    /// <summary>
    /// Multiplies an instance by a scalar.
    /// </summary>
    public static Vector2 operator *(Vector2 vector, float scale)
    {
        vector.X *= scale;
        vector.Y *= scale;
        return vector;
    }

    /// <summary>
    /// Multiplies an instance by a scalar.
    /// </summary>
    public static Vector2 operator *(float scale, Vector2 vector)
    {
        vector.X *= scale;
        vector.Y *= scale;
        return vector;
    }

    /// <summary>
    /// Returns the Vector2 multiplied by a vector.
    /// </summary>
    public static Vector2 operator *(Vector2 left, Vector2 right)
    {
        left.X *= right.X;
        left.Y *= right.Y;
        return left;
    }

    /// <summary>
    /// Divides an instance by a scalar.
    /// </summary>
    public static Vector2 operator /(Vector2 vector, float divisor)
    {
        float factor = 1 / divisor;
        vector.X *= factor;
        vector.Y *= factor;
        return vector;
    }

    /// <summary>
    /// Compares two instances for equality.
    /// </summary>
    public static bool operator ==(Vector2 left, Vector2 right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Compares two instances for inequality.
    /// </summary>
    public static bool operator !=(Vector2 left, Vector2 right)
    {
        return !left.Equals(right);
    }
    #endregion

    #region Overrides

    /// <summary>
    /// Returns a System.String that represents the current Vector2.
    /// </summary>
    public override string ToString()
    {
        return String.Format(StringTable2.Lookup(-2077900929), X, Y, listSeparator);
    }

    /// <summary>
    /// Returns the hashcode for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        // Multiplying the X hash by 397 before the XOR makes (a, b) and (b, a) hash differently in
        // most cases.
        return X.GetHashCode() * 397 ^ Y.GetHashCode();
    }

    /// <summary>
    /// Indicates whether this instance is equal to the specified object.
    /// </summary>
    /// <param name="obj">The object to compare to.</param>
    /// <returns>True if the instances are equal; false otherwise.</returns>
    public override bool Equals(object obj)
    {
        if (!(obj is Vector2))
            return false;
        return Equals((Vector2)obj);
    }

    #endregion

    #region IEquatable<Vector2> Members

    /// <summary>Indicates whether the current vector is equal to another vector.</summary>
    /// <param name="other">A vector to compare with this vector.</param>
    /// <returns>true if the current vector is equal to the vector parameter; otherwise, false.</returns>
    public bool Equals(Vector2 other)
    {
        // Exact float comparison, so values that differ only by rounding are unequal. NaN
        // components make a vector unequal even to itself.
        return X == other.X && Y == other.Y;
    }

    #endregion
}
