/// <summary>
/// Filter that accepts values lying inside one of its paired ranges.
/// </summary>
internal sealed class RangeFilter : FilterBase3, IRangeFilter
{
    private double[] ranges;

    private double[] otherRanges;

    private double start;

    private double end;

    /// <summary>
    /// Initializes a new instance with two range arrays and start and end values.
    /// </summary>
    public RangeFilter(double[] ranges, double[] otherRanges, double start, double end)
    {
        // Null arrays are kept as null; IsInRange then skips them.
        if (ranges != null)
        {
            // The arrays are copied, so later changes to the caller's arrays do not affect the
            // filter.
            this.ranges = (double[])ranges.Clone();
        }

        if (otherRanges != null)
        {
            this.otherRanges = (double[])otherRanges.Clone();
        }

        this.start = start;
        this.end = end;
    }

    /// <summary>
    /// Gets the first range array.
    /// </summary>
    public double[] GetRanges()
    {
        return ranges;
    }

    /// <summary>
    /// Gets the second range array.
    /// </summary>
    public double[] GetOtherRanges()
    {
        return otherRanges;
    }

    /// <summary>
    /// Gets the start value.
    /// </summary>
    public double GetStart()
    {
        return this.start;
    }

    /// <summary>
    /// Gets the end value.
    /// </summary>
    public double GetEnd()
    {
        return this.end;
    }

    /// <summary>
    /// Checks whether the value lies, within tolerance, inside a pair of bounds of either range array.
    /// </summary>
    /// <param name="value">The value to test.</param>
    /// <returns>True if the value lies inside one of the ranges.</returns>
    public bool IsInRange(double value)
    {
        // The entries are read as pairs, with the index moving two places per pass, so 0.0, 2.0
        // checks the span from 0 to 2.
        for (int i = 0; ranges != null && i < ranges.Length; i++)
        {
            int first = i;
            // With an odd length the last pass reads past the end and throws.
            int second = i = i + 1;
            // Either order of bounds is accepted, and each bound is widened by the tuning factor:
            // bounds 5 and 1 with factor 0.1 accept 0.9 to 5.1.
            if ((value >= ranges[first] - TuningSettings.Instance().GetFactor() && value <= ranges[second] + TuningSettings.Instance().GetFactor())
                || (value <= ranges[first] + TuningSettings.Instance().GetFactor() && value >= ranges[second] - TuningSettings.Instance().GetFactor()))
            {
                return true;
            }
        }

        // Only reached when no pair in the first array matched.
        for (int j = 0; otherRanges != null && j < otherRanges.Length; j++)
        {
            int first = j;
            int second = j = j + 1;
            if ((value >= otherRanges[first] - TuningSettings.Instance().GetFactor() && value <= otherRanges[second] + TuningSettings.Instance().GetFactor())
                || (value <= otherRanges[first] + TuningSettings.Instance().GetFactor() && value >= otherRanges[second] - TuningSettings.Instance().GetFactor()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the value unchanged.
    /// </summary>
    public double Apply(double value)
    {
        return value;
    }
}
