/*
 * Runs Gram-Schmidt over the columns of A in place, so each column becomes a unit vector
 * orthogonal to the ones before it. It then fills ainv with the dot product of each new column i
 * with original column j.
 */
using System;

internal static class MatrixMath
{
    public static void Orthonormalize(float[][] A, float[][] ainv)
    {
        int i, j;
        int m = A.Length;
        int n = A[0].Length;
        float vi, di;
        float[][] Atemp = JaggedArrayUtils.CopyFloatJaggedArray(A);
        for (i = 0; i < n; i++)
        {
            for (j = 0; j < i; j++)
            {
                vi = 0;
                for (int k = 0; k < m; k++)
                {
                    // Projections take the original column i from Atemp and the already finished
                    // column j from A.
                    vi += Atemp[k][i] * A[k][j];
                }

                for (int k = 0; k < m; k++)
                {
                    A[k][i] -= vi * A[k][j];
                }
            }

            di = 0.0f;
            for (int k = 0; k < m; k++)
            {
                di += A[k][i] * A[k][i];
            }

            // A column whose squared length falls under 1.0E-6 is zeroed rather than scaled by
            // 1/sqrt of a near-zero value.
            if (di < 1.0E-6f)
            {
                di = 0.0f;
            }
            else
            {
                di = 1.0f / (float)Math.Sqrt(di);
            }

            for (int k = 0; k < m; k++)
            {
                A[k][i] *= di;
            }
        }

        for (i = 0; i < n; i++)
        {
            for (j = 0; j < n; j++)
            {
                vi = 0.0f;
                for (int k = 0; k < m; k++)
                {
                    vi += A[k][i] * Atemp[k][j];
                }

                // ainv must already hold n rows of length n. For independent columns this is the R
                // factor of A = QR.
                ainv[i][j] = vi;
            }
        }
    }
}
