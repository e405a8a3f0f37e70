using System;
using System.Diagnostics;

/// <summary>
/// A linear transformation of a 3D vector.
/// </summary>
internal struct AffineMatrix : IEquatable<AffineMatrix>
{
    /// <summary>
    /// Top row of the matrix.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector33 Row0;

    /// <summary>
    /// Bottom row of the matrix.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector33 Row1;

    /// <summary>
    /// A 2x3 matrix stored as two rows of three floats.
    /// </summary>
    public AffineMatrix(Vector33 row0, Vector33 row1)
    {
        this.Row0 = row0;
        this.Row1 = row1;
    }

    public AffineMatrix(float x0, float x1, float x2,
                      float y0, float y1, float y2)
    {
        this.Row0 = new Vector33(x0, x1, x2);
        this.Row1 = new Vector33(y0, y1, y2);
    }

    /// <summary>
    /// a <see cref="AffineMatrix"/> instance that is an identity matrix (1s on the main diagonal, 0s elsewhere).
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly AffineMatrix Identity = new AffineMatrix(1f, 0f, 0f, 0f, 1f, 0f);

    public Vector2 GetColumnX()
    {
        return new Vector2(Row0.evhq, Row1.evhq);
    }

    public void SetColumnX(Vector2 val)
    {
        Row0.evhq = val.X;
        Row1.evhq = val.Y;
    }

    public Vector2 GetColumnY()
    {
        return new Vector2(Row0.evhr, Row1.evhr);
    }

    public void SetColumnY(Vector2 val)
    {
        Row0.evhr = val.X;
        Row1.evhr = val.Y;
    }

    public Vector2 GetColumnZ()
    {
        return new Vector2(Row0.evhs, Row1.evhs);
    }

    public void SetColumnZ(Vector2 val)
    {
        Row0.evhs = val.X;
        Row1.evhs = val.Y;
    }

    /// <summary>
    /// First row, first column of the matrix.
    /// </summary>
    public float GetM11()
    {
        return Row0.evhq;
    }

    public void SetM11(float val)
    {
        Row0.evhq = val;
    }

    /// <summary>
    /// First row, second column of the matrix.
    /// </summary>
    public float GetM12()
    {
        return Row0.evhr;
    }

    public void SetM12(float val)
    {
        Row0.evhr = val;
    }

    /// <summary>
    /// First row, third column of the matrix.
    /// </summary>
    public float GetM13()
    {
        return Row0.evhs;
    }

    public void SetM13(float val)
    {
        Row0.evhs = val;
    }

    /// <summary>
    /// Second row, first column of the matrix.
    /// </summary>
    public float GetM21()
    {
        return Row1.evhq;
    }

    public void SetM21(float val)
    {
        Row1.evhq = val;
    }

    /// <summary>
    /// Second row, second column of the matrix.
    /// </summary>
    public float GetM22()
    {
        return Row1.evhr;
    }

    public void SetM22(float val)
    {
        Row1.evhr = val;
    }

    /// <summary>
    /// Second row, third column of the matrix.
    /// </summary>
    public float GetM23()
    {
        return Row1.evhs;
    }

    public void SetM23(float val)
    {
        Row1.evhs = val;
    }

    public Vector2 GetDiagonal()
    {
        return new Vector2(Row0.evhq, Row1.evhr);
    }

    public void SetDiagonal(Vector2 val)
    {
        Row0.evhq = val.X;
        Row1.evhr = val.Y;
    }

    /// <summary>
    /// The sum of the main diagonal.
    /// </summary>
    public float GetTrace()
    {
        return this.Row0.evhq + this.Row1.evhr;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float this[int row, int column]
    {
        get
        {
            if (row == 0)
                return this.Row0[column];
            else if (row == 1)
                return this.Row1[column];
            else
                throw new IndexOutOfRangeException("You tried to access this matrix at: (" + row + ", " + column + ")");
        }
        set
        {
            if (row == 0)
                this.Row0[column] = value;
            else if (row == 1)
                this.Row1[column] = value;
            else
                throw new IndexOutOfRangeException("You tried to set this matrix at: (" + row + ", " + column + ")");
        }
    }

    /// <summary>
    /// Build a rotation matrix.
    /// </summary>
    public static void FillRotation(float angle, out AffineMatrix res)
    {
        var cos = (float)System.Math.Cos(angle);
        var sin = (float)System.Math.Sin(angle);

        // Row 0 is (cos, sin, 0) and row 1 is (-sin, cos, 0); for angle pi/2 that gives (0, 1, 0)
        // and (-1, 0, 0). The angle is in radians.
        res.Row0.evhq = cos;
        res.Row0.evhr = sin;
        res.Row0.evhs = 0.0f;
        res.Row1.evhq = -sin;
        res.Row1.evhr = cos;
        res.Row1.evhs = 0.0f;
    }

    /// <summary>
    /// Build a rotation matrix.
    /// </summary>
    public static AffineMatrix CreateRotation(float angle)
    {
        AffineMatrix res;
        FillRotation(angle, out res);
        return res;
    }

    /// <summary>
    /// Build a scaling matrix.
    /// </summary>
    public static void FillScale(float s, out AffineMatrix res)
    {
        res.Row0.evhq = s;
        res.Row0.evhr = 0;
        res.Row0.evhs = 0;
        res.Row1.evhq = 0;
        res.Row1.evhr = s;
        res.Row1.evhs = 0;
    }

    /// <summary>
    /// Build a scaling matrix.
    /// </summary>
    public static AffineMatrix CreateScale(float scale)
    {
        AffineMatrix res;
        FillScale(scale, out res);
        return res;
    }

    /// <summary>
    /// Build a scaling matrix.
    /// </summary>
    public static void FillTranslation(Vector2 scale, out AffineMatrix res)
    {
        // Puts X and Y on the diagonal and zero in the third column, the same layout as a per-axis
        // scale.
        res.Row0.evhq = scale.X;
        res.Row0.evhr = 0;
        res.Row0.evhs = 0;
        res.Row1.evhq = 0;
        res.Row1.evhr = scale.Y;
        res.Row1.evhs = 0;
    }

    /// <summary>
    /// Build a scaling matrix.
    /// </summary>
    public static AffineMatrix CreateTranslation(Vector2 scale)
    {
        AffineMatrix res;
        FillTranslation(scale, out res);
        return res;
    }

    /// <summary>
    /// Build a scaling matrix.
    /// </summary>
    public static void FillTranslationXY(float x, float y, out AffineMatrix res)
    {
        // Same layout as FillTranslation: x and y go on the diagonal, and the third column stays
        // zero.
        res.Row0.evhq = x;
        res.Row0.evhr = 0;
        res.Row0.evhs = 0;
        res.Row1.evhq = 0;
        res.Row1.evhr = y;
        res.Row1.evhs = 0;
    }

    /// <summary>
    /// Build a scaling matrix.
    /// </summary>
    public static AffineMatrix CreateTranslationXY(float x, float y)
    {
        AffineMatrix res;
        FillTranslationXY(x, y, out res);
        return res;
    }

    /// <summary>
    /// Scale a matrix.
    /// </summary>
    public static void FillScaled(ref AffineMatrix left, float right, out AffineMatrix res)
    {
        // Each of the six entries is multiplied by the same factor.
        res.Row0.evhq = left.Row0.evhq * right;
        res.Row0.evhr = left.Row0.evhr * right;
        res.Row0.evhs = left.Row0.evhs * right;
        res.Row1.evhq = left.Row1.evhq * right;
        res.Row1.evhr = left.Row1.evhr * right;
        res.Row1.evhs = left.Row1.evhs * right;
    }

    /// <summary>
    /// Scale a matrix.
    /// </summary>
    public static AffineMatrix Scaled(AffineMatrix left, float right)
    {
        AffineMatrix res;
        FillScaled(ref left, right, out res);
        return res;
    }

    /// <summary>
    /// Multiply by a 3 by 2 matrix.
    /// </summary>
    public static void FillMultiplyKpv(ref AffineMatrix left, ref Matrix3x22 right, out Matrix2x2 result)
    {
        float lx = left.Row0.evhq, ly = left.Row0.evhr, lz = left.Row0.evhs,
            lw = left.Row1.evhq, rw = left.Row1.evhr, rh = left.Row1.evhs;

        float rx = right.clal.X, ry = right.clal.Y,
            rz = right.clam.X, rw0 = right.clam.Y,
            rh0 = right.clan.X, rh1 = right.clan.Y;

        // A 2x3 times a 3x2 gives a 2x2: each entry is a row of left dotted with a column of
        // right.
        result.bzgk.X = lx * rx + ly * rz + lz * rh0;
        result.bzgk.Y = lx * ry + ly * rw0 + lz * rh1;
        result.bzgl.X = lw * rx + rw * rz + rh * rh0;
        result.bzgl.Y = lw * ry + rw * rw0 + rh * rh1;
    }

    /// <summary>
    /// Multiply by a 3 by 2 matrix.
    /// </summary>
    public static Matrix2x2 MultiplyKpv(AffineMatrix left, Matrix3x22 right)
    {
        Matrix2x2 result;
        FillMultiplyKpv(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Multiply two matrices.
    /// </summary>
    public static void FillMultiplyObb(ref AffineMatrix left, ref Matrix3x32 right, out AffineMatrix result)
    {
        float lx = left.Row0.evhq, ly = left.Row0.evhr, lz = left.Row0.evhs,
            lw = left.Row1.evhq, rw = left.Row1.evhr, rh = left.Row1.evhs;

        float rx = right.Row0.evhq, ry = right.Row0.evhr, rz = right.Row0.evhs,
            rw0 = right.Row1.evhq, rw1 = right.Row1.evhr, rw2 = right.Row1.evhs,
            rh0 = right.Row2.evhq, rh1 = right.Row2.evhr, rh2 = right.Row2.evhs;

        // The result stays 2x3 because right is 3x3: each row of left is dotted with each of
        // right's three columns.
        result.Row0.evhq = lx * rx + ly * rw0 + lz * rh0;
        result.Row0.evhr = lx * ry + ly * rw1 + lz * rh1;
        result.Row0.evhs = lx * rz + ly * rw2 + lz * rh2;
        result.Row1.evhq = lw * rx + rw * rw0 + rh * rh0;
        result.Row1.evhr = lw * ry + rw * rw1 + rh * rh1;
        result.Row1.evhs = lw * rz + rw * rw2 + rh * rh2;
    }

    /// <summary>
    /// Multiply two matrices.
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static AffineMatrix MultiplyObb(AffineMatrix left, Matrix3x32 right)
    {
        AffineMatrix result;
        FillMultiplyObb(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Multiply by a 3 by 4 matrix.
    /// </summary>
    public static void FillMultiplyRrq(ref AffineMatrix left, ref Matrix3x4 right, out Matrix2x4 result)
    {
        float lx = left.Row0.evhq, ly = left.Row0.evhr, lz = left.Row0.evhs,
            lw = left.Row1.evhq, rw = left.Row1.evhr, rh = left.Row1.evhs;

        float rx = right.dtnq.bnle, ry = right.dtnq.bnlf, rz = right.dtnq.bnlg, rw0 = right.dtnq.bnlh,
            rw1 = right.dtnr.bnle, rw2 = right.dtnr.bnlf, rw3 = right.dtnr.bnlg, rw4 = right.dtnr.bnlh,
            rh0 = right.dtns.bnle, rh1 = right.dtns.bnlf, rh2 = right.dtns.bnlg, rh3 = right.dtns.bnlh;

        // A 2x3 times a 3x4 gives a 2x4; the four result columns come from right's four components
        // per row.
        result.Row0.bnle = lx * rx + ly * rw1 + lz * rh0;
        result.Row0.bnlf = lx * ry + ly * rw2 + lz * rh1;
        result.Row0.bnlg = lx * rz + ly * rw3 + lz * rh2;
        result.Row0.bnlh = lx * rw0 + ly * rw4 + lz * rh3;
        result.Row1.bnle = lw * rx + rw * rw1 + rh * rh0;
        result.Row1.bnlf = lw * ry + rw * rw2 + rh * rh1;
        result.Row1.bnlg = lw * rz + rw * rw3 + rh * rh2;
        result.Row1.bnlh = lw * rw0 + rw * rw4 + rh * rh3;
    }

    /// <summary>
    /// Multiply by a 3 by 4 matrix.
    /// </summary>
    public static Matrix2x4 MultiplyRrq(AffineMatrix left, Matrix3x4 right)
    {
        Matrix2x4 result;
        FillMultiplyRrq(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Add two matrices.
    /// </summary>
    public static void FillSum(ref AffineMatrix left, ref AffineMatrix right, out AffineMatrix result)
    {
        result.Row0.evhq = left.Row0.evhq + right.Row0.evhq;
        result.Row0.evhr = left.Row0.evhr + right.Row0.evhr;
        result.Row0.evhs = left.Row0.evhs + right.Row0.evhs;
        result.Row1.evhq = left.Row1.evhq + right.Row1.evhq;
        result.Row1.evhr = left.Row1.evhr + right.Row1.evhr;
        result.Row1.evhs = left.Row1.evhs + right.Row1.evhs;
    }

    /// <summary>
    /// Add two matrices.
    /// </summary>
    public static AffineMatrix Add(AffineMatrix left, AffineMatrix right)
    {
        AffineMatrix result;
        FillSum(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Subtract one matrix to another.
    /// </summary>
    public static void FillDifference(ref AffineMatrix left, ref AffineMatrix right, out AffineMatrix result)
    {
        result.Row0.evhq = left.Row0.evhq - right.Row0.evhq;
        result.Row0.evhr = left.Row0.evhr - right.Row0.evhr;
        result.Row0.evhs = left.Row0.evhs - right.Row0.evhs;
        result.Row1.evhq = left.Row1.evhq - right.Row1.evhq;
        result.Row1.evhr = left.Row1.evhr - right.Row1.evhr;
        result.Row1.evhs = left.Row1.evhs - right.Row1.evhs;
    }

    /// <summary>
    /// Subtract one matrix to another.
    /// </summary>
    public static AffineMatrix Subtract(AffineMatrix left, AffineMatrix right)
    {
        AffineMatrix result;
        FillDifference(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Transpose a 2 by 3 matrix into a 3 by 2 matrix.
    /// </summary>
    public static void FillKpv(ref AffineMatrix umat, out Matrix3x22 result)
    {
        // Column j of the source becomes row j of the 3x2 result.
        result.clal.X = umat.Row0.evhq;
        result.clal.Y = umat.Row1.evhq;
        result.clam.X = umat.Row0.evhr;
        result.clam.Y = umat.Row1.evhr;
        result.clan.X = umat.Row0.evhs;
        result.clan.Y = umat.Row1.evhs;
    }

    /// <summary>
    /// Transpose a 2 by 3 matrix into a 3 by 2 matrix.
    /// </summary>
    public static Matrix3x22 ToKpv(AffineMatrix umat)
    {
        Matrix3x22 result;
        FillKpv(ref umat, out result);
        return result;
    }

    /// <summary>
    /// Scale a matrix.
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static AffineMatrix operator *(float left, AffineMatrix right)
    {
        // Scalar times matrix and matrix times scalar both scale every entry.
        return Scaled(right, left);
    }

    /// <summary>
    /// Scale a matrix.
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static AffineMatrix operator *(AffineMatrix left, float right)
    {
        return Scaled(left, right);
    }

    /// <summary>
    /// Multiply by a 3 by 2 matrix.
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static Matrix2x2 operator *(AffineMatrix left, Matrix3x22 right)
    {
        return MultiplyKpv(left, right);
    }

    /// <summary>
    /// Multiply two matrices.
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static AffineMatrix operator *(AffineMatrix left, Matrix3x32 right)
    {
        return MultiplyObb(left, right);
    }

    /// <summary>
    /// Multiply by a 3 by 4 matrix.
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static Matrix2x4 operator *(AffineMatrix left, Matrix3x4 right)
    {
        return MultiplyRrq(left, right);
    }

    /// <summary>
    /// Add matrices.
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static AffineMatrix operator +(AffineMatrix left, AffineMatrix right)
    {
        return Add(left, right);
    }

    /// <summary>
    /// Subtract one matrix to another.
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static AffineMatrix operator -(AffineMatrix left, AffineMatrix right)
    {
        return Subtract(left, right);
    }

    /// <summary>
    /// Are the matrices equal?
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static bool operator ==(AffineMatrix left, AffineMatrix right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Are the matrices unequal?
    /// </summary>
    /// <param name="left">left operand.</param>
    /// <param name="right">right operand.</param>
    /// <returns>result of operation.</returns>
    public static bool operator !=(AffineMatrix left, AffineMatrix right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Returns a representation of this <see cref="AffineMatrix" />.
    /// </summary>
    public override string ToString()
    {
        return string.Format("({0}, {1})", this.Row0, this.Row1);
    }

    /// <summary>
    /// Returns the hashcode for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        // Multiplies by 397 before the XOR so swapped rows usually hash differently.
        return this.Row0.GetHashCode() * 397 ^ this.Row1.GetHashCode();
    }

    public override bool Equals(object other)
    {
        if (!(other is AffineMatrix))
            return false;
        return this.Equals((AffineMatrix)other);
    }

    public bool Equals(AffineMatrix other)
    {
        // Equality compares the rows with the row type's == operator, with no tolerance for
        // rounding.
        return this.Row0 == other.Row0 && this.Row1 == other.Row1;
    }
}
