/*
 * Implements a 3×3 double matrix stored as three row vectors, with element accessors, determinant,
 * transpose, inversion, multiplication, and builders for rotations, scales and axis-angle or
 * quaternion conversions. Most static operations come in pairs: a value-returning wrapper calls a
 * ref/out worker, so the arithmetic lives in one place. Invert and Transpose replace the whole
 * struct by assigning to this from the static versions. GetInverse, Normalized and ToDiagonal work
 * on a copy and leave the receiver alone. The rotation factories and FromAxisAngle share one sign
 * convention: a positive angle about Z puts +sin in Row0.Y, about X in Row1.Z, and about Y puts
 * -sin in Row0.Z.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Value type: assignment copies all three rows, which is what lets the static workers take ref/out
/// parameters and the instance methods overwrite this.
/// </summary>
[Serializable]
internal struct Matrix3x3 : IEquatable<Matrix3x3>
{
    /// <summary>
    /// Rows are public mutable fields, and entry (r, c) is component c of row r. The GetColumn
    /// methods and Transpose gather one component from each row.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector32 Row0;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector32 Row1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector32 Row2;

    public Matrix3x3(Vector32 row0, Vector32 row1, Vector32 row2)
    {
        Row0 = row0;
        Row1 = row1;
        Row2 = row2;
    }

    /// <summary>
    /// Arguments are in row-major order: mXY is row X, column Y.
    /// </summary>
    public Matrix3x3(double m00, double m01, double m02, double m10,
        double m11, double m12, double m20, double m21, double m22)
    {
        Row0 = new Vector32(m00, m01, m02);
        Row1 = new Vector32(m10, m11, m12);
        Row2 = new Vector32(m20, m21, m22);
    }

    /// <summary>
    /// Keeps only the Pelvilia part of the first three rows. Row3 of the source is never read.
    /// </summary>
    public Matrix3x3(Matrix4x43 matrix)
    {
        Row0 = matrix.Row0.Pelvilia;
        Row1 = matrix.Row1.Pelvilia;
        Row2 = matrix.Row2.Pelvilia;
    }

    /// <summary>
    /// Starting point for the rotation and scaling factories, which copy it and then overwrite only
    /// the entries they need.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static Matrix3x3 Identity = new Matrix3x3(Vector32.UnitX, Vector32.UnitY, Vector32.UnitZ);

    /// <summary>
    /// Expands the determinant by the rule of Sarrus over the nine entries. For diag(2, 3, 4) only
    /// the first product is non-zero, giving 24. GetInverse tests this value against zero before
    /// inverting.
    /// </summary>
    public double Determinant()
    {
        double m11 = Row0.X;
        double m12 = Row0.Y;
        double m13 = Row0.Z;
        double m21 = Row1.X;
        double m22 = Row1.Y;
        double m23 = Row1.Z;
        double m31 = Row2.X;
        double m32 = Row2.Y;
        double m33 = Row2.Z;
        return m11 * m22 * m33 + m12 * m23 * m31 + m13 * m21 * m32
               - m13 * m22 * m31 - m11 * m23 * m32 - m12 * m21 * m33;
    }

    /// <summary>
    /// Column 0 is the X component of each row; GetColumn1 and GetColumn2 do the same with Y and Z.
    /// </summary>
    public Vector32 GetColumn0()
    {
        return new Vector32(Row0.X, Row1.X, Row2.X);
    }

    public Vector32 GetColumn1()
    {
        return new Vector32(Row0.Y, Row1.Y, Row2.Y);
    }

    public Vector32 GetColumn2()
    {
        return new Vector32(Row0.Z, Row1.Z, Row2.Z);
    }

    /// <summary>
    /// Named single-entry accessors: GetMrc and SetMrc read or write component c of row r, the same
    /// cells the indexer reaches.
    /// </summary>
    public double GetM00()
    {
        return Row0.X;
    }

    public void SetM00(double value)
    {
        Row0.X = value;
    }

    public double GetM01()
    {
        return Row0.Y;
    }

    public void SetM01(double value)
    {
        Row0.Y = value;
    }

    public double GetM02()
    {
        return Row0.Z;
    }

    public void SetM02(double value)
    {
        Row0.Z = value;
    }

    public double GetM10()
    {
        return Row1.X;
    }

    public void SetM10(double value)
    {
        Row1.X = value;
    }

    public double GetM11()
    {
        return Row1.Y;
    }

    public void SetM11(double value)
    {
        Row1.Y = value;
    }

    public double GetM12()
    {
        return Row1.Z;
    }

    public void SetM12(double value)
    {
        Row1.Z = value;
    }

    public double GetM20()
    {
        return Row2.X;
    }

    public void SetM20(double value)
    {
        Row2.X = value;
    }

    public double GetM21()
    {
        return Row2.Y;
    }

    public void SetM21(double value)
    {
        Row2.Y = value;
    }

    public double GetM22()
    {
        return Row2.Z;
    }

    public void SetM22(double value)
    {
        Row2.Z = value;
    }

    public Vector32 GetDiagonal()
    {
        return new Vector32(Row0.X, Row1.Y, Row2.Z);
    }

    /// <summary>
    /// Writes only the three diagonal cells and leaves the off-diagonal ones as they were.
    /// </summary>
    public void SetDiagonal(Vector32 value)
    {
        Row0.X = value.X;
        Row1.Y = value.Y;
        Row2.Z = value.Z;
    }

    /// <summary>
    /// Sum of the diagonal, 3 for Identity; ToQuaternion builds its first test from the same sum.
    /// </summary>
    public double Trace()
    {
        return Row0.X + Row1.Y + Row2.Z;
    }

    /// <summary>
    /// Dispatches on row to the matching row vector and passes column on to that vector's own
    /// indexer. A row outside 0..2 throws IndexOutOfRangeException, with a message built from both
    /// indices.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double this[int row, int column]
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

            if (row == 2)
            {
                return Row2[column];
            }

            throw new IndexOutOfRangeException(string.Concat(new object[]
            {
                StringTable2.Lookup(-2077893635), row, StringTable2.Lookup(-2076844183), column,
                StringTable2.Lookup(-2076844136)
            }));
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

            throw new IndexOutOfRangeException(string.Concat(new object[]
            {
                StringTable2.Lookup(-2077894135), row, StringTable2.Lookup(-2076844183), column,
                StringTable2.Lookup(-2076844136)
            }));
        }
    }

    /// <summary>
    /// Replaces this struct with the result of InverseInto, so it shares every outcome of that
    /// method, including its exception on a zero pivot.
    /// </summary>
    public void Invert()
    {
        this = Inverse(this);
    }

    public void Transpose()
    {
        this = Transpose(this);
    }

    /// <summary>
    /// Copy-then-mutate wrapper, so the receiver keeps its values.
    /// </summary>
    public Matrix3x3 DividedByDeterminant()
    {
        Matrix3x3 result = this;
        result.DivideByDeterminant();
        return result;
    }

    /// <summary>
    /// The determinant is computed once, before any row changes, so all three rows use the same
    /// divisor. Recomputing it after Row0 was divided would give a different value. Example:
    /// diag(2, 3, 4) has determinant 24 and becomes diag(1/12, 1/8, 1/6).
    /// </summary>
    public void DivideByDeterminant()
    {
        double det = Determinant();
        Row0 /= det;
        Row1 /= det;
        Row2 /= det;
    }

    /// <summary>
    /// Returns an unchanged copy when the determinant is exactly zero instead of calling Invert. A
    /// tiny but non-zero determinant still goes through Invert.
    /// </summary>
    public Matrix3x3 GetInverse()
    {
        Matrix3x3 result = this;
        if (result.Determinant() != 0)
        {
            result.Invert();
        }

        return result;
    }

    /// <summary>
    /// Scales each row to unit length independently. The rows are not made perpendicular to one
    /// another.
    /// </summary>
    public Matrix3x3 Normalized()
    {
        Matrix3x3 result = this;
        result.Row0 = result.Row0.Normalized();
        result.Row1 = result.Row1.Normalized();
        result.Row2 = result.Row2.Normalized();
        return result;
    }

    /// <summary>
    /// Keeps only each row's length, placed on the diagonal: rows (3, 4, 0), (0, 2, 0), (0, 0, 1)
    /// give diag(5, 2, 1). GetDiagonalLengths returns the same three lengths as a vector.
    /// </summary>
    public Matrix3x3 ToDiagonal()
    {
        Matrix3x3 result = this;
        result.Row0 = new Vector32(result.Row0.GetLength(), 0, 0);
        result.Row1 = new Vector32(0, result.Row1.GetLength(), 0);
        result.Row2 = new Vector32(0, 0, result.Row2.GetLength());
        return result;
    }

    public Vector32 GetDiagonalLengths()
    {
        return new Vector32(Row0.GetLength(), Row1.GetLength(), Row2.GetLength());
    }

    /// <summary>
    /// Converts the matrix to a quaternion in four cases. The square root is taken of the trace
    /// term when it is positive, otherwise of the term built on the largest diagonal entry, so the
    /// later divisor is not near zero. With normalize set, each row is first scaled to unit length
    /// so row scale does not enter the result.
    /// </summary>
    public Quaternion2 ToQuaternion(bool normalize)
    {
        Vector32 row0 = Row0;
        Vector32 row1 = Row1;
        Vector32 row2 = Row2;
        if (normalize)
        {
            row0 = row0.Normalized();
            row1 = row1.Normalized();
            row2 = row2.Normalized();
        }

        Quaternion2 q = default(Quaternion2);
        // A quarter of (trace + 1) is the squared scalar part. For Identity it is 1, giving scalar
        // 1 and a zero vector part.
        double trace = 0.25 * (row0[0] + row1[1] + row2[2] + 1);
        if (trace > 0)
        {
            double sq = Math.Sqrt(trace);
            q.SetScalar(sq);
            sq = 1 / (4 * sq);
            q.VectorX = (row1[2] - row2[1]) * sq;
            q.VectorY = (row2[0] - row0[2]) * sq;
            q.VectorZ = (row0[1] - row1[0]) * sq;
        }
        else if (row0[0] > row1[1] && row0[0] > row2[2])
        {
            // Reached when the trace term is not positive and row0[0] is the largest diagonal
            // entry. X is recovered from the square root and the other three components are
            // divided by it.
            double sq = 2 * Math.Sqrt(1 + row0[0] - row1[1] - row2[2]);
            q.VectorX = 0.25 * sq;
            sq = 1 / sq;
            q.SetScalar((row2[1] - row1[2]) * sq);
            q.VectorY = (row1[0] + row0[1]) * sq;
            q.VectorZ = (row2[0] + row0[2]) * sq;
        }
        else if (row1[1] > row2[2])
        {
            // Same scheme with Y recovered first, used when row1[1] exceeds row2[2].
            double sq = 2 * Math.Sqrt(1 + row1[1] - row0[0] - row2[2]);
            q.VectorY = 0.25 * sq;
            sq = 1 / sq;
            q.SetScalar((row2[0] - row0[2]) * sq);
            q.VectorX = (row1[0] + row0[1]) * sq;
            q.VectorZ = (row2[1] + row1[2]) * sq;
        }
        else
        {
            // Remaining case: Z is recovered first from the row2[2] term.
            double sq = 2 * Math.Sqrt(1 + row2[2] - row0[0] - row1[1]);
            q.VectorZ = 0.25 * sq;
            sq = 1 / sq;
            q.SetScalar((row1[0] - row0[1]) * sq);
            q.VectorX = (row2[0] + row0[2]) * sq;
            q.VectorY = (row2[1] + row1[2]) * sq;
        }

        // Forces a unit quaternion whatever scale the rows had.
        q.Normalize();
        return q;
    }

    /// <summary>
    /// Builds the rotation from the Rodrigues form (outer product of the normalized axis weighted
    /// by 1 - cos, plus cos on the diagonal, plus sine cross terms). The angle is negated before
    /// cos and sin, which gives the same layout as the RotationX/Y/Z factories. Example: axis Z and
    /// angle π/2 give cos 0 and sin -1, so Row0 = (0, 1, 0), Row1 = (-1, 0, 0), Row2 = (0, 0, 1),
    /// matching RotationZ(π/2).
    /// </summary>
    public static void FromAxisAngle(Vector32 axis, double angle, out Matrix3x3 result)
    {
        axis.Normalize();
        double axisX = axis.X;
        double axisY = axis.Y;
        double axisZ = axis.Z;
        double cos = Math.Cos(-angle);
        double sin = Math.Sin(-angle);
        // t weights the axis outer product; since that product is symmetric, only the six products
        // below are needed.
        double t = 1 - cos;
        double tXX = t * axisX * axisX;
        double tXY = t * axisX * axisY;
        double tXZ = t * axisX * axisZ;
        double tYY = t * axisY * axisY;
        double tYZ = t * axisY * axisZ;
        double tZZ = t * axisZ * axisZ;
        double sinX = sin * axisX;
        double sinY = sin * axisY;
        double sinZ = sin * axisZ;
        result.Row0.X = tXX + cos;
        result.Row0.Y = tXY - sinZ;
        result.Row0.Z = tXZ + sinY;
        result.Row1.X = tXY + sinZ;
        result.Row1.Y = tYY + cos;
        result.Row1.Z = tYZ - sinX;
        result.Row2.X = tXZ - sinY;
        result.Row2.Y = tYZ + sinX;
        result.Row2.Z = tZZ + cos;
    }

    public static Matrix3x3 FromAxisAngle(Vector32 axis, double angle)
    {
        Matrix3x3 result;
        FromAxisAngle(axis, angle, out result);
        return result;
    }

    /// <summary>
    /// Goes through axis and angle rather than the quaternion components, so the result follows
    /// FromAxisAngle's sign convention and normalizes the extracted axis.
    /// </summary>
    public static void FromQuaternion(ref Quaternion2 q, out Matrix3x3 result)
    {
        Vector32 axis;
        double angle;
        q.ExtractAxisAngle(out axis, out angle);
        FromAxisAngle(axis, angle, out result);
    }

    public static Matrix3x3 FromQuaternion(Quaternion2 q)
    {
        Matrix3x3 result;
        FromQuaternion(ref q, out result);
        return result;
    }

    /// <summary>
    /// Only the Y/Z block of Identity is replaced, with +sin in Row1.Z and -sin in Row2.Y.
    /// RotationY and RotationZ likewise match FromAxisAngle about their own axes.
    /// </summary>
    public static void RotationX(double angle, out Matrix3x3 result)
    {
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);
        result = Identity;
        result.Row1.Y = cos;
        result.Row1.Z = sin;
        result.Row2.Y = -sin;
        result.Row2.Z = cos;
    }

    public static Matrix3x3 RotationX(double angle)
    {
        Matrix3x3 result;
        RotationX(angle, out result);
        return result;
    }

    public static void RotationY(double angle, out Matrix3x3 result)
    {
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);
        result = Identity;
        result.Row0.X = cos;
        result.Row0.Z = -sin;
        result.Row2.X = sin;
        result.Row2.Z = cos;
    }

    public static Matrix3x3 RotationY(double angle)
    {
        Matrix3x3 result;
        RotationY(angle, out result);
        return result;
    }

    public static void RotationZ(double angle, out Matrix3x3 result)
    {
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);
        result = Identity;
        result.Row0.X = cos;
        result.Row0.Y = sin;
        result.Row1.X = -sin;
        result.Row1.Y = cos;
    }

    public static Matrix3x3 RotationZ(double angle)
    {
        Matrix3x3 result;
        RotationZ(angle, out result);
        return result;
    }

    public static Matrix3x3 UniformScale(double scale)
    {
        Matrix3x3 result;
        UniformScale(scale, out result);
        return result;
    }

    public static Matrix3x3 Scaling(Vector32 scale)
    {
        Matrix3x3 result;
        Scaling(ref scale, out result);
        return result;
    }

    public static Matrix3x3 Scaling(double x, double y, double z)
    {
        Matrix3x3 result;
        Scaling(x, y, z, out result);
        return result;
    }

    /// <summary>
    /// Identity with every diagonal cell set to scale. Scale 0 gives a zero matrix, which
    /// GetInverse then returns unchanged.
    /// </summary>
    public static void UniformScale(double scale, out Matrix3x3 result)
    {
        result = Identity;
        result.Row0.X = scale;
        result.Row1.Y = scale;
        result.Row2.Z = scale;
    }

    /// <summary>
    /// The vector is passed by ref and only read, never written.
    /// </summary>
    public static void Scaling(ref Vector32 scale, out Matrix3x3 result)
    {
        result = Identity;
        result.Row0.X = scale.X;
        result.Row1.Y = scale.Y;
        result.Row2.Z = scale.Z;
    }

    public static void Scaling(double x, double y, double z, out Matrix3x3 result)
    {
        result = Identity;
        result.Row0.X = x;
        result.Row1.Y = y;
        result.Row2.Z = z;
    }

    public static Matrix3x3 Combine(Matrix3x3 left, Matrix3x3 right)
    {
        Matrix3x3 result;
        Combine(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Adds the two matrices entry by entry through Vector32.Add on each row. This is a sum, not
    /// the product that Multiply and operator * compute.
    /// </summary>
    public static void Combine(ref Matrix3x3 left, ref Matrix3x3 right, out Matrix3x3 result)
    {
        Vector32.Add(ref left.Row0, ref right.Row0, out result.Row0);
        Vector32.Add(ref left.Row1, ref right.Row1, out result.Row1);
        Vector32.Add(ref left.Row2, ref right.Row2, out result.Row2);
    }

    public static Matrix3x3 Multiply(Matrix3x3 left, Matrix3x3 right)
    {
        Matrix3x3 result;
        Multiply(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Row-by-column product: result entry (r, c) is the dot product of left row r with right
    /// column c. All eighteen inputs are copied to locals before any result cell is written, so the
    /// same variable can be passed as result and as left or right.
    /// </summary>
    public static void Multiply(ref Matrix3x3 left, ref Matrix3x3 right, out Matrix3x3 result)
    {
        double leftM11 = left.Row0.X;
        double leftM12 = left.Row0.Y;
        double leftM13 = left.Row0.Z;
        double leftM21 = left.Row1.X;
        double leftM22 = left.Row1.Y;
        double leftM23 = left.Row1.Z;
        double leftM31 = left.Row2.X;
        double leftM32 = left.Row2.Y;
        double leftM33 = left.Row2.Z;
        double rightM11 = right.Row0.X;
        double rightM12 = right.Row0.Y;
        double rightM13 = right.Row0.Z;
        double rightM21 = right.Row1.X;
        double rightM22 = right.Row1.Y;
        double rightM23 = right.Row1.Z;
        double rightM31 = right.Row2.X;
        double rightM32 = right.Row2.Y;
        double rightM33 = right.Row2.Z;
        result.Row0.X = leftM11 * rightM11 + leftM12 * rightM21 + leftM13 * rightM31;
        result.Row0.Y = leftM11 * rightM12 + leftM12 * rightM22 + leftM13 * rightM32;
        result.Row0.Z = leftM11 * rightM13 + leftM12 * rightM23 + leftM13 * rightM33;
        result.Row1.X = leftM21 * rightM11 + leftM22 * rightM21 + leftM23 * rightM31;
        result.Row1.Y = leftM21 * rightM12 + leftM22 * rightM22 + leftM23 * rightM32;
        result.Row1.Z = leftM21 * rightM13 + leftM22 * rightM23 + leftM23 * rightM33;
        result.Row2.X = leftM31 * rightM11 + leftM32 * rightM21 + leftM33 * rightM31;
        result.Row2.Y = leftM31 * rightM12 + leftM32 * rightM22 + leftM33 * rightM32;
        result.Row2.Z = leftM31 * rightM13 + leftM32 * rightM23 + leftM33 * rightM33;
    }

    /// <summary>
    /// Gauss-Jordan inversion with full pivoting, done in place on a 3×3 array. Each step picks the
    /// largest-magnitude entry among unused rows and columns, swaps it onto the diagonal, scales
    /// its row and clears its column. The recorded swaps are undone at the end. Example: diag(2, 4,
    /// 5) takes pivots 5, then 4, then 2, and gives diag(0.5, 0.25, 0.2).
    /// </summary>
    public static void InverseInto(ref Matrix3x3 matrix, out Matrix3x3 result)
    {
        int[] columnIndices = new int[3];
        int[] rowIndices = new int[3];
        // Per-column pivot state: -1 means not yet chosen, and the increment below raises it to 0
        // once chosen.
        int[] pivotUsed = { -1, -1, -1 };
        double[,] values =
        {
            { matrix.Row0.X, matrix.Row0.Y, matrix.Row0.Z },
            { matrix.Row1.X, matrix.Row1.Y, matrix.Row1.Z },
            { matrix.Row2.X, matrix.Row2.Y, matrix.Row2.Z }
        };
        int pivotColumn = 0;
        int pivotRow = 0;
        for (int i = 0; i < 3; i++)
        {
            double maxPivot = 0;
            for (int row = 0; row < 3; row++)
            {
                // Also indexed by row: because each pivot is swapped onto the diagonal, row k
                // holds a finished pivot exactly when column k has been chosen.
                if (pivotUsed[row] != 0)
                {
                    for (int column = 0; column < 3; column++)
                    {
                        if (pivotUsed[column] == -1)
                        {
                            double absValue = Math.Abs(values[row, column]);
                            if (absValue > maxPivot)
                            {
                                maxPivot = absValue;
                                pivotRow = row;
                                pivotColumn = column;
                            }
                        }
                        else if (pivotUsed[column] > 0)
                        {
                            // A column counted more than once ends the loop and returns the input
                            // unchanged.
                            result = matrix;
                            return;
                        }
                    }
                }
            }

            pivotUsed[pivotColumn]++;
            // Moves the pivot row into position pivotColumn so the pivot lands on the diagonal.
            // rowIndices and columnIndices keep the pair for the unswap pass.
            if (pivotRow != pivotColumn)
            {
                for (int column = 0; column < 3; column++)
                {
                    double swap = values[pivotRow, column];
                    values[pivotRow, column] = values[pivotColumn, column];
                    values[pivotColumn, column] = swap;
                }
            }

            rowIndices[i] = pivotRow;
            columnIndices[i] = pivotColumn;
            double pivot = values[pivotColumn, pivotColumn];
            // A zero diagonal pivot throws InvalidOperationException.
            if (pivot == 0)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076885375));
            }

            double oneOverPivot = 1 / pivot;
            // Setting the pivot cell to 1 before scaling the row leaves 1/pivot there, which is
            // the inverse's entry in this in-place scheme.
            values[pivotColumn, pivotColumn] = 1;
            for (int column = 0; column < 3; column++)
            {
                values[pivotColumn, column] *= oneOverPivot;
            }

            for (int row = 0; row < 3; row++)
            {
                if (pivotColumn != row)
                {
                    double factor = values[row, pivotColumn];
                    // Clearing the cell before subtracting makes it end as -factor/pivot, the
                    // inverse's entry, rather than zero.
                    values[row, pivotColumn] = 0;
                    for (int column = 0; column < 3; column++)
                    {
                        values[row, column] -= values[pivotColumn, column] * factor;
                    }
                }
            }
        }

        // Undoes the row interchanges as column swaps, last one first. When rowIndex equals
        // columnIndex the swap changes nothing.
        for (int j = 2; j >= 0; j--)
        {
            int rowIndex = rowIndices[j];
            int columnIndex = columnIndices[j];
            for (int k = 0; k < 3; k++)
            {
                double swap = values[k, rowIndex];
                values[k, rowIndex] = values[k, columnIndex];
                values[k, columnIndex] = swap;
            }
        }

        result.Row0.X = values[0, 0];
        result.Row0.Y = values[0, 1];
        result.Row0.Z = values[0, 2];
        result.Row1.X = values[1, 0];
        result.Row1.Y = values[1, 1];
        result.Row1.Z = values[1, 2];
        result.Row2.X = values[2, 0];
        result.Row2.Y = values[2, 1];
        result.Row2.Z = values[2, 2];
    }

    public static Matrix3x3 Inverse(Matrix3x3 matrix)
    {
        Matrix3x3 result;
        InverseInto(ref matrix, out result);
        return result;
    }

    /// <summary>
    /// Columns of the input become the rows of the result.
    /// </summary>
    public static Matrix3x3 Transpose(Matrix3x3 matrix)
    {
        return new Matrix3x3(matrix.GetColumn0(), matrix.GetColumn1(), matrix.GetColumn2());
    }

    public static void TransposeInto(ref Matrix3x3 matrix, out Matrix3x3 result)
    {
        result.Row0 = matrix.GetColumn0();
        result.Row1 = matrix.GetColumn1();
        result.Row2 = matrix.GetColumn2();
    }

    public static Matrix3x3 operator *(Matrix3x3 left, Matrix3x3 right)
    {
        return Multiply(left, right);
    }

    /// <summary>
    /// Delegates to Equals, which compares the three rows with Vector32's == operator.
    /// </summary>
    public static bool operator ==(Matrix3x3 left, Matrix3x3 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Matrix3x3 left, Matrix3x3 right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077894062), Row0, Row1, Row2);
    }

    /// <summary>
    /// Folds the three row hashes with multiplier 397, so the rows' order affects the hash.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = Row0.GetHashCode();
        hashCode = (hashCode * 397) ^ Row1.GetHashCode();
        hashCode = (hashCode * 397) ^ Row2.GetHashCode();
        return hashCode;
    }

    /// <summary>
    /// Any object that is not a boxed Matrix3x3, null included, returns false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is Matrix3x3))
        {
            return false;
        }

        return Equals((Matrix3x3)obj);
    }

    public bool Equals(Matrix3x3 other)
    {
        return Row0 == other.Row0 && Row1 == other.Row1
                                  && Row2 == other.Row2;
    }
}
