/// <summary>
/// Turns integer samples into double coefficients. The one-dimensional Transform multiplies the
/// samples by a square matrix that basis holds row by row, then scales each output by its entry in
/// scales. The two-dimensional Transform sums every sample against a row coefficient and a column
/// coefficient for each output. For 8 by 8 blocks the coefficients come from the static
/// CoefficientTable; for other shapes they come from the evaluated table. Each sum is then
/// multiplied by DoubleEvaluator's factor.
/// </summary>
internal sealed class DctTransform
{
    private static readonly double[] basis;

    private static readonly double[] scales;

    private readonly CoefficientTable coefficients = new CoefficientTable();

    private readonly DoubleEvaluator evaluator = new DoubleEvaluator();

    public DctTransform()
    {
    }

    public double[] Transform(short[] values)
    {
        int length = values.Length;
        double sum;
        double[] result = new double[length];
        // The input length must equal scales.Length, and basis is read as length × length entries.
        // For 8 samples, output i uses basis entries 8i through 8i+7.
        if (values.Length != scales.Length)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(string.Format(ResourceStrings2.GetString(-923679023), System.Array.Empty<object>()));
        }
        int basisIndex = 0;
        for (int i = 0; i < length; i++)
        {
            sum = 0d;
            for (int j = 0; j < length; j++)
            {
                sum += values[j] * basis[basisIndex++];
            }
            result[i] = sum * scales[i];
        }
        return result;
    }

    public double[] Transform(short[] values, int width)
    {
        int columns = width;
        // Integer division drops samples past the last full row. For example, 70 samples with
        // width 8 give 8 rows, and the last 6 samples are ignored.
        int rows = values.Length / width;
        double sum;
        double[] result = new double[columns * rows];
        bool useTable = columns == rows && columns == 8;
        for (int v = 0; v < rows; v++)
        {
            for (int u = 0; u < columns; u++)
            {
                sum = 0d;
                for (int y = 0; y < rows; y++)
                {
                    for (int x = 0; x < columns; x++)
                    {
                        if (useTable)
                        {
                            sum += values[x + y * width] * CoefficientTable.GetCoefficient(y, v) * CoefficientTable.GetCoefficient(x, u);
                        }
                        else
                        {
                            sum += values[x + y * width] * coefficients.Evaluate(rows, y, v) * coefficients.Evaluate(columns, x, u);
                        }
                    }
                }
                result[u + v * width] = evaluator.Evaluate(u, v) * sum;
            }
        }
        return result;
    }
}
