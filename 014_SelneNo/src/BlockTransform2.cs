internal sealed partial class BlockTransform2
{
    private static readonly double[] firstCoefficients;

    private static readonly double[] secondCoefficients;

    /// <summary>
    /// Computes basis values on demand, and is used only when the grid is not 8 by 8.
    /// </summary>
    private readonly BlendCurveLookup curveLookup = new BlendCurveLookup();

    private readonly DistanceCalculator distanceCalculator = new DistanceCalculator();

    /// <summary>
    /// Do Discrete Cosine Transform.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    public static double[] Transform(short[] input)
    {
        var output = new double[input.Length];
        Transform(input, output);
        return output;
    }

    /// <summary>
    /// Do Discrete Cosine Transform.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="blockSize">The block size.</param>
    public double[] Transform(short[] input, int blockSize)
    {
        var bSize = blockSize;
        // Input is read as rows of blockSize samples, and integer division drops a partial last
        // row: 70 samples with blockSize 8 give 8 rows and ignore the last 6. A blockSize of 0
        // throws DivideByZeroException.
        var rows = input.Length / blockSize;
        var output = new double[bSize * rows];

        // Only an 8×8 grid (64 samples at blockSize 8) uses the static GetCurveValue path; every
        // other shape calls ComputeCurveValue with its row or column count.
        var stdDct = bSize == rows && bSize == 8;

        for (var u = 0; u < rows; ++u)
        {
            for (var v = 0; v < bSize; ++v)
            {
                var sum = 0d;
                for (var x = 0; x < rows; ++x)
                {
                    for (var y = 0; y < bSize; ++y)
                    {
                        if (stdDct)
                        {
                            sum += input[y + (x * blockSize)] * BlendCurveLookup.GetCurveValue(x, u) * BlendCurveLookup.GetCurveValue(y, v);
                        }
                        else
                        {
                            sum += input[y + (x * blockSize)] * curveLookup.ComputeCurveValue(rows, x, u) * curveLookup.ComputeCurveValue(bSize, y, v);
                        }
                    }
                }

                // Each coefficient sums over all rows × bSize inputs, so work grows with the
                // square of the sample count; the sum is then scaled by CalculateDistance(v, u).
                output[v + (u * blockSize)] = distanceCalculator.CalculateDistance(v, u) * sum;
            }
        }

        return output;
    }
}
