using System;

/// <summary>
/// The LU decomposition is basically a modified form of Gaussian elimination. 
/// We decompose the matrix into L and U components such that: <code>a = l * u</code>
/// Where <code>l</code> and <code>u</code> are matrices that when multiplied 
/// yield the matrix <code>a</code>. 
/// The <code>l</code> matrix is a <em>lower triangular matrix</em>, consisting of
/// 1's along the diagonal and values under the diagonal. The <code>u</code> matrix
/// is an <em>upper triangular matrix</em> which contains the coefficients on and
/// above its diagonal. 
/// 
/// The purpose of using the <em>LU</em> decomposition instead of Gaussian 
/// elimination is so that it will be able to reuse <em>a</em> for multiple
/// systems of equations. 
/// </summary>
internal sealed class LuDecomposition
{
	/// <summary>
	/// Holds the factored matrix as n*n doubles, or whatever SetLu last stored.
	/// </summary>
	private double[] matrix;

	/// <summary>
	/// Entry j is the row swapped with row j at step j, or j itself if no swap happened.
	/// </summary>
	private int[] permutation;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="a">double[] array of doubles representing [n x n] matrix to factor
    /// </param>
    /// <param name="n">int representing number of rows (arrays) in a </param>
    internal LuDecomposition(double[] a, int n)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringResolver.Lookup(-1098468271));
        }

        // The input is copied first, so the caller's array keeps its values.
        int[] localPermutation = new int[n];

        // copy array
        double[] local_matrix = new double[a.Length];
        a.CopyTo(local_matrix, 0);

        // LU factorization
        lUFactorization(local_matrix, n, localPermutation);

        // assign to fields
        SetLu(local_matrix);
        SetPivots(localPermutation);
    }

    /// <summary>
    /// Get the <em>LU</em> factorization of a. The rows of the value returned
    /// are permutations of the rows of a factorization of a. The permutation
    /// applied to the rows of a is returned by <see cref="GetPivots()"/>.
    /// </summary>
    /// <returns>the <em>LU</em> factorization of a.</returns>
    internal double[] GetLu()
    {
        return matrix;
    }

    /// <summary>
    /// Set the <em>LU</em> factorization of a </summary>
    /// <param name="a">double[] representing <em>LU</em> factored a</param>
    internal void SetLu(double[] a)
    {
        matrix = a;
    }

    /// <summary>
    /// Get the permutation applied to the factorization returned by 
    /// <see cref="GetLu()"/>.
    /// </summary>
    /// <returns>int[] containing permutation info</returns>
    internal int[] GetPivots()
    {
        return permutation;
    }

    /// <summary>
    /// Set the permutation applied to the factorization
    /// </summary>
    /// <param name="a">int[] containing permutation info</param>
    internal void SetPivots(int[] a)
    {
        permutation = a;
    }

    /// <summary>
    /// Performs LU factorization of array </summary>
    /// <param name="A">[n x n] matrix to factor</param>
    /// <param name="n">Number of columns and rows of square matrix A</param>
    /// <param name="permutation">int[] storage for applied permutation</param>
    private void lUFactorization(double[] A, int n, int[] permutation)
    {
        // verifies whether arrays from method are null
        doesArraysExist(A, n, permutation);

        // maximum value of current column
        int maximum;

        // used in factoring previous rows
        double[] previousRowVals;
        double dotSum;

        // initializing permutation to default values
        for (int i = 0; i < n; i++)
        {
            permutation[i] = i;
        }

        // previous row entries
        previousRowVals = new double[n];


        int c1, c2, c3;               // used for walking through array

        // current row position
        int currentRow;
        // to find a denominator for the current row
        int diagonalRowCol;
        // max swap and row swap
        int swapMaxRow, swapRow2;

        // This is a Crout-style column sweep: step j reads entries at j*n + i as column j, and
        // entries at c2*n + i as column c2.
        for (int j = 0; j < n; j++)
        {
            // Initializing current row variable:
            // current row = row * row length (n)
            currentRow = j * n;

            // copy current row to previously row entries
            for (c1 = 0; c1 < n; c1++)
            {
                // The column is copied out first because the dot products below read entries that
                // this loop overwrites.
                previousRowVals[c1] = A[currentRow + c1];
            }

            // Factor out factored rows
            // idea: *previous rows should prev. factored, multiply previous
            //  factored row by current row,
            // then subtract result from current row to LU factor it
            for (int i = 0; i < n; i++)
            {
                // either walk from 0 to i, or 0 to j 
                // essentially start walk from 0
                int diagonalMin = Math.Min(i, j);
                // Only terms with index below min(i, j) are summed. For i > j this gives the lower
                // part before scaling; otherwise it gives an upper entry.
                dotSum = 0.0;
                // walking from 0 to diagonal min exclusive
                for (c2 = 0; c2 < diagonalMin; c2++)
                {
                    dotSum += A[c2 * n + i] * previousRowVals[c2];
                }
                // The result goes into both the matrix and the copy, so later rows in this column
                // see the reduced value.
                A[currentRow + i] = previousRowVals[i] -= dotSum;
            }

            // find maximum val, by finding from j (column) to n.
            maximum = j;
            // Partial pivoting picks the largest magnitude at or below the diagonal to limit
            // round-off.
            for (int i = j + 1; i < n; i++)
            {
                if (Math.Abs(previousRowVals[i]) > Math.Abs(previousRowVals[maximum]))
                {
                    // update
                    maximum = i;
                }
            }

            // swap maximum row with current row
            if (maximum != j)
            {
                // walk from 0 to n, start at permutation at current row col.
                for (c3 = 0; c3 < n; c3++)
                {
                    // swap maximum row with jth row
                    swapMaxRow = (c3 * n) + maximum;
                    // The swap exchanges index j with index maximum inside every c3-th block of n,
                    // all the way across the matrix.
                    swapRow2 = (c3 * n) + j;
                    double temp = A[swapMaxRow];
                    A[swapMaxRow] = A[swapRow2];
                    A[swapRow2] = temp;
                }
                // update permutations
                permutation[j] = maximum;
            }

            // position of diagonal, diagonal is where rows
            // and columns are the same
            diagonalRowCol = j * n + j;

            // denominator cannot be 0
            if (j < n && A[diagonalRowCol] != 0.0d)
            {
                // go from j+1 (after diagonal), finish at n
                for (int i = j + 1; i < n; i++)
                {
                    // The entries past the diagonal are divided by the pivot. A zero pivot skips
                    // this, so a singular input leaves them unscaled and raises no error.
                    A[currentRow + i] /= A[diagonalRowCol];
                }
            }
        }
    }

    /// <summary>
    /// Tests to see whether the inputted values are null. 
    /// Throws exceptions necessary, otherwise continues executing
    /// </summary>
    /// <param name="A"> [n x n] array to factor</param>
    /// <param name="n"> number of rows / columns (square matrix so both will do)</param>
    /// <param name="permutation"> permutation that will be used</param>
    private void doesArraysExist(double[] A, int n, int[] permutation)
    {
        if (A == null)
        {
            throw new ArgumentNullException(StringResolver.Lookup(-1098468262));
        }
        if (permutation == null)
        {
            throw new ArgumentNullException(StringResolver.Lookup(-1098468177));
        }
        // verifies whether arrays are of proper sizes
        if (A.Length != n * n)
        {
            // A must hold exactly n*n values and the permutation n entries; a mismatch throws
            // instead of indexing out of range.
            throw new System.ArgumentException(StringResolver.Lookup(-1098468176), StringResolver.Lookup(-1098468113));
        }
        if (permutation.Length != n)
        {
            throw new System.ArgumentException(StringResolver.Lookup(-1098468176), StringResolver.Lookup(-1098468112));
        }
    }
}
