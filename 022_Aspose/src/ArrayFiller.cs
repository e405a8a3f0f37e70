/// <summary>
/// Sets every element of a rectangular int array, a jagged int or double array, or a
/// one-dimensional double array to one value, in place. Jagged rows are walked by their own
/// lengths, so rows of differing size are all covered, and a null row throws.
/// </summary>
sealed class ArrayFiller
{
    public static void Fill(int[,] a, int b)
    {
        var num = a.GetLength(0);
        var num2 = a.GetLength(1);
        for (var i = 0; i < num; i++)
        {
            for (var j = 0; j < num2; j++)
            {
                a[i, j] = b;
            }
        }
    }

    public static void Fill(double[][] a, double b)
    {
        var num = a.GetLength(0);
        for (var i = 0; i < num; i++)
        {
            for (var j = 0; j < a[i].Length; j++)
            {
                a[i][j] = b;
            }
        }
    }

    public static void Fill(double[] a, double b)
    {
        var num = a.Length;
        for (var i = 0; i < num; i++)
        {
            a[i] = b;
        }
    }

    public static void Fill(int[][] a, int b)
    {
        var num = a.GetLength(0);
        for (var i = 0; i < num; i++)
        {
            for (var j = 0; j < a[i].Length; j++)
            {
                a[i][j] = b;
            }
        }
    }
}
