/*
 * Models a 2×4 matrix of doubles stored as two Vector43 rows: FirstRow holds M00 to M03 and
 * SecondRow holds M10 to M13 in X, Y, Z, W. Accessor method pairs read and write single elements,
 * columns as Point2D, and the leading 2×2 diagonal. Static factories and products each come as a
 * ref/out overload that does the work plus a by-value wrapper that calls it, and the operators
 * call those wrappers. Multiplying by 4×2, 4×3 or 4×4 matrices yields 2×2, 2×3 or 2×4 results.
 * Equality compares the two rows.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct Matrix4Pair : IEquatable<Matrix4Pair>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector43 FirstRow;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector43 SecondRow;

    /// <summary>
    /// This field is static readonly, so calling a setter method such as M00(double) on it changes
    /// a defensive copy, and Empty itself stays unchanged.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix4Pair Empty = new Matrix4Pair(Vector43.Zero, Vector43.Zero);

    public Matrix4Pair(Vector43 firstRow, Vector43 secondRow)
    {
        FirstRow = firstRow;
        SecondRow = secondRow;
    }

    /// <summary>
    /// The arguments fill the matrix row by row: f to i become FirstRow, j to m become SecondRow.
    /// </summary>
    public Matrix4Pair(double f, double g, double h, double i, double j, double k, double l, double m)
    {
        FirstRow = new Vector43(f, g, h, i);
        SecondRow = new Vector43(j, k, l, m);
    }

    /// <summary>
    /// Column k pairs the k-th component of each row. For rows (1,2,3,4) and (5,6,7,8), Column0 is
    /// (1,5) and Column2 is (3,7).
    /// </summary>
    public Point2D Column0()
    {
        Point2D result = default(Point2D);
        result.X = FirstRow.X;
        result.Y = SecondRow.X;
        return result;
    }

    /// <summary>
    /// The setters are mutating methods on a struct, so calling one on a copy, such as a value
    /// returned from a method, changes only that copy.
    /// </summary>
    public void Column0(Point2D point)
    {
        FirstRow.X = point.X;
        SecondRow.X = point.Y;
    }

    public Point2D Column1()
    {
        Point2D result = default(Point2D);
        result.X = FirstRow.Y;
        result.Y = SecondRow.Y;
        return result;
    }

    public void Column1(Point2D point)
    {
        FirstRow.Y = point.X;
        SecondRow.Y = point.Y;
    }

    public Point2D Column2()
    {
        Point2D result = default(Point2D);
        result.X = FirstRow.Z;
        result.Y = SecondRow.Z;
        return result;
    }

    public void Column2(Point2D point)
    {
        FirstRow.Z = point.X;
        SecondRow.Z = point.Y;
    }

    public Point2D Column3()
    {
        Point2D result = default(Point2D);
        result.X = FirstRow.W;
        result.Y = SecondRow.W;
        return result;
    }

    public void Column3(Point2D point)
    {
        FirstRow.W = point.X;
        SecondRow.W = point.Y;
    }

    public double M00()
    {
        return FirstRow.X;
    }

    public void M00(double f)
    {
        FirstRow.X = f;
    }

    public double M01()
    {
        return FirstRow.Y;
    }

    public void M01(double f)
    {
        FirstRow.Y = f;
    }

    public double M02()
    {
        return FirstRow.Z;
    }

    public void M02(double f)
    {
        FirstRow.Z = f;
    }

    public double M03()
    {
        return FirstRow.W;
    }

    public void M03(double f)
    {
        FirstRow.W = f;
    }

    public double M10()
    {
        return SecondRow.X;
    }

    public void M10(double f)
    {
        SecondRow.X = f;
    }

    public double M11()
    {
        return SecondRow.Y;
    }

    public void M11(double f)
    {
        SecondRow.Y = f;
    }

    public double M12()
    {
        return SecondRow.Z;
    }

    public void M12(double f)
    {
        SecondRow.Z = f;
    }

    public double M13()
    {
        return SecondRow.W;
    }

    public void M13(double f)
    {
        SecondRow.W = f;
    }

    /// <summary>
    /// Returns (M00, M11), the diagonal of the leading 2×2 block; columns 2 and 3 play no part.
    /// </summary>
    public Point2D Diagonal()
    {
        Point2D result = default(Point2D);
        result.X = FirstRow.X;
        result.Y = SecondRow.Y;
        return result;
    }

    public void Diagonal(Point2D point)
    {
        FirstRow.X = point.X;
        SecondRow.Y = point.Y;
    }

    /// <summary>
    /// Sums M00 and M11 only; for rows (1,2,3,4) and (5,6,7,8) the result is 1 + 6 = 7.
    /// </summary>
    public double Trace()
    {
        return FirstRow.X + SecondRow.Y;
    }

    /// <summary>
    /// IndexerName makes the indexer visible as Cell to other .NET languages. i picks the row, and
    /// j goes to the Vector43 indexer, which checks its own range.
    /// </summary>
    [IndexerName("Cell")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double this[int i, int j]
    {
        get
        {
            if (i == 0)
            {
                return FirstRow[j];
            }

            if (i == 1)
            {
                return SecondRow[j];
            }

            // Any row index other than 0 or 1 throws, and the message includes both indices.
            throw new IndexOutOfRangeException(StringTable2.Lookup(-2077893635) + i + StringTable2.Lookup(-2076844183) + j + StringTable2.Lookup(-2076844136));
        }
        set
        {
            if (i == 0)
            {
                FirstRow[j] = value;
                return;
            }

            if (i == 1)
            {
                SecondRow[j] = value;
                return;
            }

            throw new IndexOutOfRangeException(StringTable2.Lookup(-2077894135) + i + StringTable2.Lookup(-2076844183) + j + StringTable2.Lookup(-2076844136));
        }
    }

    /// <summary>
    /// Takes f in radians and fills the layout [cos sin; -sin cos], with columns 2 and 3 set to
    /// zero. For f = π/2 the rows are about (0,1,0,0) and (-1,0,0,0), because Math.Cos(π/2) returns
    /// a tiny non-zero value.
    /// </summary>
    public static void CreateRotation(double f, out Matrix4Pair result)
    {
        double cos = Math.Cos(f);
        double sin = Math.Sin(f);
        result.FirstRow.X = cos;
        result.FirstRow.Y = sin;
        result.FirstRow.Z = 0.0;
        result.FirstRow.W = 0.0;
        result.SecondRow.X = -sin;
        result.SecondRow.Y = cos;
        result.SecondRow.Z = 0.0;
        result.SecondRow.W = 0.0;
    }

    public static Matrix4Pair Rotation(double f)
    {
        // The default value is only a starting point; the out overload assigns every element.
        Matrix4Pair result = default(Matrix4Pair);
        CreateRotation(f, out result);
        return result;
    }

    /// <summary>
    /// Puts f on M00 and M11 and zero everywhere else; f = 2 gives (2,0,0,0) and (0,2,0,0).
    /// </summary>
    public static void CreateUniformScale(double f, out Matrix4Pair result)
    {
        result.FirstRow.X = f;
        result.FirstRow.Y = 0.0;
        result.FirstRow.Z = 0.0;
        result.FirstRow.W = 0.0;
        result.SecondRow.X = 0.0;
        result.SecondRow.Y = f;
        result.SecondRow.Z = 0.0;
        result.SecondRow.W = 0.0;
    }

    public static Matrix4Pair UniformScale(double f)
    {
        Matrix4Pair result = default(Matrix4Pair);
        CreateUniformScale(f, out result);
        return result;
    }

    /// <summary>
    /// point.X goes to M00 and point.Y to M11, so the two axes can be scaled differently.
    /// </summary>
    public static void CreateScale(Point2D point, out Matrix4Pair result)
    {
        result.FirstRow.X = point.X;
        result.FirstRow.Y = 0.0;
        result.FirstRow.Z = 0.0;
        result.FirstRow.W = 0.0;
        result.SecondRow.X = 0.0;
        result.SecondRow.Y = point.Y;
        result.SecondRow.Z = 0.0;
        result.SecondRow.W = 0.0;
    }

    public static Matrix4Pair ScaleOf(Point2D point)
    {
        Matrix4Pair result = default(Matrix4Pair);
        CreateScale(point, out result);
        return result;
    }

    public static void CreateTranslation(double f, double g, out Matrix4Pair result)
    {
        result.FirstRow.X = f;
        result.FirstRow.Y = 0.0;
        result.FirstRow.Z = 0.0;
        result.FirstRow.W = 0.0;
        result.SecondRow.X = 0.0;
        result.SecondRow.Y = g;
        result.SecondRow.Z = 0.0;
        result.SecondRow.W = 0.0;
    }

    public static Matrix4Pair Translation(double f, double g)
    {
        Matrix4Pair result = default(Matrix4Pair);
        CreateTranslation(f, g, out result);
        return result;
    }

    /// <summary>
    /// Each element is read and written in the same slot, so one variable can safely be passed as
    /// both matrix and result.
    /// </summary>
    public static void MultiplyScalar(ref Matrix4Pair matrix, double f, out Matrix4Pair result)
    {
        result.FirstRow.X = matrix.FirstRow.X * f;
        result.FirstRow.Y = matrix.FirstRow.Y * f;
        result.FirstRow.Z = matrix.FirstRow.Z * f;
        result.FirstRow.W = matrix.FirstRow.W * f;
        result.SecondRow.X = matrix.SecondRow.X * f;
        result.SecondRow.Y = matrix.SecondRow.Y * f;
        result.SecondRow.Z = matrix.SecondRow.Z * f;
        result.SecondRow.W = matrix.SecondRow.W * f;
    }

    public static Matrix4Pair MultiplyScalar(Matrix4Pair matrix, double f)
    {
        Matrix4Pair result = default(Matrix4Pair);
        MultiplyScalar(ref matrix, f, out result);
        return result;
    }

    /// <summary>
    /// Computes result[r][c] as the sum over k = 0..3 of matrix[r][k] × other[k][c]. For rows
    /// (1,2,3,4) and (5,6,7,8), and other filled with ones, the result rows are (10,10) and
    /// (26,26).
    /// </summary>
    public static void Transform2D(ref Matrix4Pair matrix, ref Matrix4x2 other, out Matrix2x22 result)
    {
        // Every input element is copied to a local before any output is written.
        double m00 = matrix.FirstRow.X;
        double m01 = matrix.FirstRow.Y;
        double m02 = matrix.FirstRow.Z;
        double m03 = matrix.FirstRow.W;
        double m10 = matrix.SecondRow.X;
        double m11 = matrix.SecondRow.Y;
        double m12 = matrix.SecondRow.Z;
        double m13 = matrix.SecondRow.W;
        double a00 = other.FirstRow.X;
        double a01 = other.FirstRow.Y;
        double a10 = other.SecondRow.X;
        double a11 = other.SecondRow.Y;
        double a20 = other.ThirdRow.X;
        double a21 = other.ThirdRow.Y;
        double a30 = other.FourthRow.X;
        double a31 = other.FourthRow.Y;
        result.FirstRow.X = m00 * a00 + m01 * a10 + m02 * a20 + m03 * a30;
        result.FirstRow.Y = m00 * a01 + m01 * a11 + m02 * a21 + m03 * a31;
        result.SecondRow.X = m10 * a00 + m11 * a10 + m12 * a20 + m13 * a30;
        result.SecondRow.Y = m10 * a01 + m11 * a11 + m12 * a21 + m13 * a31;
    }

    public static Matrix2x22 Transform2D(Matrix4Pair matrix, Matrix4x2 other)
    {
        Matrix2x22 result = default(Matrix2x22);
        Transform2D(ref matrix, ref other, out result);
        return result;
    }

    /// <summary>
    /// Multiplies a 2×4 matrix by a 4×3 matrix, giving 2×3, with the same row-by-column sums as
    /// Transform2D.
    /// </summary>
    public static void MultiplyMatrix4(ref Matrix4Pair matrix, ref Matrix4x3 other, out Matrix2x3 result)
    {
        double m00 = matrix.FirstRow.X;
        double m01 = matrix.FirstRow.Y;
        double m02 = matrix.FirstRow.Z;
        double m03 = matrix.FirstRow.W;
        double m10 = matrix.SecondRow.X;
        double m11 = matrix.SecondRow.Y;
        double m12 = matrix.SecondRow.Z;
        double m13 = matrix.SecondRow.W;
        double a00 = other.Row0.X;
        double a01 = other.Row0.Y;
        double a02 = other.Row0.Z;
        double a10 = other.Row1.X;
        double a11 = other.Row1.Y;
        double a12 = other.Row1.Z;
        double a20 = other.Row2.X;
        double a21 = other.Row2.Y;
        double a22 = other.Row2.Z;
        double a30 = other.Row3.X;
        double a31 = other.Row3.Y;
        double a32 = other.Row3.Z;
        result.FirstRow.X = m00 * a00 + m01 * a10 + m02 * a20 + m03 * a30;
        result.FirstRow.Y = m00 * a01 + m01 * a11 + m02 * a21 + m03 * a31;
        result.FirstRow.Z = m00 * a02 + m01 * a12 + m02 * a22 + m03 * a32;
        result.SecondRow.X = m10 * a00 + m11 * a10 + m12 * a20 + m13 * a30;
        result.SecondRow.Y = m10 * a01 + m11 * a11 + m12 * a21 + m13 * a31;
        result.SecondRow.Z = m10 * a02 + m11 * a12 + m12 * a22 + m13 * a32;
    }

    public static Matrix2x3 MultiplyMatrix4(Matrix4Pair matrix, Matrix4x3 other)
    {
        Matrix2x3 result = default(Matrix2x3);
        MultiplyMatrix4(ref matrix, ref other, out result);
        return result;
    }

    /// <summary>
    /// The result has the same type as matrix, so a caller may pass one variable as both. The
    /// inputs are copied to locals first, so writing result.FirstRow.X cannot disturb the sums
    /// still to be computed.
    /// </summary>
    public static void MultiplyBy4x4(ref Matrix4Pair matrix, ref Matrix4x42 other, out Matrix4Pair result)
    {
        double m00 = matrix.FirstRow.X;
        double m01 = matrix.FirstRow.Y;
        double m02 = matrix.FirstRow.Z;
        double m03 = matrix.FirstRow.W;
        double m10 = matrix.SecondRow.X;
        double m11 = matrix.SecondRow.Y;
        double m12 = matrix.SecondRow.Z;
        double m13 = matrix.SecondRow.W;
        double a00 = other.FirstRow.X;
        double a01 = other.FirstRow.Y;
        double a02 = other.FirstRow.Z;
        double a03 = other.FirstRow.W;
        double a10 = other.SecondRow.X;
        double a11 = other.SecondRow.Y;
        double a12 = other.SecondRow.Z;
        double a13 = other.SecondRow.W;
        double a20 = other.ThirdRow.X;
        double a21 = other.ThirdRow.Y;
        double a22 = other.ThirdRow.Z;
        double a23 = other.ThirdRow.W;
        double a30 = other.FourthRow.X;
        double a31 = other.FourthRow.Y;
        double a32 = other.FourthRow.Z;
        double a33 = other.FourthRow.W;
        result.FirstRow.X = m00 * a00 + m01 * a10 + m02 * a20 + m03 * a30;
        result.FirstRow.Y = m00 * a01 + m01 * a11 + m02 * a21 + m03 * a31;
        result.FirstRow.Z = m00 * a02 + m01 * a12 + m02 * a22 + m03 * a32;
        result.FirstRow.W = m00 * a03 + m01 * a13 + m02 * a23 + m03 * a33;
        result.SecondRow.X = m10 * a00 + m11 * a10 + m12 * a20 + m13 * a30;
        result.SecondRow.Y = m10 * a01 + m11 * a11 + m12 * a21 + m13 * a31;
        result.SecondRow.Z = m10 * a02 + m11 * a12 + m12 * a22 + m13 * a32;
        result.SecondRow.W = m10 * a03 + m11 * a13 + m12 * a23 + m13 * a33;
    }

    public static Matrix4Pair MultiplyBy4x4(Matrix4Pair matrix, Matrix4x42 other)
    {
        Matrix4Pair result = default(Matrix4Pair);
        MultiplyBy4x4(ref matrix, ref other, out result);
        return result;
    }

    /// <summary>
    /// Element-wise sum; like MultiplyScalar, each slot is read before it is written.
    /// </summary>
    public static void Add(ref Matrix4Pair matrix, ref Matrix4Pair other, out Matrix4Pair result)
    {
        result.FirstRow.X = matrix.FirstRow.X + other.FirstRow.X;
        result.FirstRow.Y = matrix.FirstRow.Y + other.FirstRow.Y;
        result.FirstRow.Z = matrix.FirstRow.Z + other.FirstRow.Z;
        result.FirstRow.W = matrix.FirstRow.W + other.FirstRow.W;
        result.SecondRow.X = matrix.SecondRow.X + other.SecondRow.X;
        result.SecondRow.Y = matrix.SecondRow.Y + other.SecondRow.Y;
        result.SecondRow.Z = matrix.SecondRow.Z + other.SecondRow.Z;
        result.SecondRow.W = matrix.SecondRow.W + other.SecondRow.W;
    }

    public static Matrix4Pair Add(Matrix4Pair matrix, Matrix4Pair other)
    {
        Matrix4Pair result = default(Matrix4Pair);
        Add(ref matrix, ref other, out result);
        return result;
    }

    public static void Subtract(ref Matrix4Pair matrix, ref Matrix4Pair other, out Matrix4Pair result)
    {
        result.FirstRow.X = matrix.FirstRow.X - other.FirstRow.X;
        result.FirstRow.Y = matrix.FirstRow.Y - other.FirstRow.Y;
        result.FirstRow.Z = matrix.FirstRow.Z - other.FirstRow.Z;
        result.FirstRow.W = matrix.FirstRow.W - other.FirstRow.W;
        result.SecondRow.X = matrix.SecondRow.X - other.SecondRow.X;
        result.SecondRow.Y = matrix.SecondRow.Y - other.SecondRow.Y;
        result.SecondRow.Z = matrix.SecondRow.Z - other.SecondRow.Z;
        result.SecondRow.W = matrix.SecondRow.W - other.SecondRow.W;
    }

    public static Matrix4Pair Subtract(Matrix4Pair matrix, Matrix4Pair other)
    {
        Matrix4Pair result = default(Matrix4Pair);
        Subtract(ref matrix, ref other, out result);
        return result;
    }

    /// <summary>
    /// Column k becomes Point k, so a matrix holds four 2-D points as its columns.
    /// </summary>
    public static void ToPointQuad(ref Matrix4Pair matrix, out PointQuad result)
    {
        result.Point0.X = matrix.FirstRow.X;
        result.Point0.Y = matrix.SecondRow.X;
        result.Point1.X = matrix.FirstRow.Y;
        result.Point1.Y = matrix.SecondRow.Y;
        result.Point2.X = matrix.FirstRow.Z;
        result.Point2.Y = matrix.SecondRow.Z;
        result.Point3.X = matrix.FirstRow.W;
        result.Point3.Y = matrix.SecondRow.W;
    }

    public static PointQuad ToPointQuad(Matrix4Pair matrix)
    {
        PointQuad result = default(PointQuad);
        ToPointQuad(ref matrix, out result);
        return result;
    }

    /// <summary>
    /// Both operand orders give the same element-wise scaling.
    /// </summary>
    public static Matrix4Pair operator *(double f, Matrix4Pair matrix)
    {
        return MultiplyScalar(matrix, f);
    }

    public static Matrix4Pair operator *(Matrix4Pair matrix, double f)
    {
        return MultiplyScalar(matrix, f);
    }

    /// <summary>
    /// The type of the right operand decides which product runs and the shape of the result.
    /// </summary>
    public static Matrix2x22 operator *(Matrix4Pair matrix, Matrix4x2 other)
    {
        return Transform2D(matrix, other);
    }

    public static Matrix2x3 operator *(Matrix4Pair matrix, Matrix4x3 other)
    {
        return MultiplyMatrix4(matrix, other);
    }

    public static Matrix4Pair operator *(Matrix4Pair matrix, Matrix4x42 other)
    {
        return MultiplyBy4x4(matrix, other);
    }

    public static Matrix4Pair operator +(Matrix4Pair matrix, Matrix4Pair other)
    {
        return Add(matrix, other);
    }

    public static Matrix4Pair operator -(Matrix4Pair matrix, Matrix4Pair other)
    {
        return Subtract(matrix, other);
    }

    public static bool operator ==(Matrix4Pair left, Matrix4Pair right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Matrix4Pair left, Matrix4Pair right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077894112), FirstRow, SecondRow);
    }

    /// <summary>
    /// Multiplication binds tighter than XOR, so the code computes (FirstRow hash × 397) ^
    /// SecondRow hash, and swapping the rows generally changes the hash.
    /// </summary>
    public override int GetHashCode()
    {
        return FirstRow.GetHashCode() * 397 ^ SecondRow.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // Returns false for null and for any type other than Matrix4Pair; otherwise unboxes and
        // compares.
        if (!(obj is Matrix4Pair))
        {
            return false;
        }

        return Equals((Matrix4Pair)obj);
    }

    public bool Equals(Matrix4Pair other)
    {
        // Returns true only when both rows compare equal under Vector43's == operator.
        if (FirstRow == other.FirstRow)
        {
            return SecondRow == other.SecondRow;
        }

        return false;
    }
}
