/*
 * Holds a 5×5 float matrix for recoloring ARGB values. Transform treats a color as the row (R, G,
 * B, A, 255) and multiplies it by the matrix. Multiply combines two matrices by the ordinary
 * row-by-column product, and IsIdentity tests for an exact identity. All element access goes
 * through the indexer over one backing array.
 */
using System;

internal sealed class ColorMatrix2
{
    private readonly float[,] elements = new float[5, 5];

    /// <summary>
    /// Copies the top-left 5×5 values, so later edits to the jagged source do not reach this
    /// matrix. A null source or a row shorter than 5 throws.
    /// </summary>
    public ColorMatrix2(float[][] matrix)
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                elements[i, j] = matrix[i][j];
            }
        }
    }

    private ColorMatrix2(bool useIdentity)
    {
        if (useIdentity)
        {
            for (int i = 0; i < 5; i++)
            {
                elements[i, i] = 1f;
            }
        }
    }

    public static ColorMatrix2 Multiply(ColorMatrix2 leftMatrix, ColorMatrix2 rightMatrix)
    {
        if (leftMatrix == null)
        {
            throw new ArgumentNullException("leftMatrix");
        }
        if (rightMatrix == null)
        {
            throw new ArgumentNullException("rightMatrix");
        }
        // Starts all zero because the private constructor leaves the array unset when useIdentity
        // is false. Each cell then accumulates the dot product of a left row and a right column.
        ColorMatrix2 result = new ColorMatrix2(useIdentity: false);
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                for (int k = 0; k < 5; k++)
                {
                    result[i, j] += leftMatrix[i, k] * rightMatrix[k, j];
                }
            }
        }
        return result;
    }

    public static ArgbColor3 Transform(ArgbColor3 c, ColorMatrix2 m)
    {
        // Row 4 is scaled by 255, so it adds a fixed offset. For example, with the identity plus
        // m[4,0] = 0.5, a red of 100 sums to 100 + 127.5 before aswl is applied. Columns 3, 0, 1
        // and 2 feed the four constructor arguments in that order.
        return new ArgbColor3(FloatComparer.aswl(c.Red2() * m[0, 3] + c.Green2() * m[1, 3] + c.Blue2() * m[2, 3] + c.Alpha() * m[3, 3] + 255f * m[4, 3]), FloatComparer.aswl(c.Red2() * m[0, 0] + c.Green2() * m[1, 0] + c.Blue2() * m[2, 0] + c.Alpha() * m[3, 0] + 255f * m[4, 0]), FloatComparer.aswl(c.Red2() * m[0, 1] + c.Green2() * m[1, 1] + c.Blue2() * m[2, 1] + c.Alpha() * m[3, 1] + 255f * m[4, 1]), FloatComparer.aswl(c.Red2() * m[0, 2] + c.Green2() * m[1, 2] + c.Blue2() * m[2, 2] + c.Alpha() * m[3, 2] + 255f * m[4, 2]));
    }

    public bool IsIdentity()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                float num = elements[i, j];
                if ((i == j && num != 1f) || (i != j && num != 0f))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public float this[int row, int col]
    {
        get
        {
            return GetValues()[row, col];
        }
        set
        {
            if (row > 4 || col > 4)
            {
                throw new ArgumentOutOfRangeException("DrColorMatrix has size 5x5.");
            }
            elements[row, col] = value;
        }
    }

    /// <summary>
    /// Returns the backing array itself, so writes through it change this matrix.
    /// </summary>
    internal float[,] GetValues()
    {
        return elements;
    }
}
