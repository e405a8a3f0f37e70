/// <summary>
/// Static coefficients are read as rows of eight, so column 3, row 2 gives element 19. Evaluate
/// returns the inherited cache's value for a three-integer key.
/// </summary>
internal sealed class CoefficientTable : ValueCache
{
    private static readonly double[] Coefficients;

    public static double GetCoefficient(int column, int row)
    {
        return Coefficients[column + row * 8];
    }

    public double Evaluate(int first, int second, int third)
    {
        var key = new IntTriple4(first, second, third);
        return (double)GetOrCreateValue(key);
    }
}
