/*
 * A 2×3 matrix of doubles stored as two row vectors, with element, column and diagonal access,
 * rotation and scale factories, and arithmetic. Each static operation has an Into form that takes
 * ref inputs and an out result, plus a by-value form that wraps it; the operators call the
 * by-value forms. Products take a three-row right operand (sno, lhw or bmh) and yield a 2×2, 2×3
 * or 2×4 result. Equality and hashing go through the hvw rows.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// A mutable value type: Row0 holds m00, m01 and m02 in bvov, bvow and bvox, and Row1 holds m10,
/// m11 and m12. Every accessor below reads or writes these six fields. Because it is a struct,
/// setting entries on a copy taken from a property or collection changes only that copy.
/// </summary>
internal struct Matrix2x3 : IEquatable<Matrix2x3>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public hvw Row0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public hvw Row1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix2x3 Identity = new Matrix2x3(new hvw(1.0, 0.0, 0.0), new hvw(0.0, 1.0, 0.0));

    public Matrix2x3(hvw row0, hvw row1)
    {
        this.Row0 = row0;
        this.Row1 = row1;
    }

    public Matrix2x3(double m00, double m01, double m02, double m10, double m11, double m12)
    {
        this.Row0 = new hvw(m00, m01, m02);
        this.Row1 = new hvw(m10, m11, m12);
    }

    /// <summary>
    /// A column pairs the same-position entry of each row: column 0 is (m00, m10) and column 2 is
    /// (m02, m12).
    /// </summary>
    public Vector2 GetColumn0()
    {
        return new Vector2(this.Row0.bvov, this.Row1.bvov);
    }

    public void SetColumn0(Vector2 column)
    {
        this.Row0.bvov = column.fcfu;
        this.Row1.bvov = column.fcfv;
    }

    public Vector2 GetColumn1()
    {
        return new Vector2(this.Row0.bvow, this.Row1.bvow);
    }

    public void SetColumn1(Vector2 column)
    {
        this.Row0.bvow = column.fcfu;
        this.Row1.bvow = column.fcfv;
    }

    public Vector2 GetColumn2()
    {
        return new Vector2(this.Row0.bvox, this.Row1.bvox);
    }

    public void SetColumn2(Vector2 column)
    {
        this.Row0.bvox = column.fcfu;
        this.Row1.bvox = column.fcfv;
    }

    public double Cell00()
    {
        return this.Row0.bvov;
    }

    public void SetCell00(double value)
    {
        this.Row0.bvov = value;
    }

    public double Cell01()
    {
        return this.Row0.bvow;
    }

    public void SetCell01(double value)
    {
        this.Row0.bvow = value;
    }

    public double Cell02()
    {
        return this.Row0.bvox;
    }

    public void SetCell02(double value)
    {
        this.Row0.bvox = value;
    }

    public double Cell10()
    {
        return this.Row1.bvov;
    }

    public void SetCell10(double value)
    {
        this.Row1.bvov = value;
    }

    public double Cell11()
    {
        return this.Row1.bvow;
    }

    public void SetCell11(double value)
    {
        this.Row1.bvow = value;
    }

    public double Cell12()
    {
        return this.Row1.bvox;
    }

    public void SetCell12(double value)
    {
        this.Row1.bvox = value;
    }

    /// <summary>
    /// Diagonal and Trace use only m00 and m11, and the third column never contributes. For
    /// example, rows (2, 0, 5) and (0, 3, 7) give a trace of 5.
    /// </summary>
    public Vector2 Diagonal()
    {
        return new Vector2(this.Row0.bvov, this.Row1.bvow);
    }

    public void SetDiagonal(Vector2 diagonal)
    {
        this.Row0.bvov = diagonal.fcfu;
        this.Row1.bvow = diagonal.fcfv;
    }

    public double Trace()
    {
        return this.Row0.bvov + this.Row1.bvow;
    }

    [IndexerName("Element")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double this[int row, int column]
    {
        get
        {
            // Only rows 0 and 1 are handled here, and the column is passed on to that row's own
            // indexer. Any other row throws IndexOutOfRangeException with both indices in the
            // message.
            if (row == 0)
            {
                return this.Row0[column];
            }
            if (row != 1)
            {
                throw new IndexOutOfRangeException(StringTable.cgza(1246032042) + (object)row + StringTable.cgza(1247083913) + (object)column + StringTable.cgza(1247083896));
            }
            return this.Row1[column];
        }
        set
        {
            if (row == 0)
            {
                this.Row0[column] = value;
            }
            else if (row == 1)
            {
                this.Row1[column] = value;
            }
            else
            {
                throw new IndexOutOfRangeException(StringTable.cgza(1246032006) + (object)row + StringTable.cgza(1247083913) + (object)column + StringTable.cgza(1247083896));
            }
        }
    }

    public static void CreateRotationInto(double angle, out Matrix2x3 result)
    {
        double cos = System.Math.Cos(angle);
        double sin = System.Math.Sin(angle);
        // The angle is in radians, as Math.Cos and Math.Sin take it. Row 0 becomes (cos, sin, 0)
        // and row 1 becomes (-sin, cos, 0). An angle of 0 gives Identity. An angle of π/2 gives
        // (≈0, 1, 0) and (-1, ≈0, 0), because Math.Cos(π/2) is a tiny nonzero number rather than
        // 0.
        result.Row0.bvov = cos;
        result.Row0.bvow = sin;
        result.Row0.bvox = 0.0;
        result.Row1.bvov = -sin;
        result.Row1.bvow = cos;
        result.Row1.bvox = 0.0;
    }

    public static Matrix2x3 CreateRotation(double angle)
    {
        Matrix2x3 result;
        Matrix2x3.CreateRotationInto(angle, out result);
        return result;
    }

    public static void CreateScaleInto(double scale, out Matrix2x3 result)
    {
        // Uniform scale with a zero third column. The Vector2 and XY variants set the two diagonal
        // entries independently in the same layout.
        result.Row0.bvov = scale;
        result.Row0.bvow = 0.0;
        result.Row0.bvox = 0.0;
        result.Row1.bvov = 0.0;
        result.Row1.bvow = scale;
        result.Row1.bvox = 0.0;
    }

    public static Matrix2x3 CreateScale(double scale)
    {
        Matrix2x3 result;
        Matrix2x3.CreateScaleInto(scale, out result);
        return result;
    }

    public static void CreateScaleFromVectorInto(Vector2 scale, out Matrix2x3 result)
    {
        result.Row0.bvov = scale.fcfu;
        result.Row0.bvow = 0.0;
        result.Row0.bvox = 0.0;
        result.Row1.bvov = 0.0;
        result.Row1.bvow = scale.fcfv;
        result.Row1.bvox = 0.0;
    }

    public static Matrix2x3 CreateScaleFromVector(Vector2 scale)
    {
        Matrix2x3 result;
        Matrix2x3.CreateScaleFromVectorInto(scale, out result);
        return result;
    }

    public static void CreateScaleXYInto(double scaleX, double scaleY, out Matrix2x3 result)
    {
        result.Row0.bvov = scaleX;
        result.Row0.bvow = 0.0;
        result.Row0.bvox = 0.0;
        result.Row1.bvov = 0.0;
        result.Row1.bvow = scaleY;
        result.Row1.bvox = 0.0;
    }

    public static Matrix2x3 CreateScaleXY(double scaleX, double scaleY)
    {
        Matrix2x3 result;
        Matrix2x3.CreateScaleXYInto(scaleX, scaleY, out result);
        return result;
    }

    public static void ScaleInto(ref Matrix2x3 matrix, double factor, out Matrix2x3 result)
    {
        // Unlike the Create factories, this scales the third column too: rows (1, 0, 4) and (0, 1,
        // 6) scaled by 2 become (2, 0, 8) and (0, 2, 12). Each entry reads only its own source
        // before writing, so passing one variable as both matrix and result still gives the scaled
        // values.
        result.Row0.bvov = matrix.Row0.bvov * factor;
        result.Row0.bvow = matrix.Row0.bvow * factor;
        result.Row0.bvox = matrix.Row0.bvox * factor;
        result.Row1.bvov = matrix.Row1.bvov * factor;
        result.Row1.bvow = matrix.Row1.bvow * factor;
        result.Row1.bvox = matrix.Row1.bvox * factor;
    }

    public static Matrix2x3 Scale(Matrix2x3 matrix, double factor)
    {
        Matrix2x3 result;
        Matrix2x3.ScaleInto(ref matrix, factor, out result);
        return result;
    }

    public static void MultiplyTransform2DInto(ref Matrix2x3 left, ref sno right, out Matrix2x2 result)
    {
        double m00 = left.Row0.bvov;
        double m01 = left.Row0.bvow;
        double m02 = left.Row0.bvox;
        double m10 = left.Row1.bvov;
        double m11 = left.Row1.bvow;
        double m12 = left.Row1.bvox;
        double r00 = right.dztw.ektd;
        double r01 = right.dztw.ekte;
        double r10 = right.dztx.ektd;
        double r11 = right.dztx.ekte;
        double r20 = right.dzty.ektd;
        double r21 = right.dzty.ekte;
        // Left is 2×3 and right has three rows (dztw, dztx, dzty) of two entries each. FirstColumn
        // receives the two dot products of left's row 0, and SecondColumn receives those of row 1.
        result.FirstColumn.fcfu = m00 * r00 + m01 * r10 + m02 * r20;
        result.FirstColumn.fcfv = m00 * r01 + m01 * r11 + m02 * r21;
        result.SecondColumn.fcfu = m10 * r00 + m11 * r10 + m12 * r20;
        result.SecondColumn.fcfv = m10 * r01 + m11 * r11 + m12 * r21;
    }

    public static Matrix2x2 MultiplyTransform2D(Matrix2x3 left, sno right)
    {
        Matrix2x2 result;
        Matrix2x3.MultiplyTransform2DInto(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Result entry (i, j) is row i of left dotted with column j of the 3×3 right, whose rows are
    /// cogh, cogi and cogj. For example, Identity times right yields right's cogh and cogi rows.
    /// </summary>
    public static void MultiplyMatrix3Into(ref Matrix2x3 left, ref lhw right, out Matrix2x3 result)
    {
        // All six left entries are copied to locals before any result field is written, so the
        // product stays correct when the same variable is passed as both left and result.
        double m00 = left.Row0.bvov;
        double m01 = left.Row0.bvow;
        double m02 = left.Row0.bvox;
        double m10 = left.Row1.bvov;
        double m11 = left.Row1.bvow;
        double m12 = left.Row1.bvox;
        double r00 = right.cogh.dfwt;
        double r01 = right.cogh.dfwu;
        double r02 = right.cogh.dfwv;
        double r10 = right.cogi.dfwt;
        double r11 = right.cogi.dfwu;
        double r12 = right.cogi.dfwv;
        double r20 = right.cogj.dfwt;
        double r21 = right.cogj.dfwu;
        double r22 = right.cogj.dfwv;
        result.Row0.bvov = m00 * r00 + m01 * r10 + m02 * r20;
        result.Row0.bvow = m00 * r01 + m01 * r11 + m02 * r21;
        result.Row0.bvox = m00 * r02 + m01 * r12 + m02 * r22;
        result.Row1.bvov = m10 * r00 + m11 * r10 + m12 * r20;
        result.Row1.bvow = m10 * r01 + m11 * r11 + m12 * r21;
        result.Row1.bvox = m10 * r02 + m11 * r12 + m12 * r22;
    }

    public static Matrix2x3 MultiplyMatrix3(Matrix2x3 left, lhw right)
    {
        Matrix2x3 result;
        Matrix2x3.MultiplyMatrix3Into(ref left, ref right, out result);
        return result;
    }

    public static void MultiplyMatrix4Into(ref Matrix2x3 left, ref bmh right, out Matrix2x4 result)
    {
        double m00 = left.Row0.bvov;
        double m01 = left.Row0.bvow;
        double m02 = left.Row0.bvox;
        double m10 = left.Row1.bvov;
        double m11 = left.Row1.bvow;
        double m12 = left.Row1.bvox;
        // Right is 3×4 with rows ajxu, ajxv and ajxw. Result row bvgj gets left's row 0 dotted
        // with each of right's four columns, and bvgk gets the same for row 1.
        double r00 = right.ajxu.aywn;
        double r01 = right.ajxu.aywo;
        double r02 = right.ajxu.aywp;
        double r03 = right.ajxu.aywq;
        double r10 = right.ajxv.aywn;
        double r11 = right.ajxv.aywo;
        double r12 = right.ajxv.aywp;
        double r13 = right.ajxv.aywq;
        double r20 = right.ajxw.aywn;
        double r21 = right.ajxw.aywo;
        double r22 = right.ajxw.aywp;
        double r23 = right.ajxw.aywq;
        result.bvgj.eaaa = m00 * r00 + m01 * r10 + m02 * r20;
        result.bvgj.eaab = m00 * r01 + m01 * r11 + m02 * r21;
        result.bvgj.eaac = m00 * r02 + m01 * r12 + m02 * r22;
        result.bvgj.eaad = m00 * r03 + m01 * r13 + m02 * r23;
        result.bvgk.eaaa = m10 * r00 + m11 * r10 + m12 * r20;
        result.bvgk.eaab = m10 * r01 + m11 * r11 + m12 * r21;
        result.bvgk.eaac = m10 * r02 + m11 * r12 + m12 * r22;
        result.bvgk.eaad = m10 * r03 + m11 * r13 + m12 * r23;
    }

    public static Matrix2x4 MultiplyMatrix4(Matrix2x3 left, bmh right)
    {
        Matrix2x4 result;
        Matrix2x3.MultiplyMatrix4Into(ref left, ref right, out result);
        return result;
    }

    public static void AddInto(ref Matrix2x3 left, ref Matrix2x3 right, out Matrix2x3 result)
    {
        // Element-wise: each result entry depends only on the same-position inputs, so left, right
        // and result may be the same variable.
        result.Row0.bvov = left.Row0.bvov + right.Row0.bvov;
        result.Row0.bvow = left.Row0.bvow + right.Row0.bvow;
        result.Row0.bvox = left.Row0.bvox + right.Row0.bvox;
        result.Row1.bvov = left.Row1.bvov + right.Row1.bvov;
        result.Row1.bvow = left.Row1.bvow + right.Row1.bvow;
        result.Row1.bvox = left.Row1.bvox + right.Row1.bvox;
    }

    public static Matrix2x3 Add(Matrix2x3 left, Matrix2x3 right)
    {
        Matrix2x3 result;
        Matrix2x3.AddInto(ref left, ref right, out result);
        return result;
    }

    public static void SubtractInto(ref Matrix2x3 left, ref Matrix2x3 right, out Matrix2x3 result)
    {
        result.Row0.bvov = left.Row0.bvov - right.Row0.bvov;
        result.Row0.bvow = left.Row0.bvow - right.Row0.bvow;
        result.Row0.bvox = left.Row0.bvox - right.Row0.bvox;
        result.Row1.bvov = left.Row1.bvov - right.Row1.bvov;
        result.Row1.bvow = left.Row1.bvow - right.Row1.bvow;
        result.Row1.bvox = left.Row1.bvox - right.Row1.bvox;
    }

    public static Matrix2x3 Subtract(Matrix2x3 left, Matrix2x3 right)
    {
        Matrix2x3 result;
        Matrix2x3.SubtractInto(ref left, ref right, out result);
        return result;
    }

    public static void ToComponents(ref Matrix2x3 matrix, out wcv components)
    {
        // Splits the matrix into its three columns: esfg gets column 0, esfh column 1 and esfi
        // column 2, each as (row 0, row 1).
        components.esfg.fcfu = matrix.Row0.bvov;
        components.esfg.fcfv = matrix.Row1.bvov;
        components.esfh.fcfu = matrix.Row0.bvow;
        components.esfh.fcfv = matrix.Row1.bvow;
        components.esfi.fcfu = matrix.Row0.bvox;
        components.esfi.fcfv = matrix.Row1.bvox;
    }

    public static wcv ToComponents(Matrix2x3 matrix)
    {
        wcv components;
        Matrix2x3.ToComponents(ref matrix, out components);
        return components;
    }

    /// <summary>
    /// Both operand orders call Scale, which scales all six entries.
    /// </summary>
    public static Matrix2x3 operator *(double left, Matrix2x3 right)
    {
        return Matrix2x3.Scale(right, left);
    }

    public static Matrix2x3 operator *(Matrix2x3 left, double right)
    {
        return Matrix2x3.Scale(left, right);
    }

    public static Matrix2x2 operator *(Matrix2x3 left, sno right)
    {
        return Matrix2x3.MultiplyTransform2D(left, right);
    }

    public static Matrix2x3 operator *(Matrix2x3 left, lhw right)
    {
        return Matrix2x3.MultiplyMatrix3(left, right);
    }

    public static Matrix2x4 operator *(Matrix2x3 left, bmh right)
    {
        return Matrix2x3.MultiplyMatrix4(left, right);
    }

    public static Matrix2x3 operator +(Matrix2x3 left, Matrix2x3 right)
    {
        return Matrix2x3.Add(left, right);
    }

    public static Matrix2x3 operator -(Matrix2x3 left, Matrix2x3 right)
    {
        return Matrix2x3.Subtract(left, right);
    }

    public static bool operator ==(Matrix2x3 left, Matrix2x3 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Matrix2x3 left, Matrix2x3 right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        // The text comes from a StringTable format string with Row0 and Row1 as arguments 0 and 1,
        // so it depends on hvw's ToString.
        return string.Format(StringTable.cgza(1246031965), (object)this.Row0, (object)this.Row1);
    }

    public override int GetHashCode()
    {
        // Row0's hash is multiplied by 397 before the XOR with Row1's hash, so swapping the two
        // rows generally changes the result.
        return this.Row0.GetHashCode() * 397 ^ this.Row1.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // Returns false for null and for any other type; only a boxed Matrix2x3 is unboxed and
        // compared row by row.
        if (!(obj is Matrix2x3))
        {
            return false;
        }
        return this.Equals((Matrix2x3)obj);
    }

    public bool Equals(Matrix2x3 other)
    {
        // Both rows are compared with hvw's == operator; the == and != operators above also reach
        // it through this method.
        return this.Row0 == other.Row0 && this.Row1 == other.Row1;
    }
}
