/// <summary>
/// Gram–Schmidt QR on the columns of a jagged matrix. Each column of matrix is reduced in place by
/// its projections onto the earlier, already normalized columns and then scaled to unit length, so
/// matrix ends holding Q. The result array, which the caller allocates as columns×columns, receives
/// Qᵀ times a copy of the input, which is R.
/// </summary>
internal static class GramSchmidtOrthonormalizer
{
    public static void Orthonormalize(float[][] matrix, float[][] result)
    {
        int rows = matrix.Length;
        int columns = matrix[0].Length;
        // The copy is needed because matrix is overwritten column by column, while the projections
        // and R both need the input values.
        float[][] original = JaggedArrays.CopyJaggedArray(matrix);
        for (int column = 0; column < columns; column++)
        {
            for (int previous = 0; previous < column; previous++)
            {
                float projection = 0f;
                for (int row = 0; row < rows; row++)
                {
                    projection += original[row][column] * matrix[row][previous];
                }
                for (int row = 0; row < rows; row++)
                {
                    matrix[row][column] -= projection * matrix[row][previous];
                }
            }
            float norm = 0f;
            for (int row = 0; row < rows; row++)
            {
                norm += matrix[row][column] * matrix[row][column];
            }
            // A squared norm below 1e-6 marks a column dependent on earlier ones, and that column
            // is scaled to zero instead of divided by a tiny length.
            if (norm < 1E-06f)
            {
                norm = 0f;
            }
            else
            {
                norm = 1f / (float)System.Math.Sqrt((double)norm);
            }
            for (int row = 0; row < rows; row++)
            {
                matrix[row][column] *= norm;
            }
        }
        for (int first = 0; first < columns; first++)
        {
            for (int second = 0; second < columns; second++)
            {
                float sum = 0f;
                for (int row = 0; row < rows; row++)
                {
                    sum += matrix[row][first] * original[row][second];
                }
                result[first][second] = sum;
            }
        }
    }
}
