/// <summary>
/// Copies a rectangular long matrix into a new jagged array, row by row, reading only the first
/// rowCount rows and columnCount columns that the caller passes.
/// </summary>
internal sealed class ArrayConverter
{
    public ArrayConverter()
    {
    }

    private long[][] ConvertMatrix(long[,] matrix, int rowCount, int columnCount)
    {
        long[][] resultMatrix = new long[rowCount][];
        for (int i = 0; i < rowCount; i++)
        {
            resultMatrix[i] = new long[columnCount];
            for (int j = 0; j < columnCount; j++)
            {
                resultMatrix[i][j] = matrix[i, j];
            }
        }
        return resultMatrix;
    }
}
