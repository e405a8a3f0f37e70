/*
 * A 3x2 float matrix stored as three Vector2 rows and read, as its accessors show, as a 2D affine
 * transform in row-vector form. Row0 and Row1 are the images of the X and Y axes, and Row2 is the
 * origin. The Create methods build rotation and scale transforms with a zero origin. Arithmetic
 * comes in pairs: a ref/out method that writes result fields directly, and a by-value wrapper that
 * copies its arguments and calls it. The operators call the wrappers, and equality and hashing
 * work row by row through Vector2.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct Matrix3x22 : IEquatable<Matrix3x22>
{
    /// <summary>
    /// Row0 holds m11 and m12, Row1 holds m21 and m22, and Row2 holds m31 and m32. The fields are
    /// public and mutable, so a direct write or a setter changes this struct in place and leaves
    /// any earlier copy unchanged.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 Row0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 Row1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 Row2;
    
    public Matrix3x22(Vector2 row0, Vector2 row1, Vector2 row2)
    {
        this.Row0 = row0;
        this.Row1 = row1;
        this.Row2 = row2;
    }
    
    /// <summary>
    /// Arguments are given row by row, so (m11, m12) form Row0 and (m31, m32) form the origin row.
    /// </summary>
    public Matrix3x22(float m11, float m12, float m21, float m22, float m31, float m32)
    {
        this.Row0 = new Vector2(m11, m12);
        this.Row1 = new Vector2(m21, m22);
        this.Row2 = new Vector2(m31, m32);
    }
    
    /// <summary>
    /// Zero is not the identity: every entry is 0, the diagonal included.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly static Matrix3x22 Zero = new Matrix3x22(Vector2.Zero, Vector2.Zero, Vector2.Zero);
    
    /// <summary>
    /// A column gathers the same component from all three rows. The first column is (m11, m21, m31)
    /// and the second is (m12, m22, m32), so each column includes one origin component; the setters
    /// write each component back into its own row.
    /// </summary>
    public Vector33 GetFirstColumn()
    {
        return new Vector33(this.Row0.X, this.Row1.X, this.Row2.X);
    }
    
    public void SetFirstColumn(Vector33 column)
    {
        this.Row0.X = column.X;
        this.Row1.X = column.Y;
        this.Row2.X = column.Z;
    }
    
    public Vector33 GetSecondColumn()
    {
        return new Vector33(this.Row0.Y, this.Row1.Y, this.Row2.Y);
    }
    
    public void SetSecondColumn(Vector33 column)
    {
        this.Row0.Y = column.X;
        this.Row1.Y = column.Y;
        this.Row2.Y = column.Z;
    }
    
    /// <summary>
    /// These accessors read or write single entries. XBasis is Row0, YBasis is Row1 and Origin is
    /// Row2, with X or Y choosing the component.
    /// </summary>
    public float GetXBasisX()
    {
        return this.Row0.X;
    }
    
    public void SetXBasisX(float value)
    {
        this.Row0.X = value;
    }
    
    public float GetXBasisY()
    {
        return this.Row0.Y;
    }
    
    public void SetXBasisY(float value)
    {
        this.Row0.Y = value;
    }
    
    public float GetYBasisX()
    {
        return this.Row1.X;
    }
    
    public void SetYBasisX(float value)
    {
        this.Row1.X = value;
    }
    
    public float GetYBasisY()
    {
        return this.Row1.Y;
    }
    
    public void SetYBasisY(float value)
    {
        this.Row1.Y = value;
    }
    
    public float GetOriginX()
    {
        return this.Row2.X;
    }
    
    public void SetOriginX(float value)
    {
        this.Row2.X = value;
    }
    
    public float GetOriginY()
    {
        return this.Row2.Y;
    }
    
    public void SetOriginY(float value)
    {
        this.Row2.Y = value;
    }
    
    /// <summary>
    /// The diagonal and the trace use only m11 and m22, never the origin row. A scale of (2, 3) has
    /// trace 5.
    /// </summary>
    public Vector2 GetDiagonal()
    {
        return new Vector2(this.Row0.X, this.Row1.Y);
    }
    
    public void SetDiagonal(Vector2 diagonal)
    {
        this.Row0.X = diagonal.X;
        this.Row1.Y = diagonal.Y;
    }
    
    public float GetTrace()
    {
        return this.Row0.X + this.Row1.Y;
    }

    /// <summary>
    /// Row selects one of the three Vector2 rows, and column is handed to that Vector2's own
    /// indexer, so the range of column is checked there. A row outside 0 to 2 throws
    /// IndexOutOfRangeException with a message built from StringTable2 entries and both indices.
    /// </summary>
    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float this[int row, int column]
    {
        get
        {
            switch (row)
            {
                case 0:
                    return this.Row0[column];
                case 1:
                    return this.Row1[column];
                case 2:
                    return this.Row2[column];
                default: throw new IndexOutOfRangeException(StringTable2.Lookup(-2077893635) + row + StringTable2.Lookup(-2076844183) + column + StringTable2.Lookup(-2076844136));
            }
        }

        set
        {
            switch (row)
            {
                case 0:
                    this.Row0[column] = value;
                    return;
                case 1:
                    this.Row1[column] = value;
                    return;
                case 2:
                    this.Row2[column] = value;
                    return;
                default: throw new IndexOutOfRangeException(StringTable2.Lookup(-2077894135) + row + StringTable2.Lookup(-2076844183) + column + StringTable2.Lookup(-2076844136));
            }
        }
    }
    
    /// <summary>
    /// Angle is in radians, as Math.Cos and Math.Sin expect. Row0 = (cos, sin) and Row1 = (-sin,
    /// cos), so π/2 maps the X axis to (0, 1) and the Y axis to (-1, 0), with a zero origin.
    /// </summary>
    public static void CreateRotation(float angle, out Matrix3x22 result)
    {
        float cos = (float)Math.Cos((double)angle);
        float sin = (float)Math.Sin((double)angle);
        result.Row0.X = cos;
        result.Row0.Y = sin;
        result.Row1.X = -sin;
        result.Row1.Y = cos;
        result.Row2.X = 0f;
        result.Row2.Y = 0f;
    }
    
    public static Matrix3x22 CreateRotation(float angle)
    {
        Matrix3x22 result;
        CreateRotation(angle, out result);
        return result;
    }
    
    /// <summary>
    /// This overload puts a uniform factor on the diagonal and zero everywhere else, origin
    /// included. The overloads below take a Vector2 or two floats for separate X and Y factors; (2,
    /// 3) gives Row0 (2, 0) and Row1 (0, 3).
    /// </summary>
    public static void CreateScale(float scale, out Matrix3x22 result)
    {
        result.Row0.X = scale;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = scale;
        result.Row2.X = 0f;
        result.Row2.Y = 0f;
    }
    
    public static Matrix3x22 CreateScale(float scale)
    {
        Matrix3x22 result;
        CreateScale(scale, out result);
        return result;
    }
    
    public static void CreateScale(Vector2 scale, out Matrix3x22 result)
    {
        result.Row0.X = scale.X;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = scale.Y;
        result.Row2.X = 0f;
        result.Row2.Y = 0f;
    }
    
    public static Matrix3x22 CreateScale(Vector2 scale)
    {
        Matrix3x22 result;
        CreateScale(scale, out result);
        return result;
    }
    
    public static void CreateScale(float scaleX, float scaleY, out Matrix3x22 result)
    {
        result.Row0.X = scaleX;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = scaleY;
        result.Row2.X = 0f;
        result.Row2.Y = 0f;
    }
    
    public static Matrix3x22 CreateScale(float scaleX, float scaleY)
    {
        Matrix3x22 result;
        CreateScale(scaleX, scaleY, out result);
        return result;
    }
    
    /// <summary>
    /// All six entries are multiplied by factor, so the origin scales too: origin (3, 4) scaled by
    /// 2 becomes (6, 8). Each result entry reads only the same input entry, so matrix and result
    /// may be the same variable.
    /// </summary>
    public static void Scale(ref Matrix3x22 matrix, float factor, out Matrix3x22 result)
    {
        result.Row0.X = matrix.Row0.X * factor;
        result.Row0.Y = matrix.Row0.Y * factor;
        result.Row1.X = matrix.Row1.X * factor;
        result.Row1.Y = matrix.Row1.Y * factor;
        result.Row2.X = matrix.Row2.X * factor;
        result.Row2.Y = matrix.Row2.Y * factor;
    }
    
    public static Matrix3x22 Scale(Matrix3x22 matrix, float factor)
    {
        Matrix3x22 result;
        Scale(ref matrix, factor, out result);
        return result;
    }
    
    /// <summary>
    /// A 3x2 times a 2x2 gives a 3x2, with every row of left, the origin row too, multiplied by
    /// right. All inputs are copied into locals before any result field is written, so left may be
    /// the same variable as result. Example: left Row2 (3, 4) with right rows (2, 0) and (0, 2)
    /// gives result Row2 (6, 8).
    /// </summary>
    public static void Multiply(ref Matrix3x22 left, ref Matrix2x2 right, out Matrix3x22 result)
    {
        float a11 = left.Row0.X;
        float a12 = left.Row0.Y;
        float a21 = left.Row1.X;
        float a22 = left.Row1.Y;
        float a31 = left.Row2.X;
        float a32 = left.Row2.Y;
        float b11 = right.Row0.X;
        float b12 = right.Row0.Y;
        float b21 = right.Row1.X;
        float b22 = right.Row1.Y;
        result.Row0.X = a11 * b11 + a12 * b21;
        result.Row0.Y = a11 * b12 + a12 * b22;
        result.Row1.X = a21 * b11 + a22 * b21;
        result.Row1.Y = a21 * b12 + a22 * b22;
        result.Row2.X = a31 * b11 + a32 * b21;
        result.Row2.Y = a31 * b12 + a32 * b22;
    }
    
    public static Matrix3x22 Multiply(Matrix3x22 left, Matrix2x2 right)
    {
        Matrix3x22 result;
        Multiply(ref left, ref right, out result);
        return result;
    }
    
    /// <summary>
    /// A 3x2 times a 2x3 gives three rows of X, Y and Z. Only right's two rows are used, and no
    /// homogeneous row or column is added. Example: left Row2 (3, 4) with right rows (1, 0, 5) and
    /// (0, 1, 6) gives result Row2 (3, 4, 39).
    /// </summary>
    public static void Multiply(ref Matrix3x22 left, ref AffineMatrix right, out Matrix3x32 result)
    {
        float a11 = left.Row0.X;
        float a12 = left.Row0.Y;
        float a21 = left.Row1.X;
        float a22 = left.Row1.Y;
        float a31 = left.Row2.X;
        float a32 = left.Row2.Y;
        float b11 = right.Row0.X;
        float b12 = right.Row0.Y;
        float b13 = right.Row0.Z;
        float b21 = right.Row1.X;
        float b22 = right.Row1.Y;
        float b23 = right.Row1.Z;
        result.Row0.X = a11 * b11 + a12 * b21;
        result.Row0.Y = a11 * b12 + a12 * b22;
        result.Row0.Z = a11 * b13 + a12 * b23;
        result.Row1.X = a21 * b11 + a22 * b21;
        result.Row1.Y = a21 * b12 + a22 * b22;
        result.Row1.Z = a21 * b13 + a22 * b23;
        result.Row2.X = a31 * b11 + a32 * b21;
        result.Row2.Y = a31 * b12 + a32 * b22;
        result.Row2.Z = a31 * b13 + a32 * b23;
    }
    
    public static Matrix3x32 Multiply(Matrix3x22 left, AffineMatrix right)
    {
        Matrix3x32 result;
        Multiply(ref left, ref right, out result);
        return result;
    }
    
    /// <summary>
    /// This is the same row-by-column product against a 2x4, giving three rows of four components.
    /// The last entry, for example, is m31·b14 + m32·b24.
    /// </summary>
    public static void Multiply(ref Matrix3x22 left, ref Matrix2x4 right, out Matrix3x4 result)
    {
        float a11 = left.Row0.X;
        float a12 = left.Row0.Y;
        float a21 = left.Row1.X;
        float a22 = left.Row1.Y;
        float a31 = left.Row2.X;
        float a32 = left.Row2.Y;
        float b11 = right.Row0.X;
        float b12 = right.Row0.Y;
        float b13 = right.Row0.Z;
        float b14 = right.Row0.W;
        float b21 = right.Row1.X;
        float b22 = right.Row1.Y;
        float b23 = right.Row1.Z;
        float b24 = right.Row1.W;
        result.Row0.X = a11 * b11 + a12 * b21;
        result.Row0.Y = a11 * b12 + a12 * b22;
        result.Row0.Z = a11 * b13 + a12 * b23;
        result.Row0.W = a11 * b14 + a12 * b24;
        result.Row1.X = a21 * b11 + a22 * b21;
        result.Row1.Y = a21 * b12 + a22 * b22;
        result.Row1.Z = a21 * b13 + a22 * b23;
        result.Row1.W = a21 * b14 + a22 * b24;
        result.Row2.X = a31 * b11 + a32 * b21;
        result.Row2.Y = a31 * b12 + a32 * b22;
        result.Row2.Z = a31 * b13 + a32 * b23;
        result.Row2.W = a31 * b14 + a32 * b24;
    }
    
    public static Matrix3x4 Multiply(Matrix3x22 left, Matrix2x4 right)
    {
        Matrix3x4 result;
        Multiply(ref left, ref right, out result);
        return result;
    }
    
    /// <summary>
    /// Addition is entry-wise, and Subtract below mirrors it. Each entry reads only its own
    /// position, so any argument may also be passed as result.
    /// </summary>
    public static void Add(ref Matrix3x22 left, ref Matrix3x22 right, out Matrix3x22 result)
    {
        result.Row0.X = left.Row0.X + right.Row0.X;
        result.Row0.Y = left.Row0.Y + right.Row0.Y;
        result.Row1.X = left.Row1.X + right.Row1.X;
        result.Row1.Y = left.Row1.Y + right.Row1.Y;
        result.Row2.X = left.Row2.X + right.Row2.X;
        result.Row2.Y = left.Row2.Y + right.Row2.Y;
    }
    
    public static Matrix3x22 Add(Matrix3x22 left, Matrix3x22 right)
    {
        Matrix3x22 result;
        Add(ref left, ref right, out result);
        return result;
    }
    
    public static void Subtract(ref Matrix3x22 left, ref Matrix3x22 right, out Matrix3x22 result)
    {
        result.Row0.X = left.Row0.X - right.Row0.X;
        result.Row0.Y = left.Row0.Y - right.Row0.Y;
        result.Row1.X = left.Row1.X - right.Row1.X;
        result.Row1.Y = left.Row1.Y - right.Row1.Y;
        result.Row2.X = left.Row2.X - right.Row2.X;
        result.Row2.Y = left.Row2.Y - right.Row2.Y;
    }
    
    public static Matrix3x22 Subtract(Matrix3x22 left, Matrix3x22 right)
    {
        Matrix3x22 result;
        Subtract(ref left, ref right, out result);
        return result;
    }
    
    /// <summary>
    /// This writes the transpose, turning each column into a row: Row0 = (m11, m21, m31) and Row1 =
    /// (m12, m22, m32). For X basis (a, b), Y basis (c, d) and origin (tx, ty) the rows are (a, c,
    /// tx) and (b, d, ty).
    /// </summary>
    public static void ToVector3Pair(ref Matrix3x22 matrix, out AffineMatrix result)
    {
        result.Row0.X = matrix.Row0.X;
        result.Row0.Y = matrix.Row1.X;
        result.Row0.Z = matrix.Row2.X;
        result.Row1.X = matrix.Row0.Y;
        result.Row1.Y = matrix.Row1.Y;
        result.Row1.Z = matrix.Row2.Y;
    }
    
    public static AffineMatrix ToVector3Pair(Matrix3x22 matrix)
    {
        AffineMatrix result;
        ToVector3Pair(ref matrix, out result);
        return result;
    }
    
    /// <summary>
    /// Multiplying by a scalar gives the same result from either side, so both operand orders call
    /// Scale.
    /// </summary>
    public static Matrix3x22 operator *(float factor, Matrix3x22 matrix)
    {
        return Scale(matrix, factor);
    }
    
    public static Matrix3x22 operator *(Matrix3x22 matrix, float factor)
    {
        return Scale(matrix, factor);
    }
    
    /// <summary>
    /// These operators are the product methods above. The right operand's type sets the result
    /// shape: 3x2 with a 2x2, three rows of three with an AffineMatrix, and 3x4 with a 2x4.
    /// </summary>
    public static Matrix3x22 operator *(Matrix3x22 left, Matrix2x2 right)
    {
        return Multiply(left, right);
    }
    
    public static Matrix3x32 operator *(Matrix3x22 left, AffineMatrix right)
    {
        return Multiply(left, right);
    }
    
    public static Matrix3x4 operator *(Matrix3x22 left, Matrix2x4 right)
    {
        return Multiply(left, right);
    }
    
    public static Matrix3x22 operator +(Matrix3x22 left, Matrix3x22 right)
    {
        return Add(left, right);
    }
    
    public static Matrix3x22 operator -(Matrix3x22 left, Matrix3x22 right)
    {
        return Subtract(left, right);
    }
    
    /// <summary>
    /// == and != defer to Equals(Matrix3x22), which compares the three rows with Vector2's ==
    /// operator.
    /// </summary>
    public static bool operator ==(Matrix3x22 left, Matrix3x22 right)
    {
        return left.Equals(right);
    }
    
    public static bool operator !=(Matrix3x22 left, Matrix3x22 right)
    {
        return !left.Equals(right);
    }
    
    /// <summary>
    /// The format string comes from StringTable2 and receives the three rows as arguments 0 to 2.
    /// </summary>
    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077894062), this.Row0, this.Row1, this.Row2);
    }
    
    /// <summary>
    /// Each step multiplies the running hash by 397 and XORs in the next row's hash. Row0's hash is
    /// multiplied twice and Row1's once, so row order affects the result.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = this.Row0.GetHashCode();
        hash = hash * 397 ^ this.Row1.GetHashCode();
        hash = hash * 397 ^ this.Row2.GetHashCode();
        return hash;
    }
    
    /// <summary>
    /// Anything that is not a Matrix3x22, null included, compares unequal; otherwise the value is
    /// unboxed and compared row by row.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is Matrix3x22)) return false;
        return this.Equals((Matrix3x22)obj);
    }
    
    public bool Equals(Matrix3x22 other)
    {
        return this.Row0 == other.Row0 && this.Row1 == other.Row1 && this.Row2 == other.Row2;
    }
}
