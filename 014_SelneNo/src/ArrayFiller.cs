/// <summary>
/// Defines <see cref="ArrayFiller" />
/// </summary>
internal sealed class ArrayFiller
{
    /// <summary>
    /// The Fill
    /// </summary>
    /// <param name="array">The array<see cref="int[,]"/></param>
    /// <param name="value">The value<see cref="int"/></param>
    public static void Fill(int[,] array, int value)
    {
        for (int i = 0; i < array.GetLength(0); i++)
        {
            for (int j = 0; j < array.GetLength(1); j++)
            {
                array[i, j] = value;
            }
        }
    }
    /// <summary>
    /// The Fill
    /// </summary>
    /// <param name="array">The array<see cref="double[][]"/></param>
    /// <param name="value">The value<see cref="double"/></param>
    public static void Fill(double[][] array, double value)
    {
        for (int i = 0; i < array.GetLength(0); i++)
        {
            for (int j = 0; j < array[i].Length; j++)
            {
                array[i][j] = value;
            }
        }
    }
    /// <summary>
    /// The Fill
    /// </summary>
    /// <param name="array">The array<see cref="double[]"/></param>
    /// <param name="value">The value<see cref="double"/></param>
    public static void Fill(double[] array, double value)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = value;
        }
    }
    /// <summary>
    /// The Fill
    /// </summary>
    /// <param name="array">The array<see cref="int[][]"/></param>
    /// <param name="value">The value<see cref="int"/></param>
    public static void Fill(int[][] array, int value)
    {
        for (int i = 0; i < array.GetLength(0); i++)
        {
            for (int j = 0; j < array[i].Length; j++)
            {
                array[i][j] = value;
            }
        }
    }
}
