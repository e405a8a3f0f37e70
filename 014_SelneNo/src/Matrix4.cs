/*
 * Provides a 4x4 double matrix stored as elements[row, column] and applied to column vectors, with
 * w at index 3. Constructors start from the identity, and the static factories overwrite only the
 * entries they need. The operators and Transform combine these matrices and apply them to vectors.
 * Inverse runs DecomposeLu once on a copy and then calls SolveLu for each unit column. Determinant
 * uses its own pivoted elimination on a separate copy. GetElements and SetElements expose the live
 * array with no copying, so writes made through them change the matrix.
 */
using System;
using System.Text;

[Tag]
internal sealed class Matrix4 : ICloneable
{
    /// <summary>
    /// Translation places its offsets in column 3, so Transform treats its argument as a column
    /// vector whose fourth entry is w.
    /// </summary>
    private double[,] elements = new double[4, 4];

    public Matrix4()
    {
        this.SetIdentity();
    }

    /// <summary>
    /// When isOut is false, values are read row by row into the top three rows. Twelve values fill
    /// a 3x4 block, and nine values fill the upper-left 3x3 block. For example, {1,2,3,4, 5,6,7,8,
    /// 9,10,11,12} puts 4, 8 and 12 in column 3. With isOut and sixteen values, each group of four
    /// becomes a column instead.
    /// </summary>
    public Matrix4(double[] values, bool isOut)
    {
        int num = values.Length == 12 ? 1 : 0;
        for (int extra = isOut ? 1 : 0, index1 = 0; index1 < 3 + extra; ++index1)
        {
            for (int index2 = 0; index2 < 3 + num + (isOut ? 1 : 0); ++index2)
            {
                if (isOut)
                    this.elements[index2, index1] = values[index1 * (3 + num + (isOut ? 1 : 0)) + index2];
                else
                    this.elements[index1, index2] = values[index1 * (3 + num + (isOut ? 1 : 0)) + index2];
            }
        }
        // The bottom-right entry is forced to 1 after the copy.
        this.elements[3, 3] = 1.0;
    }

    /// <summary>
    /// Returns the live array, so writes through it change this matrix.
    /// </summary>
    public double[,] GetElements() => this.elements;

    /// <summary>
    /// Stores the given array as it is. It must be 4x4, because every other member indexes up to
    /// [3, 3].
    /// </summary>
    public void SetElements(double[,] val) => this.elements = val;

    /// <summary>
    /// Copies entry by entry into a fresh matrix, so later changes to either matrix do not affect
    /// the other.
    /// </summary>
    public static Matrix4 Copy(Matrix4 src)
    {
        Matrix4 matrix = new Matrix4();
        for (int index1 = 0; index1 < 4; ++index1)
        {
            for (int index2 = 0; index2 < 4; ++index2)
                matrix.GetElements()[index1, index2] = src.GetElements()[index1, index2];
        }
        return matrix;
    }

    /// <summary>
    /// Only the first three diagonal entries are set, so w passes through unchanged.
    /// </summary>
    public static Matrix4 Scale(double x, double y, double z)
    {
        Matrix4 matrix = new Matrix4();
        matrix.elements[0, 0] = x;
        matrix.elements[1, 1] = y;
        matrix.elements[2, 2] = z;
        return matrix;
    }

    /// <summary>
    /// Each axis becomes a column, and the fourth component of each vector is ignored. Row 3 and
    /// column 3 stay at their identity values.
    /// </summary>
    public static Matrix4 FromBasisVectors(Vector4D xAxis, Vector4D yAxis, Vector4D zAxis)
    {
        Matrix4 matrix = new Matrix4();
        matrix.elements[0, 0] = xAxis.GetX();
        matrix.elements[1, 0] = xAxis.GetY();
        matrix.elements[2, 0] = xAxis.GetZ();
        matrix.elements[0, 1] = yAxis.GetX();
        matrix.elements[1, 1] = yAxis.GetY();
        matrix.elements[2, 1] = yAxis.GetZ();
        matrix.elements[0, 2] = zAxis.GetX();
        matrix.elements[1, 2] = zAxis.GetY();
        matrix.elements[2, 2] = zAxis.GetZ();
        return matrix;
    }

    /// <summary>
    /// Converts the angle from degrees to radians. For example, at 90 degrees the matrix maps
    /// (0,1,0,1) to (0,0,1,1).
    /// </summary>
    public static Matrix4 RotationX(double angle)
    {
        angle = angle * Math.PI / 180.0;
        double num1 = Math.Sin(angle);
        double num2 = Math.Cos(angle);
        // The nested initializer writes into the array created by the constructor, so every entry
        // it does not name keeps its identity value.
        return new Matrix4()
        {
            elements = {
      [1, 1] = num2,
      [1, 2] = -num1,
      [2, 1] = num1,
      [2, 2] = num2
    }
        };
    }

    /// <summary>
    /// At 90 degrees, (1,0,0,1) maps to (0,0,-1,1).
    /// </summary>
    public static Matrix4 RotationY(double angle)
    {
        angle = angle * Math.PI / 180.0;
        double num1 = Math.Sin(angle);
        double num2 = Math.Cos(angle);
        return new Matrix4()
        {
            elements = {
      [0, 0] = num2,
      [0, 2] = num1,
      [2, 0] = -num1,
      [2, 2] = num2
    }
        };
    }

    /// <summary>
    /// At 90 degrees, (1,0,0,1) maps to (0,1,0,1).
    /// </summary>
    public static Matrix4 RotationZ(double angle)
    {
        angle = angle * Math.PI / 180.0;
        double num1 = Math.Sin(angle);
        double num2 = Math.Cos(angle);
        return new Matrix4()
        {
            elements = {
      [0, 0] = num2,
      [0, 1] = -num1,
      [1, 0] = num1,
      [1, 1] = num2
    }
        };
    }

    /// <summary>
    /// Row 1 becomes (0,0,-1,0) and row 2 becomes all zeros, so Transform maps (x,y,z,w) to
    /// (x,-z,0,w).
    /// </summary>
    public static Matrix4 SwapYZ()
    {
        Matrix4 matrix = new Matrix4();
        matrix.elements[1, 1] = 0.0;
        matrix.elements[2, 2] = 0.0;
        matrix.elements[1, 2] = -1.0;
        return matrix;
    }

    /// <summary>
    /// Clearing [2,2] sends every z to 0 and leaves x, y and w as they are.
    /// </summary>
    public static Matrix4 ZeroLastDiagonal()
    {
        Matrix4 matrix = new Matrix4();
        matrix.elements[2, 2] = 0.0;
        return matrix;
    }

    /// <summary>
    /// Row 0 becomes (0,0,-1,0) and row 2 becomes all zeros, so (x,y,z,w) maps to (-z,y,0,w).
    /// </summary>
    public static Matrix4 FlipXZ()
    {
        Matrix4 matrix = new Matrix4();
        matrix.elements[0, 0] = 0.0;
        matrix.elements[2, 2] = 0.0;
        matrix.elements[0, 2] = -1.0;
        return matrix;
    }

    /// <summary>
    /// Scales all sixteen entries, including row 3 and column 3.
    /// </summary>
    public static Matrix4 operator *(Matrix4 src1, double num)
    {
        Matrix4 matrix = new Matrix4();
        for (int index1 = 0; index1 < 4; ++index1)
        {
            for (int index2 = 0; index2 < 4; ++index2)
                matrix.elements[index1, index2] = src1.elements[index1, index2] * num;
        }
        return matrix;
    }

    public static Matrix4 operator +(Matrix4 src1, Matrix4 src2)
    {
        Matrix4 matrix = new Matrix4();
        for (int index1 = 0; index1 < 4; ++index1)
        {
            for (int index2 = 0; index2 < 4; ++index2)
                matrix.elements[index1, index2] = src1.elements[index1, index2] + src2.elements[index1, index2];
        }
        return matrix;
    }

    /// <summary>
    /// fovY goes straight into Math.Tan, so it is in radians, unlike the rotation factories, which
    /// take degrees. For example, fovY = π/2 gives [1,1] = 1 and [0,0] = 1 / aspectRatio. Equal
    /// zFar and zNear divide by zero in doubles and produce infinities or NaN, not an exception.
    /// </summary>
    public static Matrix4 Perspective(
      double fovY,
      double aspectRatio,
      double zFar,
      double zNear,
      double h)
    {
        Matrix4 matrix = new Matrix4();
        matrix.elements[0, 0] = 1.0 / Math.Tan(fovY / 2.0) / aspectRatio;
        matrix.elements[0, 1] = 0.0;
        matrix.elements[0, 2] = 0.0;
        matrix.elements[0, 3] = 0.0;
        matrix.elements[1, 0] = 0.0;
        matrix.elements[1, 1] = 1.0 / Math.Tan(fovY / 2.0);
        matrix.elements[1, 2] = 0.0;
        matrix.elements[1, 3] = 0.0;
        matrix.elements[2, 0] = 0.0;
        matrix.elements[2, 1] = 0.0;
        matrix.elements[2, 2] = (zFar + zNear) / (zFar - zNear);
        matrix.elements[2, 3] = 2.0 * zFar * zNear / (zFar - zNear);
        matrix.elements[3, 0] = 0.0;
        matrix.elements[3, 1] = 0.0;
        matrix.elements[3, 2] = -1.0 / h;
        matrix.elements[3, 3] = 1.0;
        return matrix;
    }

    /// <summary>
    /// Returns a new matrix and leaves m unchanged.
    /// </summary>
    public static Matrix4 Transpose(Matrix4 m)
    {
        Matrix4 matrix = new Matrix4();
        for (int index1 = 0; index1 < 4; ++index1)
        {
            for (int index2 = 0; index2 < 4; ++index2)
                matrix.elements[index1, index2] = m.elements[index2, index1];
        }
        return matrix;
    }

    /// <summary>
    /// Both angles are in degrees. Row 2 ends up all zeros, so the result always has z = 0. For
    /// example, angles of 0 and 0 map (x,y,z,1) to (x,y,0,1).
    /// </summary>
    public static Matrix4 FromAngles(double horAngle, double verAngle)
    {
        Matrix4 matrix = new Matrix4();
        double num1 = Math.Sin(horAngle * Math.PI / 180.0);
        double num2 = Math.Cos(horAngle * Math.PI / 180.0);
        double num3 = Math.Sin(verAngle * Math.PI / 180.0);
        double num4 = Math.Cos(verAngle * Math.PI / 180.0);
        matrix.elements[0, 0] = num4;
        matrix.elements[0, 2] = num3;
        matrix.elements[1, 0] = num1 * num3;
        matrix.elements[1, 1] = num2;
        matrix.elements[1, 2] = -num1 * num4;
        matrix.elements[2, 2] = 0.0;
        return matrix;
    }

    /// <summary>
    /// The offsets live in column 3, so they scale with w. With w = 1, the point (0,0,0,1) becomes
    /// (urank, vrank, wrank, 1).
    /// </summary>
    public static Matrix4 Translation(double urank, double vrank, double wrank)
    {
        return new Matrix4()
        {
            elements = { [0, 3] = urank, [1, 3] = vrank, [2, 3] = wrank }
        };
    }

    /// <summary>
    /// Computes the standard row-by-column product. When the result is applied through Transform,
    /// src2 acts on the vector first.
    /// </summary>
    public static Matrix4 operator *(Matrix4 src1, Matrix4 src2)
    {
        Matrix4 matrix = new Matrix4();
        for (int index1 = 0; index1 < 4; ++index1)
        {
            for (int index2 = 0; index2 < 4; ++index2)
            {
                double num = 0.0;
                for (int index3 = 0; index3 < 4; ++index3)
                    num += src1.elements[index1, index3] * src2.elements[index3, index2];
                matrix.elements[index1, index2] = num;
            }
        }
        return matrix;
    }

    /// <summary>
    /// x needs at least four entries. The result is not divided by its fourth component.
    /// </summary>
    public double[] Transform(double[] x)
    {
        double[] numArray = new double[4];
        for (int index1 = 0; index1 < 4; ++index1)
        {
            for (int index2 = 0; index2 < 4; ++index2)
                numArray[index1] += this.elements[index1, index2] * x[index2];
        }
        return numArray;
    }

    /// <summary>
    /// Builds an orthonormal-looking frame around p from Vector4D.Cross and Normalized. The rows
    /// hold the first axis, the negated second axis and the negated p. p itself is used as given,
    /// without normalizing.
    /// </summary>
    public static Matrix4 BasisRows(Vector4D p)
    {
        Vector4D cross;
        Vector4D a = new Vector4D(0.0, 1.0, 0.0, 1.0);
        Vector4D b = new Vector4D(0.0, 0.0, 1.0, 1.0);
        Matrix4 matrix = new Matrix4();
        // The helper axis switches from (0,0,1) to (0,1,0) when p lies close to the z axis. For
        // example, p = (0.01, 0, 1) passes both 1/64 checks and uses (0,1,0), which keeps the
        // helper from being nearly parallel to p.
        if (Math.Abs(p.GetX()) < 1 / 64.0 && Math.Abs(p.GetY()) < 1 / 64.0)
            cross = Vector4D.Cross(a, p);
        else
            cross = Vector4D.Cross(b, p);
        Vector4D aVector3d1 = cross.Normalized();
        Vector4D aVector3d2 = Vector4D.Cross(p, aVector3d1).Normalized();
        matrix.GetElements()[0, 0] = aVector3d1.GetX();
        matrix.GetElements()[0, 1] = aVector3d1.GetY();
        matrix.GetElements()[0, 2] = aVector3d1.GetZ();
        matrix.GetElements()[1, 0] = -aVector3d2.GetX();
        matrix.GetElements()[1, 1] = -aVector3d2.GetY();
        matrix.GetElements()[1, 2] = -aVector3d2.GetZ();
        matrix.GetElements()[2, 0] = -p.GetX();
        matrix.GetElements()[2, 1] = -p.GetY();
        matrix.GetElements()[2, 2] = -p.GetZ();
        // Only the first three entries of row 3 are cleared, so [3,3] keeps the 1 from the
        // constructor. Column 3 stays zero, so the matrix adds no translation.
        matrix.GetElements()[3, 0] = 0.0;
        matrix.GetElements()[3, 1] = 0.0;
        matrix.GetElements()[3, 2] = 0.0;
        return matrix;
    }

    /// <summary>
    /// Puts a in row 0 and the negated b in row 1, and zeros row 2. The multiplication by
    /// Scale(1,-1,1) then negates column 1. For example, a = (1,0,0) and b = (0,1,0) give rows
    /// (1,0,0) and (0,1,0).
    /// </summary>
    public static Matrix4 FromRotationPair(Vector4D a, Vector4D b)
    {
        Matrix4 matrix = new Matrix4()
        {
            elements = {
      [0, 0] = a.GetX(),
      [0, 1] = a.GetY(),
      [0, 2] = a.GetZ(),
      [1, 0] = -b.GetX(),
      [1, 1] = -b.GetY(),
      [1, 2] = -b.GetZ(),
      [2, 0] = 0.0,
      [2, 1] = 0.0,
      [2, 2] = 0.0,
      [3, 0] = 0.0,
      [3, 1] = 0.0,
      [3, 2] = 0.0
    }
        };
        return matrix * Matrix4.Scale(1.0, -1.0, 1.0);
    }

    /// <summary>
    /// Uses the same helper-axis choice and normalized axes as BasisRows. Here they become columns:
    /// first axis, second axis and p, none of them negated. Row 3 and column 3 are set to identity.
    /// </summary>
    public static Matrix4 BasisColumns(Vector4D p)
    {
        Vector4D cross;
        Vector4D a = new Vector4D(0.0, 1.0, 0.0, 1.0);
        Vector4D b = new Vector4D(0.0, 0.0, 1.0, 1.0);
        Matrix4 matrix = new Matrix4();
        if (Math.Abs(p.GetX()) < 1 / 64.0 && Math.Abs(p.GetY()) < 1 / 64.0)
            cross = Vector4D.Cross(a, p);
        else
            cross = Vector4D.Cross(b, p);
        Vector4D aVector3d1 = cross.Normalized();
        Vector4D aVector3d2 = Vector4D.Cross(p, aVector3d1).Normalized();
        matrix.elements[0, 0] = aVector3d1.GetX();
        matrix.elements[0, 1] = aVector3d2.GetX();
        matrix.elements[0, 2] = p.GetX();
        matrix.elements[0, 3] = 0.0;
        matrix.elements[1, 0] = aVector3d1.GetY();
        matrix.elements[1, 1] = aVector3d2.GetY();
        matrix.elements[1, 2] = p.GetY();
        matrix.elements[1, 3] = 0.0;
        matrix.elements[2, 0] = aVector3d1.GetZ();
        matrix.elements[2, 1] = aVector3d2.GetZ();
        matrix.elements[2, 2] = p.GetZ();
        matrix.elements[2, 3] = 0.0;
        matrix.elements[3, 0] = 0.0;
        matrix.elements[3, 1] = 0.0;
        matrix.elements[3, 2] = 0.0;
        matrix.elements[3, 3] = 1.0;
        return matrix;
    }

    /// <summary>
    /// Solves A·x = e_i for each unit vector e_i and stores each solution as column i of the
    /// result. A pivot below 1e-10 makes DecomposeLu throw InvalidOperationException, so singular
    /// matrices fail instead of returning infinities.
    /// </summary>
    public Matrix4 Inverse()
    {
        int num1 = 4;
        double[,] m = new double[num1, num1];
        // Works on a clone because DecomposeLu overwrites the array it is given with its L and U
        // factors.
        Matrix4 matrix = (Matrix4)this.Clone();
        int[] permutation = Matrix4.DecomposeLu(matrix.elements);
        for (int index1 = 0; index1 < num1; ++index1)
        {
            double[] numArray = new double[num1];
            numArray[index1] = 1.0;
            double[] x = Matrix4.SolveLu(matrix.elements, permutation, numArray);
            for (int index2 = 0; index2 < x.Length; ++index2)
                m[index2, index1] = x[index2];
        }
        return new Matrix4() { elements = m };
    }

    /// <summary>
    /// Array.Copy copies the sixteen entries of the 2-D array in row-major order into the new
    /// matrix's own array.
    /// </summary>
    public object Clone()
    {
        Matrix4 matrix = new Matrix4();
        Array.Copy(this.elements, matrix.elements, 16);
        return matrix;
    }

    /// <summary>
    /// Writes one line per row with four values separated by two spaces. Each value is formatted
    /// with the default culture-dependent ToString.
    /// </summary>
    internal string FormatRows()
    {
        StringBuilder builder = new StringBuilder();
        string format = "{0}  {1}  {2}  {3} \n";
        for (int index = 0; index < 4; ++index)
            builder.AppendFormat(format, this.elements[index, 0], this.elements[index, 1], this.elements[index, 2], this.elements[index, 3]);
        return builder.ToString();
    }

    public double Determinant()
    {
        double num1 = 0.0;
        // Eliminates on a copy so that this matrix is left untouched.
        Matrix4 matrix = new Matrix4();
        for (int index1 = 0; index1 < 4; ++index1)
        {
            for (int index2 = 0; index2 < 4; ++index2)
                matrix.elements[index1, index2] = this.elements[index1, index2];
        }
        // Eliminates below the diagonal, swapping up the largest pivot in each column; each swap
        // flips the sign. The determinant is the signed product of the resulting diagonal; for
        // example, diag(2, 3, 4, 1) gives 24.
        double sign = 1.0;
        // Only three columns need elimination, because the last row has nothing below it.
        for (int index3 = 0; index3 < 3; ++index3)
        {
            int pivot = index3;
            for (int row = index3 + 1; row < 4; ++row)
            {
                if (Math.Abs(matrix.elements[row, index3]) > Math.Abs(matrix.elements[pivot, index3]))
                    pivot = row;
            }
            if (pivot != index3)
            {
                for (int col = 0; col < 4; ++col)
                {
                    double tmp = matrix.elements[index3, col];
                    matrix.elements[index3, col] = matrix.elements[pivot, col];
                    matrix.elements[pivot, col] = tmp;
                }
                sign = -sign;
            }
            // After the pivot swap, a zero here means the whole column at and below the diagonal
            // is zero. The diagonal product is then 0, so elimination can be skipped.
            if (matrix.elements[index3, index3] == 0.0)
                continue;
            for (int index4 = index3 + 1; index4 < 4; ++index4)
            {
                num1 = matrix.elements[index4, index3] / matrix.elements[index3, index3];
                for (int index5 = index3; index5 < 4; ++index5)
                    matrix.elements[index4, index5] -= num1 * matrix.elements[index3, index5];
            }
        }
        double num2 = sign;
        for (int index = 0; index < 4; ++index)
            num2 *= matrix.elements[index, index];
        return num2;
    }

    protected void SetIdentity()
    {
        for (int index1 = 0; index1 < 4; ++index1)
        {
            for (int index2 = 0; index2 < 4; ++index2)
                this.elements[index1, index2] = index1 != index2 ? 0.0 : 1.0;
        }
    }

    /// <summary>
    /// Prints each row on its own line as tab-separated values with twenty decimal places.
    /// </summary>
    internal void PrintToConsole()
    {
        for (int index1 = 0; index1 < 4; ++index1)
        {
            string str = string.Empty;
            for (int index2 = 0; index2 < 4; ++index2)
                str += this.elements[index1, index2].ToString("F20") + "\t";
            Console.WriteLine(str);
        }
    }

    /// <summary>
    /// Expects A in the in-place LU form produced by DecomposeLu: L below the diagonal with an
    /// implicit unit diagonal, and U on and above it. It forward-substitutes the permuted
    /// right-hand side and then back-substitutes through U.
    /// </summary>
    private static double[] SolveLu(double[,] A, int[] perm, double[] b)
    {
        // Derives the last index from the element count. A 4x4 array has Length 16, its square
        // root is 4, and this gives 3.
        int num1 = (int)Math.Round(Math.Sqrt((double)A.Length)) - 1;
        double[] numArray1 = new double[num1 + 1];
        double[] numArray2 = new double[num1 + 1];
        double num2 = 0.0;
        double num3 = 0.0;
        for (int index1 = 0; index1 <= num1; ++index1)
        {
            num2 = 0.0;
            for (int index2 = 0; index2 <= index1 - 1; ++index2)
            {
                double num5;
                if (index1 != index2)
                    num5 = A[index1, index2];
                else
                    num5 = 1.0;
                double num6 = num5;
                double num7 = num2;
                double num8 = numArray2[index2];
                num2 = num7 + num6 * num8;
            }
            // Picks b in the row order recorded by perm, so the solve matches the row swaps made
            // during decomposition.
            numArray2[index1] = b[perm[index1]] - num2;
        }
        // Back substitution runs from the last row upwards. It divides by the U diagonal, which
        // the decomposition guarantees is at least 1e-10 in magnitude.
        for (int index = num1; index >= 0; --index)
        {
            num3 = 0.0;
            for (int index3 = index + 1; index3 <= num1; ++index3)
                num3 += A[index, index3] * numArray1[index3];
            numArray1[index] = (numArray2[index] - num3) / A[index, index];
        }
        return numArray1;
    }

    /// <summary>
    /// Performs Doolittle LU decomposition with partial pivoting, written in place into A. It
    /// returns perm, where perm[i] is the original row now at position i. For example, if column 0
    /// is largest in row 2, rows 0 and 2 swap and perm becomes [2,1,0,3].
    /// </summary>
    private static int[] DecomposeLu(double[,] A)
    {
        int num1 = (int)Math.Round(Math.Sqrt((double)A.Length)) - 1;
        int[] numArray = new int[num1 + 1];
        double num2 = 0.0;
        int index = 0;
        for (int index1 = 0; index1 <= num1; ++index1)
            numArray[index1] = index1;
        for (int index2 = 0; index2 <= num1; ++index2)
        {
            num2 = 0.0;
            for (int index3 = index2; index3 <= num1; ++index3)
            {
                if (Math.Abs(A[index3, index2]) > num2)
                {
                    num2 = Math.Abs(A[index3, index2]);
                    index = index3;
                }
            }
            // Throws when every candidate pivot in the column is below 1e-10 in magnitude.
            if (Math.Abs(num2) < 1E-10)
                throw new InvalidOperationException("Can't find solution for a matrix.");
            int num3 = numArray[index2];
            int num4 = numArray[index];
            numArray[index2] = num4;
            numArray[index] = num3;
            // Swaps whole rows, including the multipliers already stored to the left, so L stays
            // consistent with perm.
            for (int index4 = 0; index4 <= num1; ++index4)
            {
                double num5 = A[index2, index4];
                double num6 = A[index, index4];
                A[index2, index4] = num6;
                A[index, index4] = num5;
            }
            for (int index5 = index2 + 1; index5 <= num1; ++index5)
            {
                // Stores the multiplier in the slot it eliminates, which builds L below the
                // diagonal.
                A[index5, index2] /= A[index2, index2];
                for (int index6 = index2 + 1; index6 <= num1; ++index6)
                    A[index5, index6] -= A[index5, index2] * A[index2, index6];
            }
        }
        return numArray;
    }
}
