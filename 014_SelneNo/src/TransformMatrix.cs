/*
 * Stores a 4x4 matrix of doubles indexed [row, column] and builds 3D transforms from it: scale,
 * rotation, translation, flattening, perspective and basis matrices. Vectors are treated as
 * columns, since TransformVector multiplies the matrix by the vector. As a result, translation
 * sits in column 3, and in a product m1 * m2 the matrix m2 applies first. Every factory starts
 * from an identity matrix and overwrites only the entries it needs. Inverse solves four linear
 * systems against an LU decomposition that DecomposeLu writes in place, so it works on a clone;
 * Determinant eliminates on a copy of its own.
 */
using System;
using System.Text;

[Label]
internal sealed class TransformMatrix : ICloneable
{   
    /// <summary>
    /// Indexed [row, column]; every method here indexes up to [3,3].
    /// </summary>
    private double[,] elements = new double[4, 4];

    /// <summary>
    ///  Creates identity matrix
    /// </summary>
    public TransformMatrix()
    {
        SetIdentity();       
    }

    /// <summary>
    /// Creats matrix from double[] array
    /// </summary>
    public TransformMatrix(double[] array, bool transpose)
    {
        // Check for '3D => 4D' transformation matrix
        var c = array.Length == 12 ? 1 : 0;
        // c is 1 for a 12-value array, giving rows of 4 values, and k is 1 when transpose is set,
        // adding a fourth row and column. For example, 9 values untransposed fill the top-left 3x3
        // row by row, and 12 values fill rows 0..2 including column 3. With transpose, 16 values
        // are read column by column, so array[4] lands in elements[0,1]. Entries not written stay
        // 0, since elements starts all zero.
        for (int k = transpose == true ? 1 : 0, v = 0; v < 3 + k; v++)
        {
            for (var h = 0; h < 3 + c + k; h++)
            {
                if (transpose)
                {
                    elements[h, v] = array[v * (3 + c + k) + h];
                }
                else
                {
                    elements[v, h] = array[v * (3 + c + k) + h];
                }
            }                
        }

        // Forces the corner to 1, even when a 16-value array held another value there.
        elements[3, 3] = 1.0;
    }
    
    /// <summary>
    /// Returns the matrix
    /// </summary>
    public double[,] GetElements()
    {
        // Returns the live array, not a copy, so writes through it change this matrix.
        return elements;
    }

    /// <summary>
    /// Sets the matrix
    /// </summary>
    public void SetElements(double[,] value)
    {
        // Keeps the given array itself.
        elements = value;
    }

    /// <summary>
    /// Create a copy of the matrix
    /// </summary>
    public static TransformMatrix Duplicate(TransformMatrix matrix)
    {
        // Copies all 16 entries into a fresh matrix, so later edits to either one do not affect
        // the other.
        var identity = new TransformMatrix();

        for (var i = 0; i < 4; i++)
        {
            for (var j = 0; j < 4; j++)
            {
                identity.GetElements()[i, j] = matrix.GetElements()[i, j];
            }
        }

        return identity;
    }

    /// <summary>
    /// Create scale matrix for axes
    /// </summary>
    public static TransformMatrix CreateScale(double x, double y, double z)        
    {
        // Only the diagonal changes; [3,3] stays 1 and the translation stays zero.
        var matrix = new TransformMatrix();
        matrix.elements[0, 0] = x;
        matrix.elements[1, 1] = y;
        matrix.elements[2, 2] = z;
        return matrix;
    }

    /// <summary>
    /// Returns a matrix of 3D transformation to a new basis, with transposed axes        
    /// </summary>
    public static TransformMatrix FromColumns(Vector4 a, Vector4 b, Vector4 c)        
    {
        // The three vectors become columns 0, 1 and 2, from their afat, afav and afax values in
        // that order. Row 3 and column 3 keep their identity values.
        var vby = new TransformMatrix();
        vby.elements[0, 0] = a.afat();
        vby.elements[1, 0] = a.afav();
        vby.elements[2, 0] = a.afax();
        vby.elements[0, 1] = b.afat();
        vby.elements[1, 1] = b.afav();
        vby.elements[2, 1] = b.afax();
        vby.elements[0, 2] = c.afat();
        vby.elements[1, 2] = c.afav();
        vby.elements[2, 2] = c.afax();
        return vby;
    }

    /// <summary>
    /// Create matrix of rotation around X axis
    /// </summary>        
    public static TransformMatrix CreateRotationX(double angle)
    {
        // The angle is given in degrees and converted to radians. Only the Y-Z block changes, so x
        // passes through.
        angle = angle * Math.PI / 180;
        var sin = Math.Sin(angle);
        var cos = Math.Cos(angle);

        var matrix = new TransformMatrix();
        matrix.elements[1, 1] = cos;
        matrix.elements[1, 2] = -sin;
        matrix.elements[2, 1] = sin;
        matrix.elements[2, 2] = cos;

        return matrix;
    }

    /// <summary>
    /// Create matrix of rotation around Y axis
    /// </summary>
    public static TransformMatrix CreateRotationY(double angle)
    {
        // The angle is in degrees here too, and the sine signs are placed opposite to the X and Z
        // cases: [0,2] is +sin and [2,0] is -sin.
        angle = angle * Math.PI / 180;
        var sin = Math.Sin(angle);
        var cos = Math.Cos(angle);

        var matrix = new TransformMatrix();
        matrix.elements[0, 0] = cos;
        matrix.elements[0, 2] = sin;
        matrix.elements[2, 0] = -sin;
        matrix.elements[2, 2] = cos;

        return matrix;
    }

    /// <summary>
    /// Create matrix of rotation around Z axis
    /// </summary>
    public static TransformMatrix CreateRotationZ(double angle)
    {
        // For example, 90 degrees gives cos near 0 and sin 1, so TransformVector maps (1, 0, 0, 1)
        // to about (0, 1, 0, 1).
        angle = angle * Math.PI / 180;
        var sin = Math.Sin(angle);
        var cos = Math.Cos(angle);

        var matrix = new TransformMatrix();
        matrix.elements[0, 0] = cos;
        matrix.elements[0, 1] = -sin;
        matrix.elements[1, 0] = sin;
        matrix.elements[1, 1] = cos;

        return matrix;
    }

    /// <summary>
    /// Create matrix with Y Z swapped
    /// </summary>
    public static TransformMatrix FlattenYToZ()
    {
        // Output y becomes -z and output z becomes 0; for example, (2, 3, 5, 1) maps to (2, -5, 0,
        // 1).
        var matrix = new TransformMatrix();
        matrix.elements[1, 1] = 0.0;
        matrix.elements[2, 2] = 0.0;
        matrix.elements[1, 2] = -1.0;
        return matrix;
    }

    /// <summary>
    /// Create matrix with Z axis resetted
    /// </summary>
    public static TransformMatrix FlattenZ()
    {
        // Zeroes the z output; for example, (2, 3, 5, 1) maps to (2, 3, 0, 1).
        var matrix = new TransformMatrix();
        matrix.elements[2, 2] = 0.0;
        return matrix;
    }

    /// <summary>
    /// Create matrix with X Z swapped        
    /// </summary>
    public static TransformMatrix FlattenXToZ()
    {
        // Output x becomes -z and output z becomes 0; for example, (2, 3, 5, 1) maps to (-5, 3, 0,
        // 1).
        var matrix = new TransformMatrix();
        matrix.elements[0, 0] = 0.0;
        matrix.elements[2, 2] = 0.0;
        matrix.elements[0, 2] = -1.0;
        return matrix;
    }

    /// <summary>
    /// Multiply matrix by double scalar
    /// </summary>
    public static TransformMatrix operator *(TransformMatrix matrix, double scale)
    {
        // Scales all 16 entries including [3,3], so identity * 2 has 2 in the corner too.
        var result = new TransformMatrix();
        for (var i = 0; i < 4; i++)
        {
            for (var j = 0; j < 4; j++)
            {
                result.elements[i, j] = matrix.elements[i, j] * scale;
            }
        }

        return result;
    }

    /// <summary>
    /// Add two matrices
    /// </summary>
    public static TransformMatrix operator +(TransformMatrix m1, TransformMatrix m2)
    {
        // Adds entry by entry, so identity + identity also has 2 in [3,3].
        var result = new TransformMatrix();
        for (var i = 0; i < 4; i++)
        {
            for (var j = 0; j < 4; j++)
            {
                result.elements[i, j] = m1.elements[i, j] + m2.elements[i, j];
            }
        }

        return result;
    }
    
    /// <summary>
    /// Create projection matrix
    /// </summary>        
    /// <param name="fovy">Field of view in radians</param>
    /// <param name="aspect">Aspect ratio</param>
    /// <param name="near">Z coord of near clipping plane</param>
    /// <param name="far">Z coord of far clipping plane</param>
    /// <param name="height">Height of screen in cm</param>        
    public static TransformMatrix CreatePerspective(double fovy, double aspect, double near, double far, double height)
    {        
         // Unlike the rotation factories, this one takes fovy in radians. With fovy = π/2 the
         // cotangent is 1, so [1,1] is 1, and an aspect of 2 gives [0,0] = 0.5. If near equals
         // far, the division by zero yields infinite or NaN entries rather than an exception.
         var matrix = new TransformMatrix();
         matrix.elements[0, 0] = 1.0 / Math.Tan(fovy / 2.0) / aspect;
         matrix.elements[0, 1] = 0.0;
         matrix.elements[0, 2] = 0.0;
         matrix.elements[0, 3] = 0.0;

         matrix.elements[1, 0] = 0.0;
         matrix.elements[1, 1] = 1.0 / Math.Tan(fovy / 2.0);
         matrix.elements[1, 2] = 0.0;
         matrix.elements[1, 3] = 0.0;

         matrix.elements[2, 0] = 0.0;
         matrix.elements[2, 1] = 0.0;
         matrix.elements[2, 2] = (far + near) / (far - near);
         matrix.elements[2, 3] = 2.0 * far * near / (far - near);

         matrix.elements[3, 0] = 0.0;
         matrix.elements[3, 1] = 0.0;
         matrix.elements[3, 2] = -1.0 / height;
         matrix.elements[3, 3] = 1.0;

        return matrix;
    }

    /// <summary>
    /// Create transposed matrix
    /// </summary>
    public static TransformMatrix Transpose(TransformMatrix matrix)
    {        
        // Builds a new matrix and leaves the argument unchanged.
        var temp = new TransformMatrix();

        for (var i = 0; i < 4; i++)
        {
            for (var j = 0; j < 4; j++)
            {
                temp.elements[i, j] = matrix.elements[j, i];
            }
        }

        return temp;
    }

    public static TransformMatrix CreateRotationFromAngles(double angle, double yaw)
    {            
        // Both angles are converted from degrees. Setting [2,2] to 0 leaves row 2 all zero, so the
        // output z is always 0; with both angles at 0 the matrix keeps x and y and drops z.
        var matrix = new TransformMatrix();
        var sinAngle = Math.Sin(angle * Math.PI / 180.0);
        var cosAngle = Math.Cos(angle * Math.PI / 180.0);
        var sinYaw = Math.Sin(yaw * Math.PI / 180.0);
        var cosYaw = Math.Cos(yaw * Math.PI / 180.0);

        matrix.elements[0, 0] = cosYaw;
        matrix.elements[0, 2] = sinYaw;
        matrix.elements[1, 0] = sinAngle * sinYaw;
        matrix.elements[1, 1] = cosAngle;
        matrix.elements[1, 2] = -sinAngle * cosYaw;
        matrix.elements[2, 2] = 0;

        return matrix;
    }

    /// <summary>
    /// Create matrix for translation
    /// </summary>        
    public static TransformMatrix CreateTranslation(double x, double y, double z)        
    {
        // The offsets go in column 3, so a vector with w = 1 moves by (x, y, z), while one with w
        // = 0 is unchanged.
        var matrix = new TransformMatrix();
        matrix.elements[0, 3] = x;
        matrix.elements[1, 3] = y;
        matrix.elements[2, 3] = z;
        return matrix;
    }

    /// <summary>
    /// Matrices multiplication        
    /// </summary>
    public static TransformMatrix operator *(TransformMatrix m1, TransformMatrix m2)
    {
        // Row-by-column product: result[i,j] is the sum over k of m1[i,k] * m2[k,j].
        var result = new TransformMatrix();
        for (var i = 0; i < 4; i++)
        {
            for (var j = 0; j < 4; j++)
            {
                double sum = 0;
                for (var k = 0; k < 4; k++)
                {
                    sum += m1.elements[i, k] * m2.elements[k, j];
                }

                result.elements[i, j] = sum;
            }
        }

        return result;
    }
    
    /// <summary>
    /// The vector needs at least 4 entries, and all four result components, including w, are
    /// returned.
    /// </summary>
    public double[] TransformVector(double[] vector)
    {
        var result = new double[4];
        for (var i = 0; i < 4; i++)
        {
            for (var j = 0; j < 4; j++)
            {
                result[i] = result[i] + elements[i, j] * vector[j];
            }
        }

        return result;
    }

    /// <summary>
    /// Picks v1 when both n.afat() and n.afav() are below 1/64 in magnitude, otherwise v2, and
    /// combines it with n through Vector4.afbd; for example, n with afat 0.01 and afav 0 uses v1.
    /// Rows 0, 1 and 2 then hold ux, -vx and -n, and row 3 becomes (0, 0, 0, 1). Column 3 of the
    /// first three rows stays 0 from the identity.
    /// </summary>
    public static TransformMatrix CreateBasisFromNormal(Vector4 n)
    {
        var v1 = new Vector4(0, 1, 0, 1);
        var v2 = new Vector4(0, 0, 1, 1);

        var result = new TransformMatrix();
        Vector4 ux;
        if (Math.Abs(n.afat()) < 1.0 / 64.0 && Math.Abs(n.afav()) < 1.0 / 64.0)
        {
            ux = Vector4.afbd(v1, n);
        }
        else
        {
            ux = Vector4.afbd(v2, n);
        }

        ux = ux.afbk();
        var vx = Vector4.afbd(n, ux).afbk();
        result.GetElements()[0, 0] = ux.afat();
        result.GetElements()[0, 1] = ux.afav();
        result.GetElements()[0, 2] = ux.afax();

        result.GetElements()[1, 0] = -vx.afat();
        result.GetElements()[1, 1] = -vx.afav();
        result.GetElements()[1, 2] = -vx.afax();

        result.GetElements()[2, 0] = -n.afat();
        result.GetElements()[2, 1] = -n.afav();
        result.GetElements()[2, 2] = -n.afax();

        result.GetElements()[3, 0] = 0;
        result.GetElements()[3, 1] = 0;
        result.GetElements()[3, 2] = 0;

        return result;
    }

    public static TransformMatrix CreateFromTwoAxes(Vector4 v, Vector4 n)
    {
        // Row 0 is v, row 1 is -n, row 2 is zeroed and row 3 is (0, 0, 0, 1).
        var result = new TransformMatrix();

        result.GetElements()[0, 0] = v.afat();
        result.GetElements()[0, 1] = v.afav();
        result.GetElements()[0, 2] = v.afax();

        result.GetElements()[1, 0] = -n.afat();
        result.GetElements()[1, 1] = -n.afav();
        result.GetElements()[1, 2] = -n.afax();

        result.GetElements()[2, 0] = 0;
        result.GetElements()[2, 1] = 0;
        result.GetElements()[2, 2] = 0;

        result.GetElements()[3, 0] = 0;
        result.GetElements()[3, 1] = 0;
        result.GetElements()[3, 2] = 0;

        // Right-multiplying by CreateScale(1, -1, 1) negates column 1, so [0,1] ends as -v.afav()
        // and [1,1] as n.afav().
        return result *CreateScale(1, -1, 1);
    }

    /// <summary>
    /// Uses the same choice of helper vector as CreateBasisFromNormal. Here the results go into
    /// columns 0, 1 and 2 without negation, with n itself in column 2.
    /// </summary>
    public static TransformMatrix CreateFromNormalColumns(Vector4 n)
    {
        var v1 = new Vector4(0, 1, 0, 1);
        var v2 = new Vector4(0, 0, 1, 1);

        var result = new TransformMatrix();
        Vector4 vx;
        if (Math.Abs(n.afat()) < 1.0 / 64.0 && Math.Abs(n.afav()) < 1.0 / 64.0)
        {
            vx = Vector4.afbd(v1, n);
        }
        else
        {
            vx = Vector4.afbd(v2, n);
        }

        vx = vx.afbk();
        var y = Vector4.afbd(n, vx).afbk();
        result.elements[0, 0] = vx.afat();
        result.elements[0, 1] = y.afat();
        result.elements[0, 2] = n.afat();
        result.elements[0, 3] = 0;
        result.elements[1, 0] = vx.afav();
        result.elements[1, 1] = y.afav();
        result.elements[1, 2] = n.afav();
        result.elements[1, 3] = 0;
        result.elements[2, 0] = vx.afax();
        result.elements[2, 1] = y.afax();
        result.elements[2, 2] = n.afax();
        result.elements[2, 3] = 0;
        result.elements[3, 0] = 0;
        result.elements[3, 1] = 0;
        result.elements[3, 2] = 0;
        result.elements[3, 3] = 1;

        return result;
    }

    /// <summary>
    /// Create inverse matrix
    /// </summary>
    public TransformMatrix Inverse()
    {
        int i, j;
        var range = 4;
        var result = new double[range, range];
        // DecomposeLu overwrites the array it receives, so the work is done on a clone and this
        // matrix stays unchanged.
        var clone = (TransformMatrix)Clone();
        double[] x;
        double[] b;

        // transform 
        var vu = DecomposeLu(clone.elements);
        // compute one column per iteration
        for (i = 0; i < range; i++)
        {
            x = new double[range];
            // create identity in columns               
            x[i] = 1;
            // SolveLu uses the decomposed array and the row order vu. A singular matrix has
            // already thrown InvalidOperationException from DecomposeLu.
            b = SolveLu(clone.elements, vu, x);
            for (j = 0; j < b.Length; j++)
            {
                result[j, i] = b[j];
            }
        }

        // The object initializer replaces the identity array built by the constructor with the
        // result.
        return new TransformMatrix {elements = result};
    }

    public object Clone()
    {
        var matrix = new TransformMatrix();
        // Array.Copy treats both 4x4 arrays as 16 values in row order, so this is a full value
        // copy.
        Array.Copy(elements, matrix.elements, 16);
        return matrix;
    }
    
    internal string FormatElements()
    {
        var sb = new StringBuilder();
        // The template from StringTable is applied to each row's four values, and the rows are
        // appended in order with nothing added between them.
        var template = StringTable.GetString(1522677953);
        for (var i = 0; i < 4; i++)
        {
            sb.AppendFormat(template, elements[i, 0], elements[i, 1], elements[i, 2], elements[i, 3]);
        }

        return sb.ToString();
    }

    public double Determinant()
    {
        int i;
        TransformMatrix clone;
        double det = 0;
        // Eliminates on a copy so this matrix is left unchanged.
        clone = new TransformMatrix();

        for (var j = 0; j < 4; j++)
        {
            for (var k = 0; k < 4; k++)
            {
                clone.GetElements()[j, k] = GetElements()[j, k];
            }                    
        }

        var sign = 1.0;
        // Partial pivoting on columns 0 to 2: the row with the largest absolute value in column i
        // is swapped up.
        for (i = 0; i < 3; i++)
        {
            var pivot = i;
            for (var j = i + 1; j < 4; j++)
            {
                if (Math.Abs(clone.GetElements()[j, i]) > Math.Abs(clone.GetElements()[pivot, i]))
                {
                    pivot = j;
                }
            }

            if (pivot != i)
            {
                for (var k = 0; k < 4; k++)
                {
                    var swap = clone.GetElements()[i, k];
                    clone.GetElements()[i, k] = clone.GetElements()[pivot, k];
                    clone.GetElements()[pivot, k] = swap;
                }

                sign = -sign;
            }

            // A zero pivot after the swap means the column is zero from row i down. Elimination is
            // skipped, and the zero diagonal entry makes the result 0.
            if (clone.GetElements()[i, i] == 0)
            {
                continue;
            }

            for (var j = i + 1; j < 4; j++)
            {
                // det holds the row multiplier here and is reset before the final product. For
                // example, CreateScale(2, 3, 4) needs no swaps and gives 2 * 3 * 4 = 24.
                det = clone.GetElements()[j, i] / clone.GetElements()[i, i];
                for (var k = i; k < 4; k++)
                {
                    clone.GetElements()[j, k] = clone.GetElements()[j, k] - det * clone.GetElements()[i, k];
                }
            }                
        }

        // Each row swap flips the sign and the other row operations leave the determinant
        // unchanged, so it equals the signed product of the diagonal.
        det = sign;
        for (i = 0; i < 4; i++)
        {
            det *= clone.GetElements()[i, i];
        }

        return det;
    }

    /// <summary>
    /// Create identity matrix
    /// </summary>
    protected void SetIdentity()
    {
        for (var i = 0; i < 4; i++)
        {
            for (var j = 0; j < 4; j++)
            {
                if (i == j)
                {
                    elements[i, j] = 1;
                }
                else
                {
                    elements[i, j] = 0;
                }
            }
        }
    }

    internal void PrintRows()
    {
        for (var i = 0; i < 4; i++)
        {
            var row = string.Empty;
            for (var j = 0; j < 4; j++)
            {
                // Each value is formatted with a format string and followed by a separator, both
                // taken from StringTable, with one console line per row.
                row += elements[i, j].ToString(StringTable.GetString(1522677950)) + StringTable.GetString(1522677922);
            }

            System.Console.WriteLine(row);
        }
    }

    // Solves the system using the LU decomposition with partial pivoting
    private static double[] SolveLu(double[,] a, int[] vu, double[] b)
    {
        // ax is the last index, found from the element count: 16 entries give 4 - 1 = 3.
        var ax = (int)Math.Round(Math.Sqrt(a.Length)) - 1;
        var bx = new double[ax + 1];
        var cb = new double[ax + 1];
        Int32 p, r, s, x, bb;
        double z;
        double db;
        z = 0;
        db = 0;
        double dc = 0;

        // Solve Ly = Pb by forward substitution
        for (s = 0; s <= ax; s++)
        {
            z = 0;
            for (x = 0; x <= s - 1; x++)
            {
                if (s == x)
                {
                    dc = 1;
                }
                else
                {
                    dc = a[s, x];
                }

                z = z + dc * cb[x];
            }

            // L's diagonal counts as 1 and is not stored. b is read through the permutation vu so
            // that its rows match the swaps done in DecomposeLu.
            cb[s] = b[vu[s]] - z;
        }

        // Solve Ux = y by backward substitution
        for (p = ax; p >= 0; p--)
        {
            db = 0;
            for (bb = p + 1; bb <= ax; bb++)
            {
                db = db + a[p, bb] * bx[bb];
            }

            // Divides by the U diagonal stored in a. Each of these pivots was chosen with a
            // magnitude of at least 1e-10 and is not changed by later steps.
            bx[p] = (cb[p] - db) / a[p, p];
        }

        return bx;
    }

    // Decompose A into LU using Gauss elimination with partial pivoting
    private static int[] DecomposeLu(double[,] a)
    {
        int m, k;
        // After this call, a holds U on and above the diagonal and L's multipliers below it, and
        // vu gives the original row index of each row.
        var ax = (int)Math.Round(Math.Sqrt(a.Length)) - 1;
        var vu = new int[ax + 1];
        Int32 z, d, l, x, p;
        var db = 0.0;
        l = 0;
        var dc = 0;
        var dd = 0;
        double x4 = 0;
        double x5 = 0;

        for (p = 0; p <= ax; p++)
        {
            vu[p] = p;
        }

        for (m = 0; m <= ax; m++)
        {
            db = 0;
            for (z = m; z <= ax; z++)
            {
                // l keeps the first row, from row m down, that holds the largest absolute value in
                // column m.
                if (Math.Abs(a[z, m]) > db)
                {
                    db = Math.Abs(a[z, m]);
                    l = z;
                }
            }

            // If the largest value is under 1e-10, the matrix is treated as singular and an
            // InvalidOperationException is thrown.
            if (Math.Abs(db) < 1.0e-10)
            {
                throw new InvalidOperationException(StringTable.GetString(1522677909));
            }

            dc = vu[m];
            dd = vu[l];
            vu[m] = dd;
            vu[l] = dc;

            // Whole rows are swapped, including the multipliers already stored left of the
            // diagonal, so L stays consistent with the permutation.
            for (k = 0; k <= ax; k++)
            {
                x4 = a[m, k];
                x5 = a[l, k];
                a[m, k] = x5;
                a[l, k] = x4;
            }

            for (d = m + 1; d <= ax; d++)
            {
                a[d, m] = a[d, m] / a[m, m];
                for (x = m + 1; x <= ax; x++)
                {
                    a[d, x] = a[d, x] - a[d, m] * a[m, x];
                }
            }
        }

        return vu;
    }
}
