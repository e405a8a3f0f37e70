/*
 * A 2×4 single-precision matrix stored as two Vector42 rows, whose fields bnle, bnlf, bnlg and
 * bnlh act as columns 0 to 3. Element and column accessors read and write those fields directly.
 * The builders and arithmetic come in pairs: an Into or Fill form writes every field of an out
 * parameter, and a by-value form copies its arguments and calls it by ref. Operators route to the
 * by-value forms, so products with 4×2, 4×3 and 4×4 matrices give 2×2, AffineMatrix (2×3) and 2×4
 * results by the row-by-column rule.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// As a mutable struct, every assignment or by-value argument copies both rows. The Set methods and
/// the indexer setter change only the instance they are called on, so calling them on a copy, such
/// as a value returned from a property, leaves the original unchanged.
/// </summary>
internal struct Matrix2x4 : IEquatable<Matrix2x4>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector42 Row0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector42 Row1;
    public Matrix2x4(Vector42 row0, Vector42 row1)
    {
        Row0 = row0;
        Row1 = row1;
    }
    public Matrix2x4(float m00, float m01, float m02, float m03, float m10, float m11, float m12, float m13)
    {
        Row0 = new Vector42(m00, m01, m02, m03);
        Row1 = new Vector42(m10, m11, m12, m13);
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix2x4 Zero = new Matrix2x4(Vector42.bnlm, Vector42.bnlm);
    /// <summary>
    /// Each column getter takes its X from Row0 and its Y from Row1 at the same field. Column 0
    /// uses bnle, and the setters write X back to Row0 and Y to Row1 the same way.
    /// </summary>
    public Vector2 GetColumn0()
    {
        return new Vector2(Row0.bnle, Row1.bnle);
    }
    public void SetColumn0(Vector2 value)
    {
        Row0.bnle = value.X;
        Row1.bnle = value.Y;
    }
    public Vector2 GetColumn1()
    {
        return new Vector2(Row0.bnlf, Row1.bnlf);
    }
    public void SetColumn1(Vector2 value)
    {
        Row0.bnlf = value.X;
        Row1.bnlf = value.Y;
    }
    public Vector2 GetColumn2()
    {
        return new Vector2(Row0.bnlg, Row1.bnlg);
    }
    public void SetColumn2(Vector2 value)
    {
        Row0.bnlg = value.X;
        Row1.bnlg = value.Y;
    }
    public Vector2 GetColumn3()
    {
        return new Vector2(Row0.bnlh, Row1.bnlh);
    }
    public void SetColumn3(Vector2 value)
    {
        Row0.bnlh = value.X;
        Row1.bnlh = value.Y;
    }
    /// <summary>
    /// Element accessors are named row then column, so GetElement12 reads Row1.bnlg, which is row
    /// 1, column 2.
    /// </summary>
    public float GetElement00()
    {
        return Row0.bnle;
    }
    public void SetElement00(float value)
    {
        Row0.bnle = value;
    }
    public float GetElement01()
    {
        return Row0.bnlf;
    }
    public void SetElement01(float value)
    {
        Row0.bnlf = value;
    }
    public float GetElement02()
    {
        return Row0.bnlg;
    }
    public void SetElement02(float value)
    {
        Row0.bnlg = value;
    }
    public float GetElement03()
    {
        return Row0.bnlh;
    }
    public void SetElement03(float value)
    {
        Row0.bnlh = value;
    }
    public float GetElement10()
    {
        return Row1.bnle;
    }
    public void SetElement10(float value)
    {
        Row1.bnle = value;
    }
    public float GetElement11()
    {
        return Row1.bnlf;
    }
    public void SetElement11(float value)
    {
        Row1.bnlf = value;
    }
    public float GetElement12()
    {
        return Row1.bnlg;
    }
    public void SetElement12(float value)
    {
        Row1.bnlg = value;
    }
    public float GetElement13()
    {
        return Row1.bnlh;
    }
    public void SetElement13(float value)
    {
        Row1.bnlh = value;
    }
    /// <summary>
    /// Covers (0,0) and (1,1) only, since a 2×4 matrix has just two diagonal entries. Trace sums
    /// the same pair; for a CreateRotation matrix that is 2·cos(angle).
    /// </summary>
    public Vector2 GetMainDiagonal()
    {
        return new Vector2(Row0.bnle, Row1.bnlf);
    }
    public void SetMainDiagonal(Vector2 value)
    {
        Row0.bnle = value.X;
        Row1.bnlf = value.Y;
    }
    public float Trace()
    {
        return Row0.bnle + Row1.bnlf;
    }
    [IndexerName("Element")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float this[int row, int column]
    {
        get
        {
            // Only rows 0 and 1 are accepted here. The column index goes to the Vector42 indexer
            // unchanged, so that indexer's own handling decides what a bad column does.
            switch (row)
            {
                case 0:
                    return Row0[column];
                case 1:
                    return Row1[column];
                default:
                    // The message joins looked-up text with the offending row and column values.
                    throw new IndexOutOfRangeException(string.Concat(new object[5]
                    {
                        StringTable2.Lookup(-2077893635),
                        row,
                        StringTable2.Lookup(-2076844183),
                        column,
                        StringTable2.Lookup(-2076844136)
                    }));
            }
        }
        set
        {
            switch (row)
            {
                case 0:
                    Row0[column] = value;
                    break;
                case 1:
                    Row1[column] = value;
                    break;
                default:
                    throw new IndexOutOfRangeException(string.Concat(new object[5]
                    {
                        StringTable2.Lookup(-2077894135),
                        row,
                        StringTable2.Lookup(-2076844183),
                        column,
                        StringTable2.Lookup(-2076844136)
                    }));
            }
        }
    }
    /// <summary>
    /// The angle is in radians, as Math.Cos and Math.Sin expect. The left 2×2 block becomes [cos,
    /// sin; -sin, cos] and columns 2 and 3 are zeroed; π/2 gives Row0 ≈ (0, 1, 0, 0) and Row1 ≈
    /// (-1, 0, 0, 0). All eight fields are assigned, as an out struct parameter requires before
    /// return.
    /// </summary>
    public static void FillRotation(float angle, out Matrix2x4 result)
    {
        float num = (float)global::System.Math.Cos(angle);
        float num2 = (float)global::System.Math.Sin(angle);
        result.Row0.bnle = num;
        result.Row0.bnlf = num2;
        result.Row0.bnlg = 0f;
        result.Row0.bnlh = 0f;
        result.Row1.bnle = 0f - num2;
        result.Row1.bnlf = num;
        result.Row1.bnlg = 0f;
        result.Row1.bnlh = 0f;
    }
    /// <summary>
    /// Each Create method is the by-value form of its Fill counterpart, returning the filled local.
    /// </summary>
    public static Matrix2x4 CreateRotation(float angle)
    {
        FillRotation(angle, out var result);
        return result;
    }
    /// <summary>
    /// Puts the same factor on both diagonal entries; CreateScale(2) gives Row0 (2, 0, 0, 0) and
    /// Row1 (0, 2, 0, 0).
    /// </summary>
    public static void FillScale(float scale, out Matrix2x4 result)
    {
        result.Row0.bnle = scale;
        result.Row0.bnlf = 0f;
        result.Row0.bnlg = 0f;
        result.Row0.bnlh = 0f;
        result.Row1.bnle = 0f;
        result.Row1.bnlf = scale;
        result.Row1.bnlg = 0f;
        result.Row1.bnlh = 0f;
    }
    public static Matrix2x4 CreateScale(float scale)
    {
        FillScale(scale, out var result);
        return result;
    }
    /// <summary>
    /// Per-axis scaling, with X on (0,0) and Y on (1,1); the layout is the same as
    /// FillDiagonal(scale.X, scale.Y).
    /// </summary>
    public static void FillScale(Vector2 scale, out Matrix2x4 result)
    {
        result.Row0.bnle = scale.X;
        result.Row0.bnlf = 0f;
        result.Row0.bnlg = 0f;
        result.Row0.bnlh = 0f;
        result.Row1.bnle = 0f;
        result.Row1.bnlf = scale.Y;
        result.Row1.bnlg = 0f;
        result.Row1.bnlh = 0f;
    }
    public static Matrix2x4 CreateScale(Vector2 scale)
    {
        FillScale(scale, out var result);
        return result;
    }
    public static void FillDiagonal(float first, float second, out Matrix2x4 result)
    {
        result.Row0.bnle = first;
        result.Row0.bnlf = 0f;
        result.Row0.bnlg = 0f;
        result.Row0.bnlh = 0f;
        result.Row1.bnle = 0f;
        result.Row1.bnlf = second;
        result.Row1.bnlg = 0f;
        result.Row1.bnlh = 0f;
    }
    public static Matrix2x4 CreateDiagonal(float first, float second)
    {
        FillDiagonal(first, second, out var result);
        return result;
    }
    /// <summary>
    /// Each output element reads only the input element at the same position, so result may be the
    /// same variable as matrix without corrupting the product.
    /// </summary>
    public static void ScaleInto(ref Matrix2x4 matrix, float factor, out Matrix2x4 result)
    {
        result.Row0.bnle = matrix.Row0.bnle * factor;
        result.Row0.bnlf = matrix.Row0.bnlf * factor;
        result.Row0.bnlg = matrix.Row0.bnlg * factor;
        result.Row0.bnlh = matrix.Row0.bnlh * factor;
        result.Row1.bnle = matrix.Row1.bnle * factor;
        result.Row1.bnlf = matrix.Row1.bnlf * factor;
        result.Row1.bnlg = matrix.Row1.bnlg * factor;
        result.Row1.bnlh = matrix.Row1.bnlh * factor;
    }
    public static Matrix2x4 Scale(Matrix2x4 matrix, float factor)
    {
        ScaleInto(ref matrix, factor, out var result);
        return result;
    }
    /// <summary>
    /// Result element (i,j) is the dot product of row i of matrix with column j of other, whose
    /// columns are the X and Y fields of its four rows. Matrix Row0 (1, 2, 3, 4) with other rows
    /// (1,0), (0,1), (0,0), (0,0) gives result first row (1, 2).
    /// </summary>
    public static void TransformInto(ref Matrix2x4 matrix, ref Matrix4x2 other, out Matrix2x2 result)
    {
        float m00 = matrix.Row0.bnle;
        float m01 = matrix.Row0.bnlf;
        float m02 = matrix.Row0.bnlg;
        float m03 = matrix.Row0.bnlh;
        float m10 = matrix.Row1.bnle;
        float m11 = matrix.Row1.bnlf;
        float m12 = matrix.Row1.bnlg;
        float m13 = matrix.Row1.bnlh;
        float b00 = other.FirstRow.X;
        float b01 = other.FirstRow.Y;
        float b10 = other.SecondRow.X;
        float b11 = other.SecondRow.Y;
        float b20 = other.ThirdRow.X;
        float b21 = other.ThirdRow.Y;
        float b30 = other.FourthRow.X;
        float b31 = other.FourthRow.Y;
        result.bzgk.X = m00 * b00 + m01 * b10 + m02 * b20 + m03 * b30;
        result.bzgk.Y = m00 * b01 + m01 * b11 + m02 * b21 + m03 * b31;
        result.bzgl.X = m10 * b00 + m11 * b10 + m12 * b20 + m13 * b30;
        result.bzgl.Y = m10 * b01 + m11 * b11 + m12 * b21 + m13 * b31;
    }
    /// <summary>
    /// The parameters are already copies, so passing them by ref cannot change the caller's
    /// matrices.
    /// </summary>
    public static Matrix2x2 Transform(Matrix2x4 matrix, Matrix4x2 other)
    {
        TransformInto(ref matrix, ref other, out var result);
        return result;
    }
    /// <summary>
    /// Other's first row is the field bjky and the rest are Row1 to Row3. Fields evhq, evhr and
    /// evhs act as columns 0 to 2, so each result row has three dot products of four terms.
    /// </summary>
    public static void TransformInto(ref Matrix2x4 matrix, ref Matrix4x3 other, out AffineMatrix result)
    {
        float m00 = matrix.Row0.bnle;
        float m01 = matrix.Row0.bnlf;
        float m02 = matrix.Row0.bnlg;
        float m03 = matrix.Row0.bnlh;
        float m10 = matrix.Row1.bnle;
        float m11 = matrix.Row1.bnlf;
        float m12 = matrix.Row1.bnlg;
        float m13 = matrix.Row1.bnlh;
        float b00 = other.bjky.evhq;
        float b01 = other.bjky.evhr;
        float b02 = other.bjky.evhs;
        float b10 = other.Row1.evhq;
        float b11 = other.Row1.evhr;
        float b12 = other.Row1.evhs;
        float b20 = other.Row2.evhq;
        float b21 = other.Row2.evhr;
        float b22 = other.Row2.evhs;
        float b30 = other.Row3.evhq;
        float b31 = other.Row3.evhr;
        float b32 = other.Row3.evhs;
        result.Row0.evhq = m00 * b00 + m01 * b10 + m02 * b20 + m03 * b30;
        result.Row0.evhr = m00 * b01 + m01 * b11 + m02 * b21 + m03 * b31;
        result.Row0.evhs = m00 * b02 + m01 * b12 + m02 * b22 + m03 * b32;
        result.Row1.evhq = m10 * b00 + m11 * b10 + m12 * b20 + m13 * b30;
        result.Row1.evhr = m10 * b01 + m11 * b11 + m12 * b21 + m13 * b31;
        result.Row1.evhs = m10 * b02 + m11 * b12 + m12 * b22 + m13 * b32;
    }
    public static AffineMatrix Transform(Matrix2x4 matrix, Matrix4x3 other)
    {
        TransformInto(ref matrix, ref other, out var result);
        return result;
    }
    /// <summary>
    /// Result has the same type as matrix, so a caller may pass one variable as both. Copying all
    /// inputs into locals before writing any result field keeps the product correct in that case.
    /// With other rows forming the identity, the result equals matrix.
    /// </summary>
    public static void MultiplyInto(ref Matrix2x4 matrix, ref Matrix4x42 other, out Matrix2x4 result)
    {
        float m00 = matrix.Row0.bnle;
        float m01 = matrix.Row0.bnlf;
        float m02 = matrix.Row0.bnlg;
        float m03 = matrix.Row0.bnlh;
        float m10 = matrix.Row1.bnle;
        float m11 = matrix.Row1.bnlf;
        float m12 = matrix.Row1.bnlg;
        float m13 = matrix.Row1.bnlh;
        float b00 = other.aqyw.bnle;
        float b01 = other.aqyw.bnlf;
        float b02 = other.aqyw.bnlg;
        float b03 = other.aqyw.bnlh;
        float b10 = other.aqyx.bnle;
        float b11 = other.aqyx.bnlf;
        float b12 = other.aqyx.bnlg;
        float b13 = other.aqyx.bnlh;
        float b20 = other.aqyy.bnle;
        float b21 = other.aqyy.bnlf;
        float b22 = other.aqyy.bnlg;
        float b23 = other.aqyy.bnlh;
        float b30 = other.aqyz.bnle;
        float b31 = other.aqyz.bnlf;
        float b32 = other.aqyz.bnlg;
        float b33 = other.aqyz.bnlh;
        result.Row0.bnle = m00 * b00 + m01 * b10 + m02 * b20 + m03 * b30;
        result.Row0.bnlf = m00 * b01 + m01 * b11 + m02 * b21 + m03 * b31;
        result.Row0.bnlg = m00 * b02 + m01 * b12 + m02 * b22 + m03 * b32;
        result.Row0.bnlh = m00 * b03 + m01 * b13 + m02 * b23 + m03 * b33;
        result.Row1.bnle = m10 * b00 + m11 * b10 + m12 * b20 + m13 * b30;
        result.Row1.bnlf = m10 * b01 + m11 * b11 + m12 * b21 + m13 * b31;
        result.Row1.bnlg = m10 * b02 + m11 * b12 + m12 * b22 + m13 * b32;
        result.Row1.bnlh = m10 * b03 + m11 * b13 + m12 * b23 + m13 * b33;
    }
    public static Matrix2x4 Multiply(Matrix2x4 matrix, Matrix4x42 other)
    {
        MultiplyInto(ref matrix, ref other, out var result);
        return result;
    }
    /// <summary>
    /// The addition is element by element, so result may alias either input; for example Row0.bnle
    /// 5 + 3 gives 8.
    /// </summary>
    public static void AddInto(ref Matrix2x4 left, ref Matrix2x4 right, out Matrix2x4 result)
    {
        result.Row0.bnle = left.Row0.bnle + right.Row0.bnle;
        result.Row0.bnlf = left.Row0.bnlf + right.Row0.bnlf;
        result.Row0.bnlg = left.Row0.bnlg + right.Row0.bnlg;
        result.Row0.bnlh = left.Row0.bnlh + right.Row0.bnlh;
        result.Row1.bnle = left.Row1.bnle + right.Row1.bnle;
        result.Row1.bnlf = left.Row1.bnlf + right.Row1.bnlf;
        result.Row1.bnlg = left.Row1.bnlg + right.Row1.bnlg;
        result.Row1.bnlh = left.Row1.bnlh + right.Row1.bnlh;
    }
    public static Matrix2x4 Add(Matrix2x4 left, Matrix2x4 right)
    {
        AddInto(ref left, ref right, out var result);
        return result;
    }
    /// <summary>
    /// Left minus right per element, so the order of arguments matters; 5 - 3 at (0,0) gives 2, and
    /// swapping them gives -2.
    /// </summary>
    public static void SubtractInto(ref Matrix2x4 left, ref Matrix2x4 right, out Matrix2x4 result)
    {
        result.Row0.bnle = left.Row0.bnle - right.Row0.bnle;
        result.Row0.bnlf = left.Row0.bnlf - right.Row0.bnlf;
        result.Row0.bnlg = left.Row0.bnlg - right.Row0.bnlg;
        result.Row0.bnlh = left.Row0.bnlh - right.Row0.bnlh;
        result.Row1.bnle = left.Row1.bnle - right.Row1.bnle;
        result.Row1.bnlf = left.Row1.bnlf - right.Row1.bnlf;
        result.Row1.bnlg = left.Row1.bnlg - right.Row1.bnlg;
        result.Row1.bnlh = left.Row1.bnlh - right.Row1.bnlh;
    }
    public static Matrix2x4 Subtract(Matrix2x4 left, Matrix2x4 right)
    {
        SubtractInto(ref left, ref right, out var result);
        return result;
    }
    /// <summary>
    /// Transposes: column j of matrix becomes row j of result, from FirstRow to FourthRow, with the
    /// Row0 value as X and the Row1 value as Y. Element (1,2) lands in ThirdRow.Y.
    /// </summary>
    public static void ExportInto(ref Matrix2x4 matrix, out Matrix4x2 result)
    {
        result.FirstRow.X = matrix.Row0.bnle;
        result.FirstRow.Y = matrix.Row1.bnle;
        result.SecondRow.X = matrix.Row0.bnlf;
        result.SecondRow.Y = matrix.Row1.bnlf;
        result.ThirdRow.X = matrix.Row0.bnlg;
        result.ThirdRow.Y = matrix.Row1.bnlg;
        result.FourthRow.X = matrix.Row0.bnlh;
        result.FourthRow.Y = matrix.Row1.bnlh;
    }
    public static Matrix4x2 Export(Matrix2x4 matrix)
    {
        ExportInto(ref matrix, out var result);
        return result;
    }
    /// <summary>
    /// Both operand orders call Scale with the same arguments, so factor * m and m * factor are
    /// identical.
    /// </summary>
    public static Matrix2x4 operator *(float factor, Matrix2x4 matrix)
    {
        return Scale(matrix, factor);
    }
    public static Matrix2x4 operator *(Matrix2x4 matrix, float factor)
    {
        return Scale(matrix, factor);
    }
    /// <summary>
    /// Result shape follows (2×4)(4×n) = (2×n): 2×2 here, AffineMatrix for 4×3, and 2×4 for
    /// Matrix4x42.
    /// </summary>
    public static Matrix2x2 operator *(Matrix2x4 matrix, Matrix4x2 other)
    {
        return Transform(matrix, other);
    }
    public static AffineMatrix operator *(Matrix2x4 matrix, Matrix4x3 other)
    {
        return Transform(matrix, other);
    }
    public static Matrix2x4 operator *(Matrix2x4 matrix, Matrix4x42 other)
    {
        return Multiply(matrix, other);
    }
    public static Matrix2x4 operator +(Matrix2x4 left, Matrix2x4 right)
    {
        return Add(left, right);
    }
    public static Matrix2x4 operator -(Matrix2x4 left, Matrix2x4 right)
    {
        return Subtract(left, right);
    }
    /// <summary>
    /// Delegates to Equals, which compares each row with Vector42's == operator.
    /// </summary>
    public static bool operator ==(Matrix2x4 left, Matrix2x4 right)
    {
        return left.Equals(right);
    }
    public static bool operator !=(Matrix2x4 left, Matrix2x4 right)
    {
        return !left.Equals(right);
    }
    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077894112), Row0, Row1);
    }
    /// <summary>
    /// Row0's hash is multiplied by 397 before the XOR with Row1's hash, since * binds tighter than
    /// ^. The two rows therefore contribute asymmetrically, and swapping them usually changes the
    /// result.
    /// </summary>
    public override int GetHashCode()
    {
        return Row0.GetHashCode() * 397 ^ Row1.GetHashCode();
    }
    /// <summary>
    /// Null or any other type gives false; a boxed Matrix2x4 is compared row by row.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is Matrix2x4 other))
        {
            return false;
        }
        return Equals(other);
    }
    public bool Equals(Matrix2x4 other)
    {
        return Row0 == other.Row0 && Row1 == other.Row1;
    }
}
