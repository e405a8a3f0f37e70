/*
 * Stores a 3D affine transform as four rows of three doubles. Row0 to Row2 hold the linear part
 * and Row3 the translation, and a point is used as the row vector (x, y, z, 1) multiplied from the
 * left. Static builders fill every element of their result for axis rotations, quaternions,
 * translations and scales. Most by-value overloads copy their arguments and forward to a ref/out
 * overload. Concatenate, ScaleBy, Add, Subtract and Transform back the operators, Invert backs
 * InvertInPlace, and equality compares the four rows pairwise.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct AffineMatrix3 : IEquatable<AffineMatrix3>
{
    /// <summary>
    /// Row0, Row1 and Row2 are where the unit X, Y and Z axes land under this row-vector layout,
    /// and Row3 is the offset added to every point. The fields are public and mutable, and the
    /// element accessors and indexer write straight into them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector32 Row0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector32 Row1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector32 Row2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector32 Row3;

    public AffineMatrix3(Vector32 row0, Vector32 row1, Vector32 row2, Vector32 row3)
    {
        Row0 = row0;
        Row1 = row1;
        Row2 = row2;
        Row3 = row3;
    }

    /// <summary>
    /// Arguments are in row-major order: mIJ goes to row I, component J, so m30, m31 and m32 give
    /// the translation.
    /// </summary>
    public AffineMatrix3(double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22, double m30, double m31, double m32)
    {
        Row0 = new Vector32(m00, m01, m02);
        Row1 = new Vector32(m10, m11, m12);
        Row2 = new Vector32(m20, m21, m22);
        Row3 = new Vector32(m30, m31, m32);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static AffineMatrix3 Zero = new AffineMatrix3(Vector32.Zero, Vector32.Zero, Vector32.Zero, Vector32.Zero);

    /// <summary>
    /// Reads component X down all four rows, so the fourth value of the returned column comes from
    /// the translation row; GetColumn1 and GetColumn2 do the same for Y and Z.
    /// </summary>
    public Vector43 GetColumn0()
    {
        return new Vector43(Row0.X, Row1.X, Row2.X, Row3.X);
    }

    public Vector43 GetColumn1()
    {
        return new Vector43(Row0.Y, Row1.Y, Row2.Y, Row3.Y);
    }

    public Vector43 GetColumn2()
    {
        return new Vector43(Row0.Z, Row1.Z, Row2.Z, Row3.Z);
    }

    public double GetElement00()
    {
        return Row0.X;
    }

    public void SetElement00(double value)
    {
        Row0.X = value;
    }

    public double GetElement01()
    {
        return Row0.Y;
    }

    public void SetElement01(double value)
    {
        Row0.Y = value;
    }

    public double GetElement02()
    {
        return Row0.Z;
    }

    public void SetElement02(double value)
    {
        Row0.Z = value;
    }

    public double GetElement10()
    {
        return Row1.X;
    }

    public void SetElement10(double value)
    {
        Row1.X = value;
    }

    public double GetElement11()
    {
        return Row1.Y;
    }

    public void SetElement11(double value)
    {
        Row1.Y = value;
    }

    public double GetElement12()
    {
        return Row1.Z;
    }

    public void SetElement12(double value)
    {
        Row1.Z = value;
    }

    public double GetElement20()
    {
        return Row2.X;
    }

    public void SetElement20(double value)
    {
        Row2.X = value;
    }

    public double GetElement21()
    {
        return Row2.Y;
    }

    public void SetElement21(double value)
    {
        Row2.Y = value;
    }

    public double GetElement22()
    {
        return Row2.Z;
    }

    public void SetElement22(double value)
    {
        Row2.Z = value;
    }

    public double GetElement30()
    {
        return Row3.X;
    }

    public void SetElement30(double value)
    {
        Row3.X = value;
    }

    public double GetElement31()
    {
        return Row3.Y;
    }

    public void SetElement31(double value)
    {
        Row3.Y = value;
    }

    public double GetElement32()
    {
        return Row3.Z;
    }

    public void SetElement32(double value)
    {
        Row3.Z = value;
    }

    public Vector32 GetDiagonal()
    {
        return new Vector32(Row0.X, Row1.Y, Row2.Z);
    }

    public void SetDiagonal(Vector32 diagonal)
    {
        Row0.X = diagonal.X;
        Row1.Y = diagonal.Y;
        Row2.Z = diagonal.Z;
    }

    /// <summary>
    /// Sums only the 3x3 diagonal and ignores the translation row. For example,
    /// CreateUniformScale(2) gives 6, and any pure translation gives 3.
    /// </summary>
    public double Trace()
    {
        return Row0.X + Row1.Y + Row2.Z;
    }

    /// <summary>
    /// Selects the row from 0 to 3 and passes the column to that row's own Vector32 indexer, so the
    /// column's range is checked there. A row outside 0..3 throws IndexOutOfRangeException, with a
    /// message built from string-table pieces around the row and column values.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double this[int row, int column]
    {
        get
        {
            if (row == 0)
                return Row0[column];
            if (row == 1)
                return Row1[column];
            if (row == 2)
                return Row2[column];
            if (row == 3)
                return Row3[column];
            throw new IndexOutOfRangeException(string.Concat(new object[] { StringTable2.Lookup(-2077893635), row, StringTable2.Lookup(-2076844183), column, StringTable2.Lookup(-2076844136) }));
        }
        set
        {
            if (row == 0)
            {
                Row0[column] = value;
                return;
            }
            if (row == 1)
            {
                Row1[column] = value;
                return;
            }
            if (row == 2)
            {
                Row2[column] = value;
                return;
            }
            if (row == 3)
            {
                Row3[column] = value;
                return;
            }
            throw new IndexOutOfRangeException(string.Concat(new object[] { StringTable2.Lookup(-2077894135), row, StringTable2.Lookup(-2076844183), column, StringTable2.Lookup(-2076844136) }));
        }
    }

    /// <summary>
    /// Replaces this value with the result of Invert, so the same precondition on the columns holds
    /// here.
    /// </summary>
    public void InvertInPlace()
    {
        this = Invert(this);
    }

    /// <summary>
    /// Axis-angle rotation. The axis is normalized first, so only its direction matters. The angle
    /// is negated so that the rows hold the transpose of the usual column-vector matrix, which
    /// rotates row vectors by +angle. Example: axis (0,0,1) and angle pi/2 give cos 0 and sin -1,
    /// so Row0 = (0,1,0) and Row1 = (-1,0,0). The point (1,0,0) then maps to (0,1,0), the same as
    /// with CreateRotationZ(pi/2). Row3 is zero, so the origin stays fixed.
    /// </summary>
    public static void CreateAxisRotation(Vector32 axis, double angle, out AffineMatrix3 result)
    {
        axis.Normalize();
        double x = axis.X;
        double y = axis.Y;
        double z = axis.Z;
        double cos = Math.Cos(-angle);
        double sin = Math.Sin(-angle);
        double oneMinusCos = 1d - cos;

        double xx = oneMinusCos * x * x;
        double xy = oneMinusCos * x * y;
        double xz = oneMinusCos * x * z;
        double yy = oneMinusCos * y * y;
        double yz = oneMinusCos * y * z;
        double zz = oneMinusCos * z * z;
        double sinX = sin * x;
        double sinY = sin * y;
        double sinZ = sin * z;

        result.Row0.X = xx + cos;
        result.Row0.Y = xy - sinZ;
        result.Row0.Z = xz + sinY;
        result.Row1.X = xy + sinZ;
        result.Row1.Y = yy + cos;
        result.Row1.Z = yz - sinX;
        result.Row2.X = xz - sinY;
        result.Row2.Y = yz + sinX;
        result.Row2.Z = zz + cos;
        result.Row3.X = 0d;
        result.Row3.Y = 0d;
        result.Row3.Z = 0d;
    }

    public static AffineMatrix3 CreateAxisRotation(Vector32 axis, double angle)
    {
        AffineMatrix3 result;
        CreateAxisRotation(axis, angle, out result);
        return result;
    }

    /// <summary>
    /// Uses doubled components (x2 = 2x and so on) so that each matrix term needs one product. The
    /// formula is a pure rotation only for a unit quaternion, and nothing is normalized here.
    /// Example: X = Y = Z = 0 with W = 1 yields the identity 3x3 part and a zero translation.
    /// </summary>
    public static void CreateFromQuaternion(ref Quaternion quaternion, out AffineMatrix3 result)
    {
        double x = quaternion.X;
        double y = quaternion.Y;
        double z = quaternion.Z;
        double w = quaternion.GetW();

        double x2 = 2d * x;
        double y2 = 2d * y;
        double z2 = 2d * z;
        double xx = x2 * x;
        double yy = y2 * y;
        double zz = z2 * z;
        double xy = x2 * y;
        double xz = x2 * z;
        double yz = y2 * z;
        double wx = w * x2;
        double wy = w * y2;
        double wz = w * z2;

        result.Row0.X = 1d - yy - zz;
        result.Row0.Y = xy - wz;
        result.Row0.Z = xz + wy;
        result.Row1.X = xy + wz;
        result.Row1.Y = 1d - xx - zz;
        result.Row1.Z = yz - wx;
        result.Row2.X = xz - wy;
        result.Row2.Y = yz + wx;
        result.Row2.Z = 1d - xx - yy;
        result.Row3.X = 0d;
        result.Row3.Y = 0d;
        result.Row3.Z = 0d;
    }

    public static AffineMatrix3 CreateFromQuaternion(Quaternion quaternion)
    {
        AffineMatrix3 result;
        CreateFromQuaternion(ref quaternion, out result);
        return result;
    }

    /// <summary>
    /// Sine sits in Row1.Z and minus sine in Row2.Y, so the row vector (0,1,0) maps to (0, cos,
    /// sin). At angle pi/2 the Y axis turns into Z.
    /// </summary>
    public static void CreateRotationX(double angle, out AffineMatrix3 result)
    {
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);
        result.Row0.X = 1d;
        result.Row0.Y = 0d;
        result.Row0.Z = 0d;
        result.Row1.X = 0d;
        result.Row1.Y = cos;
        result.Row1.Z = sin;
        result.Row2.X = 0d;
        result.Row2.Y = -sin;
        result.Row2.Z = cos;
        result.Row3.X = 0d;
        result.Row3.Y = 0d;
        result.Row3.Z = 0d;
    }

    public static AffineMatrix3 CreateRotationX(double angle)
    {
        AffineMatrix3 result;
        CreateRotationX(angle, out result);
        return result;
    }

    /// <summary>
    /// Row2 = (sin, 0, cos) and Row0 = (cos, 0, -sin), so at pi/2 the Z axis turns into X and X
    /// turns into -Z.
    /// </summary>
    public static void CreateRotationY(double angle, out AffineMatrix3 result)
    {
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);
        result.Row0.X = cos;
        result.Row0.Y = 0d;
        result.Row0.Z = -sin;
        result.Row1.X = 0d;
        result.Row1.Y = 1d;
        result.Row1.Z = 0d;
        result.Row2.X = sin;
        result.Row2.Y = 0d;
        result.Row2.Z = cos;
        result.Row3.X = 0d;
        result.Row3.Y = 0d;
        result.Row3.Z = 0d;
    }

    public static AffineMatrix3 CreateRotationY(double angle)
    {
        AffineMatrix3 result;
        CreateRotationY(angle, out result);
        return result;
    }

    /// <summary>
    /// Row0 = (cos, sin, 0), so at pi/2 the X axis turns into Y and Y turns into -X.
    /// </summary>
    public static void CreateRotationZ(double angle, out AffineMatrix3 result)
    {
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);
        result.Row0.X = cos;
        result.Row0.Y = sin;
        result.Row0.Z = 0d;
        result.Row1.X = -sin;
        result.Row1.Y = cos;
        result.Row1.Z = 0d;
        result.Row2.X = 0d;
        result.Row2.Y = 0d;
        result.Row2.Z = 1d;
        result.Row3.X = 0d;
        result.Row3.Y = 0d;
        result.Row3.Z = 0d;
    }

    public static AffineMatrix3 CreateRotationZ(double angle)
    {
        AffineMatrix3 result;
        CreateRotationZ(angle, out result);
        return result;
    }

    /// <summary>
    /// The 3x3 part is the identity, so multiplying (x0, y0, z0, 1) by this matrix only adds (x, y,
    /// z).
    /// </summary>
    public static void CreateTranslation(double x, double y, double z, out AffineMatrix3 result)
    {
        result.Row0.X = 1d;
        result.Row0.Y = 0d;
        result.Row0.Z = 0d;
        result.Row1.X = 0d;
        result.Row1.Y = 1d;
        result.Row1.Z = 0d;
        result.Row2.X = 0d;
        result.Row2.Y = 0d;
        result.Row2.Z = 1d;
        result.Row3.X = x;
        result.Row3.Y = y;
        result.Row3.Z = z;
    }

    public static void CreateTranslation(ref Vector32 translation, out AffineMatrix3 result)
    {
        result.Row0.X = 1d;
        result.Row0.Y = 0d;
        result.Row0.Z = 0d;
        result.Row1.X = 0d;
        result.Row1.Y = 1d;
        result.Row1.Z = 0d;
        result.Row2.X = 0d;
        result.Row2.Y = 0d;
        result.Row2.Z = 1d;
        result.Row3.X = translation.X;
        result.Row3.Y = translation.Y;
        result.Row3.Z = translation.Z;
    }

    public static AffineMatrix3 CreateTranslation(double x, double y, double z)
    {
        AffineMatrix3 result;
        CreateTranslation(x, y, z, out result);
        return result;
    }

    public static AffineMatrix3 CreateTranslation(Vector32 translation)
    {
        AffineMatrix3 result;
        CreateTranslation(translation.X, translation.Y, translation.Z, out result);
        return result;
    }

    public static AffineMatrix3 CreateUniformScale(double scale)
    {
        return CreateScale(scale, scale, scale);
    }

    public static AffineMatrix3 CreateScale(Vector32 scale)
    {
        return CreateScale(scale.X, scale.Y, scale.Z);
    }

    /// <summary>
    /// Sets a diagonal scale with zero translation. A zero factor gives a column of length zero,
    /// which Invert then divides by.
    /// </summary>
    public static AffineMatrix3 CreateScale(double x, double y, double z)
    {
        AffineMatrix3 result = default;
        result.Row0.X = x;
        result.Row0.Y = 0d;
        result.Row0.Z = 0d;
        result.Row1.X = 0d;
        result.Row1.Y = y;
        result.Row1.Z = 0d;
        result.Row2.X = 0d;
        result.Row2.Y = 0d;
        result.Row2.Z = z;
        result.Row3.X = 0d;
        result.Row3.Y = 0d;
        result.Row3.Z = 0d;
        return result;
    }

    public static Matrix4x43 Transform(AffineMatrix3 matrix, Transform3D transform)
    {
        Matrix4x43 result;
        Transform(ref matrix, ref transform, out result);
        return result;
    }

    /// <summary>
    /// Multiplies this 4x3 matrix by the 3x4 matrix made of the transform's three four-component
    /// rows, giving a 4x4 result. Element (i, j) is row i of this matrix dotted with column j of
    /// the transform. Row3 is multiplied like the other rows, with nothing added, so the
    /// translation row goes through the same linear step.
    /// </summary>
    public static void Transform(ref AffineMatrix3 matrix, ref Transform3D transform, out Matrix4x43 result)
    {
        Vector43 t0 = transform.Row0;
        Vector43 t1 = transform.Row1;
        Vector43 t2 = transform.Row2;

        result.Row0.X = matrix.Row0.X * t0.X + matrix.Row0.Y * t1.X + matrix.Row0.Z * t2.X;
        result.Row0.Y = matrix.Row0.X * t0.Y + matrix.Row0.Y * t1.Y + matrix.Row0.Z * t2.Y;
        result.Row0.Z = matrix.Row0.X * t0.Z + matrix.Row0.Y * t1.Z + matrix.Row0.Z * t2.Z;
        result.Row0.W = matrix.Row0.X * t0.W + matrix.Row0.Y * t1.W + matrix.Row0.Z * t2.W;

        result.Row1.X = matrix.Row1.X * t0.X + matrix.Row1.Y * t1.X + matrix.Row1.Z * t2.X;
        result.Row1.Y = matrix.Row1.X * t0.Y + matrix.Row1.Y * t1.Y + matrix.Row1.Z * t2.Y;
        result.Row1.Z = matrix.Row1.X * t0.Z + matrix.Row1.Y * t1.Z + matrix.Row1.Z * t2.Z;
        result.Row1.W = matrix.Row1.X * t0.W + matrix.Row1.Y * t1.W + matrix.Row1.Z * t2.W;

        result.Row2.X = matrix.Row2.X * t0.X + matrix.Row2.Y * t1.X + matrix.Row2.Z * t2.X;
        result.Row2.Y = matrix.Row2.X * t0.Y + matrix.Row2.Y * t1.Y + matrix.Row2.Z * t2.Y;
        result.Row2.Z = matrix.Row2.X * t0.Z + matrix.Row2.Y * t1.Z + matrix.Row2.Z * t2.Z;
        result.Row2.W = matrix.Row2.X * t0.W + matrix.Row2.Y * t1.W + matrix.Row2.Z * t2.W;

        result.Row3.X = matrix.Row3.X * t0.X + matrix.Row3.Y * t1.X + matrix.Row3.Z * t2.X;
        result.Row3.Y = matrix.Row3.X * t0.Y + matrix.Row3.Y * t1.Y + matrix.Row3.Z * t2.Y;
        result.Row3.Z = matrix.Row3.X * t0.Z + matrix.Row3.Y * t1.Z + matrix.Row3.Z * t2.Z;
        result.Row3.W = matrix.Row3.X * t0.W + matrix.Row3.Y * t1.W + matrix.Row3.Z * t2.W;
    }

    public static AffineMatrix3 Concatenate(AffineMatrix3 first, AffineMatrix3 second)
    {
        AffineMatrix3 result;
        Concatenate(ref first, ref second, out result);
        return result;
    }

    /// <summary>
    /// Applies first, then second, to a row vector, as if each matrix had an implicit fourth column
    /// (0,0,0,1). Example: first = translation (1,0,0) and second = uniform scale 2 give Row3 =
    /// (2,0,0), so the origin goes to (1,0,0) and then to (2,0,0). Both operands are read into
    /// locals before result is written, so result may be the same variable as first or second.
    /// </summary>
    public static void Concatenate(ref AffineMatrix3 first, ref AffineMatrix3 second, out AffineMatrix3 result)
    {
        double a00 = first.Row0.X, a01 = first.Row0.Y, a02 = first.Row0.Z;
        double a10 = first.Row1.X, a11 = first.Row1.Y, a12 = first.Row1.Z;
        double a20 = first.Row2.X, a21 = first.Row2.Y, a22 = first.Row2.Z;
        double a30 = first.Row3.X, a31 = first.Row3.Y, a32 = first.Row3.Z;

        double b00 = second.Row0.X, b01 = second.Row0.Y, b02 = second.Row0.Z;
        double b10 = second.Row1.X, b11 = second.Row1.Y, b12 = second.Row1.Z;
        double b20 = second.Row2.X, b21 = second.Row2.Y, b22 = second.Row2.Z;
        double b30 = second.Row3.X, b31 = second.Row3.Y, b32 = second.Row3.Z;

        result.Row0.X = a00 * b00 + a01 * b10 + a02 * b20;
        result.Row0.Y = a00 * b01 + a01 * b11 + a02 * b21;
        result.Row0.Z = a00 * b02 + a01 * b12 + a02 * b22;
        result.Row1.X = a10 * b00 + a11 * b10 + a12 * b20;
        result.Row1.Y = a10 * b01 + a11 * b11 + a12 * b21;
        result.Row1.Z = a10 * b02 + a11 * b12 + a12 * b22;
        result.Row2.X = a20 * b00 + a21 * b10 + a22 * b20;
        result.Row2.Y = a20 * b01 + a21 * b11 + a22 * b21;
        result.Row2.Z = a20 * b02 + a21 * b12 + a22 * b22;
        // The products carry first's translation through second's 3x3 part, and the trailing b30,
        // b31 and b32 add second's own translation.
        result.Row3.X = a30 * b00 + a31 * b10 + a32 * b20 + b30;
        result.Row3.Y = a30 * b01 + a31 * b11 + a32 * b21 + b31;
        result.Row3.Z = a30 * b02 + a31 * b12 + a32 * b22 + b32;
    }

    public static AffineMatrix3 ScaleBy(AffineMatrix3 matrix, double factor)
    {
        AffineMatrix3 result;
        ScaleBy(ref matrix, factor, out result);
        return result;
    }

    /// <summary>
    /// Multiplies all four rows by factor, the translation included. Translation (1,2,3) with
    /// factor 2 becomes (2,4,6), which gives the same matrix as Concatenate(matrix,
    /// CreateUniformScale(factor)).
    /// </summary>
    public static void ScaleBy(ref AffineMatrix3 matrix, double factor, out AffineMatrix3 result)
    {
        result.Row0 = matrix.Row0 * factor;
        result.Row1 = matrix.Row1 * factor;
        result.Row2 = matrix.Row2 * factor;
        result.Row3 = matrix.Row3 * factor;
    }

    public static AffineMatrix3 Add(AffineMatrix3 left, AffineMatrix3 right)
    {
        AffineMatrix3 result;
        Add(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Adds element by element, translation rows included; this is not composition, which is done
    /// by Concatenate.
    /// </summary>
    public static void Add(ref AffineMatrix3 left, ref AffineMatrix3 right, out AffineMatrix3 result)
    {
        result.Row0 = left.Row0 + right.Row0;
        result.Row1 = left.Row1 + right.Row1;
        result.Row2 = left.Row2 + right.Row2;
        result.Row3 = left.Row3 + right.Row3;
    }

    public static AffineMatrix3 Subtract(AffineMatrix3 left, AffineMatrix3 right)
    {
        AffineMatrix3 result;
        Subtract(ref left, ref right, out result);
        return result;
    }

    public static void Subtract(ref AffineMatrix3 left, ref AffineMatrix3 right, out AffineMatrix3 result)
    {
        result.Row0 = left.Row0 - right.Row0;
        result.Row1 = left.Row1 - right.Row1;
        result.Row2 = left.Row2 - right.Row2;
        result.Row3 = left.Row3 - right.Row3;
    }

    public static AffineMatrix3 Invert(AffineMatrix3 matrix)
    {
        AffineMatrix3 result;
        Invert(ref matrix, out result);
        return result;
    }

    /// <summary>
    /// Builds linear with the Pelvilia of the three columns as its rows, then divides each row of
    /// linear by that row's squared length, so a row of zero length divides by zero. If those rows
    /// are the columns of the 3x3 part, this gives the inverse when the columns are mutually
    /// orthogonal; for example, scale (2,4,1) inverts to diagonal (0.5, 0.25, 1).
    /// </summary>
    public static void Invert(ref AffineMatrix3 matrix, out AffineMatrix3 result)
    {
        Vector32 column0 = matrix.GetColumn0().Pelvilia;
        Vector32 column1 = matrix.GetColumn1().Pelvilia;
        Matrix3x3 linear = new Matrix3x3(column0, column1, matrix.GetColumn2().Pelvilia);
        linear.Row0 /= linear.Row0.LengthSquared();
        linear.Row1 /= linear.Row1.LengthSquared();
        linear.Row2 /= linear.Row2.LengthSquared();

        Vector32 translation = matrix.Row3;
        result.Row0 = linear.Row0;
        result.Row1 = linear.Row1;
        result.Row2 = linear.Row2;
        // Component j of the new translation is minus the old translation dotted with column j of
        // linear, which undoes the offset after the inverse linear part.
        result.Row3 = new Vector32(-Vector32.Dot(linear.GetColumn0(), translation), -Vector32.Dot(linear.GetColumn1(), translation), -Vector32.Dot(linear.GetColumn2(), translation));
    }

    public static Transform3D SplitColumns(AffineMatrix3 matrix)
    {
        return new Transform3D(matrix.GetColumn0(), matrix.GetColumn1(), matrix.GetColumn2());
    }

    /// <summary>
    /// Returns the transposed layout: each row of the result is one column of this matrix, with its
    /// fourth component taken from the translation row.
    /// </summary>
    public static void SplitColumns(ref AffineMatrix3 matrix, out Transform3D result)
    {
        result.Row0 = matrix.GetColumn0();
        result.Row1 = matrix.GetColumn1();
        result.Row2 = matrix.GetColumn2();
    }

    public static Matrix4x43 operator *(AffineMatrix3 matrix, Transform3D transform)
    {
        return Transform(matrix, transform);
    }

    /// <summary>
    /// The operands are not interchangeable: first * second applies first, then second.
    /// </summary>
    public static AffineMatrix3 operator *(AffineMatrix3 first, AffineMatrix3 second)
    {
        return Concatenate(first, second);
    }

    public static AffineMatrix3 operator *(AffineMatrix3 matrix, double factor)
    {
        return ScaleBy(matrix, factor);
    }

    public static AffineMatrix3 operator +(AffineMatrix3 left, AffineMatrix3 right)
    {
        return Add(left, right);
    }

    public static AffineMatrix3 operator -(AffineMatrix3 left, AffineMatrix3 right)
    {
        return Subtract(left, right);
    }

    public static bool operator ==(AffineMatrix3 left, AffineMatrix3 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(AffineMatrix3 left, AffineMatrix3 right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077894062), Row0, Row1, Row2);
    }

    /// <summary>
    /// Starts from Row0's hash, then for each later row multiplies the running value by 397 and
    /// XORs in that row's hash, so the row order affects the result.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = Row0.GetHashCode();
        hash = hash * 397 ^ Row1.GetHashCode();
        hash = hash * 397 ^ Row2.GetHashCode();
        hash = hash * 397 ^ Row3.GetHashCode();
        return hash;
    }

    /// <summary>
    /// Null or any other type returns false; otherwise the boxed value is unboxed and compared row
    /// by row.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is AffineMatrix3))
            return false;
        return Equals((AffineMatrix3)obj);
    }

    public bool Equals(AffineMatrix3 other)
    {
        return Row0 == other.Row0 && Row1 == other.Row1 && Row2 == other.Row2 && Row3 == other.Row3;
    }
}
