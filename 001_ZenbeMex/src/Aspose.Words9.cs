/// <summary>
/// Normalizes each element of a float matrix by the energy of its neighbors: result[i] = source[i]
/// / (bias + alpha / windowSize * sum of squares)^beta. The sum covers half = windowSize / 2
/// elements on each side of i. The window is clipped so it never crosses the boundary of its
/// segment, which is GetEnd() elements long.
/// </summary>
internal sealed class WeightedSmoother : TransformBase3<float>, IOperation<float>, IFilter2<float> {
    private readonly int windowSize;
    private readonly int bias;
    private readonly double alpha;
    private readonly double beta;

    internal WeightedSmoother(int windowSize, int bias, double alpha, double beta) {
        this.windowSize = windowSize;
        this.bias = bias;
        this.alpha = alpha;
        this.beta = beta;
    }

    internal override Matrix2<float> Smooth(IIntRange range) {
        if (!(range is Matrix2<float>)) {
            throw new System.ArgumentException(StringTable.Get(1247129543));
        }
        Matrix2<float> source = (Matrix2<float>)range;
        int half = windowSize / 2;
        double scale = alpha / windowSize;
        int total = range.GetMin();
        int segmentLength = range.GetEnd();
        int segmentStart = 0;
        int segmentEnd = segmentLength - 1;
        // squares caches each square once. sum is updated incrementally, adding entries as they
        // enter the window on the right and subtracting them as they leave on the left.
        double[] squares = new double[total];
        int low = 0;
        int high = 0;
        int removedUpTo = 0;
        int addedUpTo = -1;
        double sum = 0d;
        Matrix2<float> result = new Matrix2<float>(range.GetStart(), range.GetCount(), range.GetEnd());
        for (int i = 0; i < total; i++) {
            // Moving into the next segment restarts the window bookkeeping and zeroes the sum, so
            // neighbors in another segment never contribute.
            if (i > segmentEnd) {
                segmentStart += segmentLength;
                removedUpTo = segmentStart;
                segmentEnd += segmentLength;
                addedUpTo = segmentStart - 1;
                sum = 0d;
            }
            // Example with windowSize 5 and segment length 4: i = 0 adds squares 0–2, and i = 1
            // adds square 3. i = 3 drops square 0, giving a window of 1–3, and i = 4 starts the
            // segment 4–7.
            low = System.Math.Max(segmentStart, i - half);
            high = System.Math.Min(segmentEnd, i + half);
            float value = source[i];
            for (int j = high; j > addedUpTo; j--) {
                squares[j] = System.Math.Pow(source[j], 2d);
                sum += squares[j];
            }
            for (int j = removedUpTo; j < low; j++) {
                sum -= squares[j];
            }
            removedUpTo = low;
            addedUpTo = high;
            result[i] = (float)(value / System.Math.Pow(bias + scale * sum, beta));
        }
        return result;
    }
}
