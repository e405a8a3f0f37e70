/// <summary>
/// Holds two arrays of bounds, read as consecutive pairs, plus a minimum and a maximum. Contains
/// reports whether a value lies inside any pair of either array, widened by a tolerance taken from
/// EngineSettings. Transform returns its input unchanged.
/// </summary>
internal sealed class DoubleRangeSet : RangeBase, IRange2
{
    private double[] xRanges;
    private double[] yRanges;
    private double minValue;
    private double maxValue;

    /// <summary>
    /// Non-null arrays are cloned, so later edits to the caller's arrays do not reach this set. A
    /// null argument leaves the field null.
    /// </summary>
    public DoubleRangeSet(double[] xRanges, double[] yRanges, double minValue, double maxValue)
    {
        if (xRanges != null)
        {
            this.xRanges = (double[])xRanges.Clone();
        }

        if (yRanges != null)
        {
            this.yRanges = (double[])yRanges.Clone();
        }

        this.minValue = minValue;
        this.maxValue = maxValue;
    }

    public double[] GetXRanges()
    {
        return this.xRanges;
    }

    public double[] GetYRanges()
    {
        return this.yRanges;
    }

    public double GetMinValue()
    {
        return this.minValue;
    }

    public double GetMaxValue()
    {
        return this.maxValue;
    }

    public bool Contains(double value)
    {
        // Each pair is xRanges[i] and xRanges[i + 1], so the arrays are expected to hold an even
        // number of values.
        for (int i = 0; i < this.xRanges.Length; i += 2)
        {
            double tolerance = EngineSettings.Instance().Ratio();
            // The second test accepts pairs written high-to-low. For the pair (5, 2) with
            // tolerance 0.1, the value 3 fails the first test but passes the second, since 3 <=
            // 5.1 and 3 >= 1.9.
            if ((value >= this.xRanges[i] - tolerance && value <= this.xRanges[i + 1] + tolerance)
                || (value <= this.xRanges[i] + tolerance && value >= this.xRanges[i + 1] - tolerance))
            {
                return true;
            }
        }

        for (int i = 0; i < this.yRanges.Length; i += 2)
        {
            double tolerance = EngineSettings.Instance().Ratio();
            if ((value >= this.yRanges[i] - tolerance && value <= this.yRanges[i + 1] + tolerance)
                || (value <= this.yRanges[i] + tolerance && value >= this.yRanges[i + 1] - tolerance))
            {
                return true;
            }
        }

        return false;
    }

    public double Transform(double value)
    {
        return value;
    }
}
