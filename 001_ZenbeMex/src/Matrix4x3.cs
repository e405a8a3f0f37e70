using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents transformation matrix in 3D.
/// </summary>
[Serializable]
internal struct Matrix4x3 : IEquatable<Matrix4x3>
{
    /// <summary>
    /// Top row of the matrix.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector33 Row0;

    /// <summary>
    /// Second row of the matrix.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector33 Row1;

    /// <summary>
    /// Third row of the matrix.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector33 Row2;

    /// <summary>
    /// Fourth row of the matrix.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector33 Row3;

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public Matrix4x3(Vector33 row0, Vector33 row1, Vector33 row2, Vector33 row3)
    {
        // Rows are used with a row-vector convention. Rows 0 to 2 are the linear part and Row3 is
        // the translation, as the Translation methods show.
        Row0 = row0;
        Row1 = row1;
        Row2 = row2;
        Row3 = row3;
    }

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public Matrix4x3(
        float m00, float m01, float m02, float m10, float m11, float m12,
        float m20, float m21, float m22, float m30, float m31, float m32)
    {
        Row0 = new Vector33(m00, m01, m02);
        Row1 = new Vector33(m10, m11, m12);
        Row2 = new Vector33(m20, m21, m22);
        Row3 = new Vector33(m30, m31, m32);
    }

    /// <summary>
    /// Provides the matrix used as identity.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix4x3 Identity = new Matrix4x3(
        new Vector33(1.0f, 0.0f, 0.0f), new Vector33(0.0f, 1.0f, 0.0f), new Vector33(0.0f, 0.0f, 1.0f), Vector33.Zero
    );

    /// <summary>
    /// Gets the first column of this matrix.
    /// </summary>
    public Vector42 GetColumn0()
    {
        // Columns hold four items because Row3 is included as the last one.
        return new Vector42(Row0.X, Row1.X, Row2.X, Row3.X);
    }

    /// <summary>
    /// Gets the second column of this matrix.
    /// </summary>
    public Vector42 GetColumn1()
    {
        return new Vector42(Row0.Y, Row1.Y, Row2.Y, Row3.Y);
    }

    /// <summary>
    /// Gets the third column of this matrix.
    /// </summary>
    public Vector42 GetColumn2()
    {
        return new Vector42(Row0.Z, Row1.Z, Row2.Z, Row3.Z);
    }

    /// <summary>
    /// The first item of the first row of matrix.
    /// </summary>
    public float M00()
    {
        return Row0.X;
    }

    public void SetM00(float value)
    {
        Row0.X = value;
    }

    /// <summary>
    /// The second item of the first row of matrix.
    /// </summary>
    public float M01()
    {
        return Row0.Y;
    }

    public void SetM01(float value)
    {
        Row0.Y = value;
    }

    /// <summary>
    /// The third item of the first row of matrix.
    /// </summary>
    public float M02()
    {
        return Row0.Z;
    }

    public void SetM02(float value)
    {
        Row0.Z = value;
    }

    /// <summary>
    /// The first item of the second row of matrix.
    /// </summary>
    public float M10()
    {
        return Row1.X;
    }

    public void SetM10(float value)
    {
        Row1.X = value;
    }

    /// <summary>
    /// The second item of the second row of matrix.
    /// </summary>
    public float M11()
    {
        return Row1.Y;
    }

    public void SetM11(float value)
    {
        Row1.Y = value;
    }

    /// <summary>
    /// The third item of the second row of matrix.
    /// </summary>
    public float M12()
    {
        return Row1.Z;
    }

    public void SetM12(float value)
    {
        Row1.Z = value;
    }

    /// <summary>
    /// The first item of the third row of matrix.
    /// </summary>
    public float M20()
    {
        return Row2.X;
    }

    public void SetM20(float value)
    {
        Row2.X = value;
    }

    /// <summary>
    /// The second item of the third row of matrix.
    /// </summary>
    public float M21()
    {
        return Row2.Y;
    }

    public void SetM21(float value)
    {
        Row2.Y = value;
    }

    /// <summary>
    /// The third item of the third row of matrix.
    /// </summary>
    public float M22()
    {
        return Row2.Z;
    }

    public void SetM22(float value)
    {
        Row2.Z = value;
    }

    /// <summary>
    /// The first item of the fourth row of matrix.
    /// </summary>
    public float M30()
    {
        return Row3.X;
    }

    public void SetM30(float value)
    {
        Row3.X = value;
    }

    /// <summary>
    /// The second item of the fourth row of matrix.
    /// </summary>
    public float M31()
    {
        return Row3.Y;
    }

    public void SetM31(float value)
    {
        Row3.Y = value;
    }

    /// <summary>
    /// The third item of the fourth row of matrix.
    /// </summary>
    public float M32()
    {
        return Row3.Z;
    }

    public void SetM32(float value)
    {
        Row3.Z = value;
    }

    /// <summary>
    /// Gets the first 3 items of the diagonal.
    /// </summary>
    public Vector33 Diagonal()
    {
        return new Vector33(Row0.X, Row1.Y, Row2.Z);
    }

    public void SetDiagonal(Vector33 value)
    {
        Row0.X = value.X;
        Row1.Y = value.Y;
        Row2.Z = value.Z;
    }

    /// <summary>
    /// The sum of 3 items of the diagonal.
    /// </summary>
    public float Trace()
    {
        // Sums only the 3x3 linear part. Row3 has no diagonal item.
        return Row0.X + Row1.Y + Row2.Z;
    }

    /// <summary>
    /// The item of the matrix by two indexes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [IndexerName("Item")]
    public float this[int row, int column]
    {
        get
        {
            // Rows outside 0 to 3 throw here. The column index is checked by the row vector's own
            // indexer.
            switch (row)
            {
                case 0: return Row0[column];
                case 1: return Row1[column];
                case 2: return Row2[column];
                case 3: return Row3[column];

                default:
                    throw new IndexOutOfRangeException("You tried to access this matrix at: (" + row + ", " + column + ")");
            }
        }
        set
        {
            switch (row)
            {
                case 0: Row0[column] = value; break;
                case 1: Row1[column] = value; break;
                case 2: Row2[column] = value; break;
                case 3: Row3[column] = value; break;

                default:
                    throw new IndexOutOfRangeException("You tried to set this matrix at: (" + row + ", " + column + ")");
            }
        }
    }

    /// <summary>
    /// Inverts this instance.
    /// </summary>
    public void Invert()
    {
        // Inverse expects the linear part to have orthogonal columns. It is not a general
        // inversion.
        this = Inverse(this);
    }

    /// <summary>
    /// Constructs a matrix providing arbitrary axis of rotation.
    /// </summary>
    /// <param name="axis">Axis of rotation.</param>
    /// <param name="angle">Angle in radians. The same as in node.</param>
    /// <param name="res">Result matrix.</param>
    public static void FromAxisAngleInto(Vector33 axis, float angle, out Matrix4x3 res)
    {
        // The axis is normalized on a local copy, so it may have any nonzero length. A zero axis
        // cannot be normalized.
        axis.Normalize();

        float x = axis.X;
        float y = axis.Y;
        float z = axis.Z;

        // The angle is negated so that the standard column-vector rotation formula gives the
        // transposed, row-vector form used here.
        float cos = (float)Math.Cos(-angle);
        float sin = (float)Math.Sin(-angle);
        float t = 1.0f - cos;

        float tXX = t * x * x, tXY = t * x * y, tXZ = t * x * z;
        float tYY = t * y * y, tYZ = t * y * z;
        float tZZ = t * z * z;

        float sinX = sin * x;
        float sinY = sin * y;
        float sinZ = sin * z;

        res.Row0.X = tXX + cos;
        res.Row0.Y = tXY - sinZ;
        res.Row0.Z = tXZ + sinY;
        res.Row1.X = tXY + sinZ;
        res.Row1.Y = tYY + cos;
        res.Row1.Z = tYZ - sinX;
        res.Row2.X = tXZ - sinY;
        res.Row2.Y = tYZ + sinX;
        res.Row2.Z = tZZ + cos;
        res.Row3.X = 0;
        res.Row3.Y = 0;
        res.Row3.Z = 0;
    }

    /// <summary>
    /// Constructs a matrix providing arbitrary axis of rotation.
    /// </summary>
    /// <param name="axis">Axis of rotation.</param>
    /// <param name="angle">Angle in radians. The same as in node.</param>
    /// <returns>Result matrix.</returns>
    public static Matrix4x3 FromAxisAngle(Vector33 axis, float angle)
    {
        Matrix4x3 result;
        Matrix4x3.FromAxisAngleInto(axis, angle, out result);
        return result;
    }

    /// <summary>
    /// Builds a matrix from quaternion.
    /// </summary>
    /// <param name="q">Normalized quaternion.</param>
    /// <param name="res">Result matrix.</param>
    public static void FromQuaternionInto(ref Quaternion q, out Matrix4x3 res)
    {
        float wx, wy, wz;
        float xx, xy, xz;
        float yy, yz, zz;
        // Doubled components give the 2xy and 2wz terms of the standard formula without extra
        // multiplies. The formula assumes a unit quaternion, because other lengths add scaling.
        float x2 = q.mX + q.mX;
        float y2 = q.mY + q.mY;
        float z2 = q.mZ + q.mZ;
        float w = q.W();
        {

            xx = x2 * q.mX;
            xy = x2 * q.mY;
            xz = x2 * q.mZ;

            yy = y2 * q.mY;
            yz = y2 * q.mZ;
            zz = z2 * q.mZ;

            wx = w * x2;
            wy = w * y2;
            wz = w * z2;
        }

        res.Row0.X = 1.0f - (yy + zz);
        res.Row0.Y = xy - wz;
        res.Row0.Z = xz + wy;

        res.Row1.X = xy + wz;
        res.Row1.Y = 1.0f - (xx + zz);
        res.Row1.Z = yz - wx;

        res.Row2.X = xz - wy;
        res.Row2.Y = yz + wx;
        res.Row2.Z = 1.0f - (xx + yy);

        res.Row3.X = 0.0f;
        res.Row3.Y = 0.0f;
        res.Row3.Z = 0.0f;
    }

    /// <summary>
    /// Builds a matrix from quaternion.
    /// </summary>
    /// <param name="q">Normalized quaternion.</param>
    /// <returns>Result matrix.</returns>
    public static Matrix4x3 FromQuaternion(Quaternion q)
    {
        Matrix4x3 result;
        Matrix4x3.FromQuaternionInto(ref q, out result);
        return result;
    }

    /// <summary>
    /// Builds a rotation matrix around the X axis.
    /// The same as in PDF.
    /// </summary>
    public static void RotationXInto(float angle, out Matrix4x3 res)
    {
        // Row-vector form: v * RotationX maps (0,1,0) to (0,cos,sin). For an angle of pi/2, the Y
        // axis goes to Z.
        float cos = (float)Math.Cos(angle);
        float sin = (float)Math.Sin(angle);

        res.Row0.X = 1.0f;
        res.Row0.Y = 0.0f;
        res.Row0.Z = 0.0f;
        res.Row1.X = 0;
        res.Row1.Y = cos;
        res.Row1.Z = sin;
        res.Row2.X = 0;
        res.Row2.Y = -sin;
        res.Row2.Z = cos;
        res.Row3.X = 0;
        res.Row3.Y = 0;
        res.Row3.Z = 0;
    }

    /// <summary>
    /// Builds a rotation matrix around the X axis.
    /// The same as in PDF.
    /// </summary>
    public static Matrix4x3 RotationX(float angle)
    {
        Matrix4x3 result;
        Matrix4x3.RotationXInto(angle, out result);
        return result;
    }

    /// <summary>
    /// Builds a rotation matrix around the Y axis.
    /// The same as in PDF.
    /// </summary>
    public static void RotationYInto(float angle, out Matrix4x3 res)
    {
        // For an angle of pi/2, X goes to (0,0,-1) and Z goes to (1,0,0).
        float cos = (float)Math.Cos(angle);
        float sin = (float)Math.Sin(angle);

        res.Row0.X = cos;
        res.Row0.Y = 0;
        res.Row0.Z = -sin;
        res.Row1.X = 0;
        res.Row1.Y = 1.0f;
        res.Row1.Z = 0.0f;
        res.Row2.X = sin;
        res.Row2.Y = 0;
        res.Row2.Z = cos;
        res.Row3.X = 0;
        res.Row3.Y = 0;
        res.Row3.Z = 0;
    }

    /// <summary>
    /// Builds a rotation matrix around the Y axis.
    /// The same as in PDF.
    /// </summary>
    public static Matrix4x3 RotationY(float angle)
    {
        Matrix4x3 result;
        Matrix4x3.RotationYInto(angle, out result);
        return result;
    }

    /// <summary>
    /// Builds a rotation matrix around the Z axis.
    /// The same as in PDF.
    /// </summary>
    public static void RotationZInto(float angle, out Matrix4x3 res)
    {
        // For an angle of pi/2, X goes to (0,1,0) under v * m.
        float cos = (float)Math.Cos(angle);
        float sin = (float)Math.Sin(angle);

        res.Row0.X = cos;
        res.Row0.Y = sin;
        res.Row0.Z = 0.0f;
        res.Row1.X = -sin;
        res.Row1.Y = cos;
        res.Row1.Z = 0.0f;
        res.Row2.X = 0;
        res.Row2.Y = 0;
        res.Row2.Z = 1.0f;
        res.Row3.X = 0;
        res.Row3.Y = 0;
        res.Row3.Z = 0;
    }

    /// <summary>
    /// Builds a rotation matrix around the Z axis.
    /// The same as in PDF.
    /// </summary>
    public static Matrix4x3 RotationZ(float angle)
    {
        Matrix4x3 result;
        Matrix4x3.RotationZInto(angle, out result);
        return result;
    }

    /// <summary>
    /// Builds a translation matrix.
    /// </summary>
    public static void TranslationInto(float dx, float dy, float dz, out Matrix4x3 res)
    {
        res.Row0.X = 1.0f;
        res.Row0.Y = 0.0f;
        res.Row0.Z = 0.0f;
        res.Row1.X = 0;
        res.Row1.Y = 1.0f;
        res.Row1.Z = 0.0f;
        res.Row2.X = 0;
        res.Row2.Y = 0;
        res.Row2.Z = 1.0f;
        // The translation is in the last row, so it applies to points multiplied as (x,y,z,1) * m.
        res.Row3.X = dx;
        res.Row3.Y = dy;
        res.Row3.Z = dz;
    }

    /// <summary>
    /// Builds a translation matrix from a point.
    /// </summary>
    public static void TranslationFromVectorInto(ref Vector33 d, out Matrix4x3 res)
    {
        res.Row0.X = 1.0f;
        res.Row0.Y = 0.0f;
        res.Row0.Z = 0.0f;
        res.Row1.X = 0;
        res.Row1.Y = 1.0f;
        res.Row1.Z = 0.0f;
        res.Row2.X = 0;
        res.Row2.Y = 0;
        res.Row2.Z = 1.0f;
        res.Row3.X = d.X;
        res.Row3.Y = d.Y;
        res.Row3.Z = d.Z;
    }

    /// <summary>
    /// Builds a translation matrix.
    /// </summary>
    public static Matrix4x3 Translation(float dx, float dy, float dz)
    {
        Matrix4x3 res;
        Matrix4x3.TranslationInto(dx, dy, dz, out res);
        return res;
    }

    /// <summary>
    /// Builds a translation matrix.
    /// </summary>
    public static Matrix4x3 TranslationFromVector(Vector33 d)
    {
        Matrix4x3 res;
        // Gives the same result as TranslationFromVectorInto, but takes the vector by value.
        Matrix4x3.TranslationInto(d.X, d.Y, d.Z, out res);
        return res;
    }

    /// <summary>
    /// Builds a uniform scale matrix.
    /// </summary>
    public static Matrix4x3 UniformScale(float d)
    {
        return Matrix4x3.Scale(d, d, d);
    }

    /// <summary>
    /// Builds a scale matrix.
    /// </summary>
    public static Matrix4x3 ScaleFromVector(Vector33 d)
    {
        return Matrix4x3.Scale(d.X, d.Y, d.Z);
    }

    /// <summary>
    /// Builds a scale matrix.
    /// </summary>
    public static Matrix4x3 Scale(float x, float y, float z)
    {
        // Zero or negative factors are allowed. A zero factor makes the matrix singular, and
        // Inverse then divides by zero.
        Matrix4x3 result;
        result.Row0.X = x;
        result.Row0.Y = 0;
        result.Row0.Z = 0.0f;
        result.Row1.X = 0.0f;
        result.Row1.Y = y;
        result.Row1.Z = 0.0f;
        result.Row2.X = 0.0f;
        result.Row2.Y = 0.0f;
        result.Row2.Z = z;
        result.Row3.X = 0;
        result.Row3.Y = 0;
        result.Row3.Z = 0;
        return result;
    }

    /// <summary>
    /// Combines two transfromation matricies.
    /// </summary>
    public static void MultiplyToMatrix4x4Into(ref Matrix4x3 m, ref Matrix3x4 v, out Matrix4x42 res)
    {
        // The fourth row of m enters the sum like the other rows, with no implied 1. This is plain
        // 4x3 times 3x4 multiplication, which gives a 4x4 result.
        float m00 = m.Row0.X, m01 = m.Row0.Y, m02 = m.Row0.Z;
        float m10 = m.Row1.X, m11 = m.Row1.Y, m12 = m.Row1.Z;
        float m20 = m.Row2.X, m21 = m.Row2.Y, m22 = m.Row2.Z;
        float m30 = m.Row3.X, m31 = m.Row3.Y, m32 = m.Row3.Z;

        float v0 = v.Row0.X, v1 = v.Row0.Y, v2 = v.Row0.Z, v3 = v.Row0.W;
        float v4 = v.Row1.X, v5 = v.Row1.Y, v6 = v.Row1.Z, v7 = v.Row1.W;
        float v8 = v.Row2.X, v9 = v.Row2.Y, v10 = v.Row2.Z, v11 = v.Row2.W;

        res.Row0.X = m00 * v0 + m01 * v4 + m02 * v8;
        res.Row0.Y = m00 * v1 + m01 * v5 + m02 * v9;
        res.Row0.Z = m00 * v2 + m01 * v6 + m02 * v10;
        res.Row0.W = m00 * v3 + m01 * v7 + m02 * v11;

        res.Row1.X = m10 * v0 + m11 * v4 + m12 * v8;
        res.Row1.Y = m10 * v1 + m11 * v5 + m12 * v9;
        res.Row1.Z = m10 * v2 + m11 * v6 + m12 * v10;
        res.Row1.W = m10 * v3 + m11 * v7 + m12 * v11;

        res.Row2.X = m20 * v0 + m21 * v4 + m22 * v8;
        res.Row2.Y = m20 * v1 + m21 * v5 + m22 * v9;
        res.Row2.Z = m20 * v2 + m21 * v6 + m22 * v10;
        res.Row2.W = m20 * v3 + m21 * v7 + m22 * v11;

        res.Row3.X = m30 * v0 + m31 * v4 + m32 * v8;
        res.Row3.Y = m30 * v1 + m31 * v5 + m32 * v9;
        res.Row3.Z = m30 * v2 + m31 * v6 + m32 * v10;
        res.Row3.W = m30 * v3 + m31 * v7 + m32 * v11;
    }

    /// <summary>
    /// Combines two transformation matricies.
    /// </summary>
    public static Matrix4x42 MultiplyToMatrix4x4(Matrix4x3 m, Matrix3x4 v)
    {
        Matrix4x42 result;
        Matrix4x3.MultiplyToMatrix4x4Into(ref m, ref v, out result);
        return result;
    }

    /// <summary>
    /// Combines two transfromation matricies.
    /// </summary>
    public static void ComposeInto(ref Matrix4x3 l, ref Matrix4x3 r, out Matrix4x3 res)
    {
        float lm11, lm12, lm13;
        float lm21, lm22, lm23;
        float lm31, lm32, lm33;

        float lm41, lm42, lm43;
        float rm11, rm12, rm13;
        float rm21, rm22, rm23;
        float rm31, rm32, rm33;
        float rm41, rm42, rm43;
        {
            lm11 = l.Row0.X;
            lm12 = l.Row0.Y;
            lm13 = l.Row0.Z;

            lm21 = l.Row1.X;
            lm22 = l.Row1.Y;
            lm23 = l.Row1.Z;

            lm31 = l.Row2.X;
            lm32 = l.Row2.Y;
            lm33 = l.Row2.Z;

            lm41 = l.Row3.X;
            lm42 = l.Row3.Y;
            lm43 = l.Row3.Z;

            rm11 = r.Row0.X;
            rm12 = r.Row0.Y;
            rm13 = r.Row0.Z;

            rm21 = r.Row1.X;
            rm22 = r.Row1.Y;
            rm23 = r.Row1.Z;

            rm31 = r.Row2.X;
            rm32 = r.Row2.Y;
            rm33 = r.Row2.Z;

            rm41 = r.Row3.X;
            rm42 = r.Row3.Y;
            rm43 = r.Row3.Z;
        }

        // The translation of r is added only to the last row, not to the linear rows.
        res.Row0.X = lm11 * rm11 + lm12 * rm21 + lm13 * rm31;
        res.Row0.Y = lm11 * rm12 + lm12 * rm22 + lm13 * rm32;
        res.Row0.Z = lm11 * rm13 + lm12 * rm23 + lm13 * rm33;

        res.Row1.X = lm21 * rm11 + lm22 * rm21 + lm23 * rm31;
        res.Row1.Y = lm21 * rm12 + lm22 * rm22 + lm23 * rm32;
        res.Row1.Z = lm21 * rm13 + lm22 * rm23 + lm23 * rm33;

        res.Row2.X = lm31 * rm11 + lm32 * rm21 + lm33 * rm31;
        res.Row2.Y = lm31 * rm12 + lm32 * rm22 + lm33 * rm32;
        res.Row2.Z = lm31 * rm13 + lm32 * rm23 + lm33 * rm33;

        // Row3 of l is carried through r's linear part, then offset by r's translation, so l is
        // applied first and r second.
        res.Row3.X = lm41 * rm11 + lm42 * rm21 + lm43 * rm31 + rm41;
        res.Row3.Y = lm41 * rm12 + lm42 * rm22 + lm43 * rm32 + rm42;
        res.Row3.Z = lm41 * rm13 + lm42 * rm23 + lm43 * rm33 + rm43;
    }

    /// <summary>
    /// Combines two transformation matricies.
    /// </summary>
    public static Matrix4x3 Compose(Matrix4x3 l, Matrix4x3 r)
    {
        Matrix4x3 res;
        Matrix4x3.ComposeInto(ref l, ref r, out res);
        return res;
    }

    /// <summary>
    /// Scale transformation matricie.
    /// </summary>
    public static void MultiplyByScalarInto(ref Matrix4x3 m, float k, out Matrix4x3 res)
    {
        // Scaling multiplies the translation row as well as the linear part.
        res.Row0 = m.Row0 * k;
        res.Row1 = m.Row1 * k;
        res.Row2 = m.Row2 * k;
        res.Row3 = m.Row3 * k;
    }

    /// <summary>
    /// Scale transformation matricie.
    /// </summary>
    public static Matrix4x3 MultiplyByScalar(Matrix4x3 m, float k)
    {
        Matrix4x3 res;
        Matrix4x3.MultiplyByScalarInto(ref m, k, out res);
        return res;
    }

    /// <summary>
    /// Adds transformation matricies.
    /// </summary>
    public static void SumInto(ref Matrix4x3 l, ref Matrix4x3 r, out Matrix4x3 res)
    {
        res.Row0 = l.Row0 + r.Row0;
        res.Row1 = l.Row1 + r.Row1;
        res.Row2 = l.Row2 + r.Row2;
        res.Row3 = l.Row3 + r.Row3;
    }

    /// <summary>
    /// Adds transfromation matricies.
    /// </summary>
    public static Matrix4x3 SumOf(Matrix4x3 l, Matrix4x3 r)
    {
        Matrix4x3 res;
        Matrix4x3.SumInto(ref l, ref r, out res);
        return res;
    }

    /// <summary>
    /// Subtracts transformation matricies.
    /// </summary>
    public static void DifferenceInto(ref Matrix4x3 l, ref Matrix4x3 r, out Matrix4x3 res)
    {
        res.Row0 = l.Row0 - r.Row0;
        res.Row1 = l.Row1 - r.Row1;
        res.Row2 = l.Row2 - r.Row2;
        res.Row3 = l.Row3 - r.Row3;
    }

    /// <summary>
    /// Subtract transformation matricies.
    /// </summary>
    public static Matrix4x3 DifferenceOf(Matrix4x3 l, Matrix4x3 r)
    {
        Matrix4x3 res;
        Matrix4x3.DifferenceInto(ref l, ref r, out res);
        return res;
    }

    /// <summary>
    /// Inverts transformation matricie.
    /// </summary>
    public static Matrix4x3 Inverse(Matrix4x3 d)
    {
        Matrix4x3 res;
        Matrix4x3.InverseInto(ref d, out res);
        return res;
    }

    /// <summary>
    /// Inverts transformation matricie.
    /// </summary>
    public static void InverseInto(ref Matrix4x3 d, out Matrix4x3 res)
    {
        // Each column of the linear part becomes a row. This is the transpose.
        Matrix3x32 c = new Matrix3x32(d.GetColumn0().Pelvilia, d.GetColumn1().Pelvilia, d.GetColumn2().Pelvilia);

        // Dividing each row by its squared length turns the transpose into the inverse when the
        // columns are orthogonal. For example, a scale column (2,0,0) becomes (0.5,0,0). A zero
        // column makes the result NaN or infinite.
        c.Row0 /= c.Row0.LengthSquared();
        c.Row1 /= c.Row1.LengthSquared();
        c.Row2 /= c.Row2.LengthSquared();

        Vector33 translate = d.Row3;
        res.Row0 = c.Row0;
        res.Row1 = c.Row1;
        res.Row2 = c.Row2;
        // This is vector from new-beginning to old-beginning.
        res.Row3 = new Vector33(-(translate.X * c.Row0.X + translate.Y * c.Row1.X + translate.Z * c.Row2.X), -(translate.X * c.Row0.Y + translate.Y * c.Row1.Y + translate.Z * c.Row2.Y), -(translate.X * c.Row0.Z + translate.Y * c.Row1.Z + translate.Z * c.Row2.Z));
    }

    /// <summary>
    /// Gets the columns of the matrix.
    /// </summary>
    public static Matrix3x4 GetColumns(Matrix4x3 m)
    {
        return new Matrix3x4(m.GetColumn0(), m.GetColumn1(), m.GetColumn2());
    }

    /// <summary>
    /// Gets the columns of the matrix.
    /// </summary>
    public static void GetColumnsInto(ref Matrix4x3 m, out Matrix3x4 v)
    {
        v.Row0 = m.GetColumn0();
        v.Row1 = m.GetColumn1();
        v.Row2 = m.GetColumn2();
    }

    /// <summary>
    /// Combines two transformation matricies.
    /// </summary>
    public static Matrix4x42 operator *(Matrix4x3 m, Matrix3x4 v)
    {
        return MultiplyToMatrix4x4(m, v);
    }

    /// <summary>
    /// Combines two transfromation matricies.
    /// </summary>
    public static Matrix4x3 operator *(Matrix4x3 l, Matrix4x3 r)
    {
        return Compose(l, r);
    }

    /// <summary>
    /// Scales matrice.
    /// </summary>
    public static Matrix4x3 operator *(Matrix4x3 l, float r)
    {
        return MultiplyByScalar(l, r);
    }

    /// <summary>
    /// Adds transfrormation matricies.
    /// </summary>
    public static Matrix4x3 operator +(Matrix4x3 l, Matrix4x3 r)
    {
        return SumOf(l, r);
    }

    /// <summary>
    /// Subtracts transformation matricie.
    /// </summary>
    public static Matrix4x3 operator -(Matrix4x3 l, Matrix4x3 r)
    {
        return DifferenceOf(l, r);
    }

    /// <summary>
    /// Indicates whether the specified objects are equal.
    /// </summary>
    public static bool operator ==(Matrix4x3 l, Matrix4x3 r)
    {
        return l.Equals(r);
    }

    /// <summary>
    /// Indicates whether the specified objects are not equal.
    /// </summary>
    public static bool operator !=(Matrix4x3 l, Matrix4x3 r)
    {
        return !l.Equals(r);
    }

    /// <summary>
    /// Converts this instance to a human readable representation.
    /// </summary>
    /// <returns>A System.String that represents the current System.Object.</returns>
    public override string ToString()
    {
        // Row3, the translation, is left out of the text.
        return string.Format("{0}, {1}, {2}", Row0, Row1, Row2);
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = Row0.GetHashCode();
        // Multiplying by the odd prime 397 before each XOR makes the hash depend on row order, so
        // swapped rows usually hash differently.
        hashCode = hashCode * 397 ^ Row1.GetHashCode();
        hashCode = hashCode * 397 ^ Row2.GetHashCode();
        hashCode = hashCode * 397 ^ Row3.GetHashCode();
        return hashCode;
    }

    /// <summary>
    /// Indicates whether the current instance is equal to another object.
    /// </summary>
    public override bool Equals(object dt)
    {
        if (dt is Matrix4x3 == false)
        {
            return false;
        }

        return this.Equals((Matrix4x3)dt);
    }

    /// <summary>
    /// Indicates whether the current instance is equal to another instance.
    /// </summary>
    public bool Equals(Matrix4x3 transform)
    {
        // Float items are compared exactly, with no tolerance. Products of rotations that are
        // equal in theory may compare unequal.
        return
            this.Row0 == transform.Row0 &&
            this.Row1 == transform.Row1 &&
            this.Row2 == transform.Row2 &&
            this.Row3 == transform.Row3;
    }
}
