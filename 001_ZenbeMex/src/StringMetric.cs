/// <summary>
/// Base for string comparisons: subclasses supply score, key, distance, ratio, label and tag, and
/// the shared methods run ComputeScore over arrays or time a single call.
/// </summary>
internal abstract class StringMetric : MetricBase
{
    public abstract double ComputeScore(string first, string second);

    public abstract string ComputeKey(string first, string second);

    public abstract double ComputeDistance(string first, string second);

    public abstract double ComputeRatio(string first, string second);

    public abstract string Label();

    public abstract string Tag();

    protected StringMetric()
    {
    }

    /// <summary>
    /// Returns null when either argument is null; each element is scored against target, and null
    /// elements are passed straight to ComputeScore.
    /// </summary>
    public double[] ScoreAll(string[] values, string target)
    {
        if (values == null || target == null)
        {
            return null;
        }
        double[] scores = new double[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            scores[i] = ComputeScore(values[i], target);
        }
        return scores;
    }

    /// <summary>
    /// Pairs elements by index only up to the shorter array, so arrays of 3 and 5 give 3 scores.
    /// </summary>
    public double[] ScorePairs(string[] first, string[] second)
    {
        if (first == null || second == null)
        {
            return null;
        }
        double[] scores;
        if (first.Length <= second.Length)
        {
            scores = new double[first.Length];
        }
        else
        {
            scores = new double[second.Length];
        }
        for (int i = 0; i < scores.Length; i++)
        {
            scores[i] = ComputeScore(first[i], second[i]);
        }
        return scores;
    }

    /// <summary>
    /// Elapsed wall-clock milliseconds for one ComputeScore call: a tick is 100 ns, so dividing by
    /// 10000 gives milliseconds, and the fixed offset cancels in the subtraction. The score itself
    /// is discarded.
    /// </summary>
    public long MeasureTime(string first, string second)
    {
        System.DateTime now = System.DateTime.Now;
        long start = (now.Ticks - 621355968000000000L) / 10000L;
        ComputeScore(first, second);
        now = System.DateTime.Now;
        return (now.Ticks - 621355968000000000L) / 10000L - start;
    }
}
