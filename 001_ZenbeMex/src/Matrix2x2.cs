/*
 * A row-major 2x2 float matrix value type with the usual algebra: determinant, trace, transpose,
 * inverse, rotation and scale builders, sums, differences, and products with 2x2, 2x3 and 2x4
 * matrices. Most operations come in pairs. A static Fill method reads its inputs by ref and writes
 * an out result, and a value-returning wrapper copies its arguments into locals and calls it. The
 * operators call the wrappers. Instance Transpose and Invert overwrite the whole value, so they
 * change only the variable they are called on. Equality and hashing work row by row through
 * Vector2.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a row-major 2x2 matrix.
/// </summary>
internal struct Matrix2x2 : IEquatable<Matrix2x2>
{
    /// <summary>
    /// First row: X is the entry at row 0, column 0, and Y is the entry at row 0, column 1. The
    /// named accessors call these M11 and M12.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 Row0;

    /// <summary>
    /// Second row, read by the indexer as row 1 and by the accessors as M21 and M22.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 Row1;

    public Matrix2x2(Vector2 r0, Vector2 r1)
    {
        Row0 = r0;
        Row1 = r1;
    }

    /// <summary>
    /// Arguments fill the rows in reading order, so (1, 2, 3, 4) gives Row0 = (1, 2) and Row1 = (3,
    /// 4).
    /// </summary>
    public Matrix2x2(float m00, float m01, float m10, float m11)
    {
        Row0 = new Vector2(m00, m01);
        Row1 = new Vector2(m10, m11);
    }

    /// <summary>
    /// Unit X as the first row and unit Y as the second puts ones on the diagonal and zeros
    /// elsewhere.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix2x2 Identity = new Matrix2x2(Vector2.UnitX, Vector2.UnitY);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix2x2 Ones = new Matrix2x2(Vector2.Zero, Vector2.Zero);

    /// <summary>
    /// Computes m00·m11 − m01·m10. For Row0 = (1, 2) and Row1 = (3, 4) that is 1·4 − 2·3 = −2.
    /// FillInverse depends on this value being nonzero.
    /// </summary>
    public float Determinant()
    {
        float num = Row0.X;
        float num2 = Row0.Y;
        float num3 = Row1.X;
        float num4 = Row1.Y;
        return num * num4 - num2 * num3;
    }

    /// <summary>
    /// Storage is by row, so each column is assembled from one component of each row.
    /// </summary>
    public Vector2 Column0()
    {
        return new Vector2(Row0.X, Row1.X);
    }

    /// <summary>
    /// Writes the column back across both rows: value.X goes to row 0 and value.Y goes to row 1.
    /// </summary>
    public void SetColumn0(Vector2 value)
    {
        Row0.X = value.X;
        Row1.X = value.Y;
    }

    public Vector2 Column1()
    {
        return new Vector2(Row0.Y, Row1.Y);
    }

    public void SetColumn1(Vector2 value)
    {
        Row0.Y = value.X;
        Row1.Y = value.Y;
    }

    /// <summary>
    /// The M accessors use one-based names over zero-based rows: M11 is Row0.X, M12 is Row0.Y, M21
    /// is Row1.X and M22 is Row1.Y.
    /// </summary>
    public float GetM11()
    {
        return Row0.X;
    }

    public void SetM11(float value)
    {
        Row0.X = value;
    }

    public float GetM12()
    {
        return Row0.Y;
    }

    public void SetM12(float value)
    {
        Row0.Y = value;
    }

    public float GetM21()
    {
        return Row1.X;
    }

    public void SetM21(float value)
    {
        Row1.X = value;
    }

    public float GetM22()
    {
        return Row1.Y;
    }

    public void SetM22(float value)
    {
        Row1.Y = value;
    }

    public Vector2 Diagonal()
    {
        return new Vector2(Row0.X, Row1.Y);
    }

    public void SetDiagonal(Vector2 value)
    {
        Row0.X = value.X;
        Row1.Y = value.Y;
    }

    /// <summary>
    /// Adds the same two entries that Diagonal returns. For Row0 = (1, 2) and Row1 = (3, 4) the
    /// result is 1 + 4 = 5.
    /// </summary>
    public float Trace()
    {
        return Row0.X + Row1.Y;
    }

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float this[int row, int column]
    {
        get
        {
            if (row == 0)
            {
                return Row0[column];
            }
            if (row == 1)
            {
                return Row1[column];
            }
            throw new IndexOutOfRangeException(string.Concat(new object[] { StringTable.GetString(1246032042), row, StringTable.GetString(1247083913), column, StringTable.GetString(1247083896) }));
        }
        set
        {
            if (row == 0)
            {
                // Row0 is indexed as a field, so this changes this matrix rather than a copy of
                // the row.
                Row0[column] = value;
                return;
            }
            if (row == 1)
            {
                Row1[column] = value;
                return;
            }
            throw new IndexOutOfRangeException(string.Concat(new object[] { StringTable.GetString(1246032006), row, StringTable.GetString(1247083913), column, StringTable.GetString(1247083896) }));
        }
    }

    /// <summary>
    /// Assigning to this replaces all four entries with a transposed copy built from a copy of the
    /// current value.
    /// </summary>
    public void Transpose()
    {
        this = Transpose(this);
    }

    /// <summary>
    /// When the determinant is exactly zero, FillInverse throws InvalidOperationException before
    /// the assignment, so this stays unchanged.
    /// </summary>
    public void Invert()
    {
        this = Inverse(this);
    }

    /// <summary>
    /// The angle is in radians, as Math.Cos and Math.Sin take it. The result is Row0 = (cos, sin)
    /// and Row1 = (−sin, cos); for π/2 that is Row0 ≈ (0, 1) and Row1 ≈ (−1, 0). Every field of an
    /// out struct must be assigned before returning, so all four entries are written.
    /// </summary>
    public static void FillRotation(float angle, out Matrix2x2 result)
    {
        float cos = (float)Math.Cos((double)angle);
        float num = (float)Math.Sin((double)angle);
        result.Row0.X = cos;
        result.Row0.Y = num;
        result.Row1.X = -num;
        result.Row1.Y = cos;
    }

    public static Matrix2x2 Rotation(float angle)
    {
        FillRotation(angle, out var result);
        return result;
    }

    /// <summary>
    /// Uniform scale puts the same factor in both diagonal entries and writes zeros to the
    /// off-diagonal entries, since the out result must be fully assigned.
    /// </summary>
    public static void FillScale(float scale, out Matrix2x2 result)
    {
        result.Row0.X = scale;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = scale;
    }

    public static Matrix2x2 Scale(float scale)
    {
        FillScale(scale, out var result);
        return result;
    }

    /// <summary>
    /// The diagonal comes from the vector's X and Y, so (2, 3) gives Row0 = (2, 0) and Row1 = (0,
    /// 3).
    /// </summary>
    public static void FillDiagonalFromVector(Vector2 scale, out Matrix2x2 result)
    {
        result.Row0.X = scale.X;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = scale.Y;
    }

    public static Matrix2x2 DiagonalFromVector(Vector2 scale)
    {
        FillDiagonalFromVector(scale, out var result);
        return result;
    }

    /// <summary>
    /// Same layout as FillDiagonalFromVector, with the two factors passed separately.
    /// </summary>
    public static void FillDiagonal(float sx, float sy, out Matrix2x2 result)
    {
        result.Row0.X = sx;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = sy;
    }

    public static Matrix2x2 CreateDiagonal(float sx, float sy)
    {
        FillDiagonal(sx, sy, out var result);
        return result;
    }

    /// <summary>
    /// Multiplies every entry by scale. Both float overloads of operator * route here, so f * m
    /// equals m * f.
    /// </summary>
    public static void FillScaled(ref Matrix2x2 matrix, float scale, out Matrix2x2 result)
    {
        result.Row0.X = matrix.Row0.X * scale;
        result.Row0.Y = matrix.Row0.Y * scale;
        result.Row1.X = matrix.Row1.X * scale;
        result.Row1.Y = matrix.Row1.Y * scale;
    }

    public static Matrix2x2 Scaled(Matrix2x2 matrix, float scale)
    {
        FillScaled(ref matrix, scale, out var result);
        return result;
    }

    /// <summary>
    /// Row-by-column product: result[i, j] = left[i, 0]·right[0, j] + left[i, 1]·right[1, j]. For
    /// (1, 2; 3, 4) times (5, 6; 7, 8) this gives (19, 22; 43, 50). All inputs are copied to locals
    /// before any result field is written, so result may be the same variable as left or right.
    /// </summary>
    public static void FillProduct(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result)
    {
        float num0 = left.Row0.X;
        float num = left.Row0.Y;
        float num2 = left.Row1.X;
        float num3 = left.Row1.Y;
        float num4 = right.Row0.X;
        float num5 = right.Row0.Y;
        float num6 = right.Row1.X;
        float num7 = right.Row1.Y;
        result.Row0.X = num0 * num4 + num * num6;
        result.Row0.Y = num0 * num5 + num * num7;
        result.Row1.X = num2 * num4 + num3 * num6;
        result.Row1.Y = num2 * num5 + num3 * num7;
    }

    public static Matrix2x2 Multiply(Matrix2x2 left, Matrix2x2 right)
    {
        FillProduct(ref left, ref right, out var result);
        return result;
    }

    /// <summary>
    /// Same rule with a right operand of two rows and four columns. Each output column j combines a
    /// row of left with column j of right, giving a 2x4 result.
    /// </summary>
    public static void FillProduct(ref Matrix2x2 left, ref Matrix2x4 right, out Matrix2x4 result)
    {
        float num0 = left.Row0.X;
        float num = left.Row0.Y;
        float num2 = left.Row1.X;
        float num3 = left.Row1.Y;
        float num4 = right.Row0.X;
        float num5 = right.Row0.Y;
        float num6 = right.Row0.Z;
        float num7 = right.Row0.W;
        float num8 = right.Row1.X;
        float num9 = right.Row1.Y;
        float num10 = right.Row1.Z;
        float num11 = right.Row1.W;
        result.Row0.X = num0 * num4 + num * num8;
        result.Row0.Y = num0 * num5 + num * num9;
        result.Row0.Z = num0 * num6 + num * num10;
        result.Row0.W = num0 * num7 + num * num11;
        result.Row1.X = num2 * num4 + num3 * num8;
        result.Row1.Y = num2 * num5 + num3 * num9;
        result.Row1.Z = num2 * num6 + num3 * num10;
        result.Row1.W = num2 * num7 + num3 * num11;
    }

    public static Matrix2x4 Multiply(Matrix2x2 matrix, Matrix2x4 right)
    {
        FillProduct(ref matrix, ref right, out var result);
        return result;
    }

    /// <summary>
    /// Three-column form of the same product, yielding a 2x3 matrix.
    /// </summary>
    public static void FillProduct(ref Matrix2x2 left, ref Matrix2x3 right, out Matrix2x3 result)
    {
        float num0 = left.Row0.X;
        float num = left.Row0.Y;
        float num2 = left.Row1.X;
        float num3 = left.Row1.Y;
        float num4 = right.Row0.X;
        float num5 = right.Row0.Y;
        float num6 = right.Row0.Z;
        float num7 = right.Row1.X;
        float num8 = right.Row1.Y;
        float num9 = right.Row1.Z;
        result.Row0.X = num0 * num4 + num * num7;
        result.Row0.Y = num0 * num5 + num * num8;
        result.Row0.Z = num0 * num6 + num * num9;
        result.Row1.X = num2 * num4 + num3 * num7;
        result.Row1.Y = num2 * num5 + num3 * num8;
        result.Row1.Z = num2 * num6 + num3 * num9;
    }

    public static Matrix2x3 Multiply(Matrix2x2 matrix, Matrix2x3 right)
    {
        FillProduct(ref matrix, ref right, out var result);
        return result;
    }

    /// <summary>
    /// Entry by entry, each result entry reads only the matching entries of left and right; for
    /// example (1, 2; 3, 4) + (5, 6; 7, 8) = (6, 8; 10, 12).
    /// </summary>
    public static void FillSum(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result)
    {
        result.Row0.X = left.Row0.X + right.Row0.X;
        result.Row0.Y = left.Row0.Y + right.Row0.Y;
        result.Row1.X = left.Row1.X + right.Row1.X;
        result.Row1.Y = left.Row1.Y + right.Row1.Y;
    }

    public static Matrix2x2 Add(Matrix2x2 left, Matrix2x2 right)
    {
        FillSum(ref left, ref right, out var result);
        return result;
    }

    /// <summary>
    /// Entry by entry, left minus right. Order matters: Subtract(a, b) is the negation of
    /// Subtract(b, a).
    /// </summary>
    public static void FillDifference(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result)
    {
        result.Row0.X = left.Row0.X - right.Row0.X;
        result.Row0.Y = left.Row0.Y - right.Row0.Y;
        result.Row1.X = left.Row1.X - right.Row1.X;
        result.Row1.Y = left.Row1.Y - right.Row1.Y;
    }

    public static Matrix2x2 Subtract(Matrix2x2 left, Matrix2x2 right)
    {
        FillDifference(ref left, ref right, out var result);
        return result;
    }

    /// <summary>
    /// Uses the closed form (m11, −m01; −m10, m00) divided by the determinant. Only a determinant
    /// of exactly zero throws; tiny nonzero values still divide and can give very large entries.
    /// For (1, 2; 3, 4) the determinant is −2, the factor is −0.5, and the result is (−2, 1; 1.5,
    /// −0.5).
    /// </summary>
    public static void FillInverse(ref Matrix2x2 mat, out Matrix2x2 result)
    {
        float num = mat.Determinant();
        if (num == 0f)
        {
            throw new InvalidOperationException(StringTable.GetString(1247024068));
        }
        float num2 = 1f / num;
        result.Row0.X = mat.Row1.Y * num2;
        result.Row0.Y = -mat.Row0.Y * num2;
        result.Row1.X = -mat.Row1.X * num2;
        result.Row1.Y = mat.Row0.X * num2;
    }

    public static Matrix2x2 Inverse(Matrix2x2 right)
    {
        FillInverse(ref right, out var result);
        return result;
    }

    /// <summary>
    /// Swaps the two off-diagonal entries and copies the diagonal unchanged.
    /// </summary>
    public static void FillTranspose(ref Matrix2x2 mat, out Matrix2x2 result)
    {
        result.Row0.X = mat.Row0.X;
        result.Row0.Y = mat.Row1.X;
        result.Row1.X = mat.Row0.Y;
        result.Row1.Y = mat.Row1.Y;
    }

    public static Matrix2x2 Transpose(Matrix2x2 mat)
    {
        FillTranspose(ref mat, out var result);
        return result;
    }

    public static Matrix2x2 operator *(float f, Matrix2x2 right)
    {
        return Scaled(right, f);
    }

    public static Matrix2x2 operator *(Matrix2x2 left, float f)
    {
        return Scaled(left, f);
    }

    public static Matrix2x2 operator *(Matrix2x2 left, Matrix2x2 right)
    {
        return Multiply(left, right);
    }

    public static Matrix2x3 operator *(Matrix2x2 left, Matrix2x3 right)
    {
        return Multiply(left, right);
    }

    public static Matrix2x4 operator *(Matrix2x2 left, Matrix2x4 right)
    {
        return Multiply(left, right);
    }

    public static Matrix2x2 operator +(Matrix2x2 left, Matrix2x2 right)
    {
        return Add(left, right);
    }

    public static Matrix2x2 operator -(Matrix2x2 left, Matrix2x2 right)
    {
        return Subtract(left, right);
    }

    /// <summary>
    /// Delegates to Equals(Matrix2x2), which compares the two rows with Vector2 equality.
    /// </summary>
    public static bool operator ==(Matrix2x2 left, Matrix2x2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Matrix2x2 left, Matrix2x2 right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        // The format string comes from the string table and receives the two rows as its
        // arguments.
        return string.Format(StringTable.GetString(1246031965), Row0, Row1);
    }

    public override int GetHashCode()
    {
        // Multiplying the first row's hash by 397 before the XOR means that swapping the two rows
        // usually changes the hash.
        return Row0.GetHashCode() * 397 ^ Row1.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // Anything that is not a boxed Matrix2x2, null included, is unequal. A match is unboxed
        // and compared row by row.
        if (!(obj is Matrix2x2))
        {
            return false;
        }
        return Equals((Matrix2x2)obj);
    }

    public bool Equals(Matrix2x2 other)
    {
        return Row0 == other.Row0 && Row1 == other.Row1;
    }
}
