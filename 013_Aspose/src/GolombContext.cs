/// <summary>
/// Context statistics for adaptive Golomb coding.
/// </summary>
internal sealed class GolombContext
{
    #region Fields
    private int accumulated;
    private int range;
    private int resetThreshold;
    private int count;
    private int negativeCount;
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="GolombContext" /> class.
    /// </summary>
    public GolombContext()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GolombContext" /> class.
    /// </summary>
    /// <param name="initialAccumulated">The initial accumulated magnitude.</param>
    /// <param name="initialRange">The range.</param>
    /// <param name="threshold">The count at which the statistics are halved.</param>
    public GolombContext(int initialAccumulated, int initialRange, int threshold)
    {
        accumulated = initialAccumulated;
        range = initialRange;
        // The cast to byte keeps only the low 8 bits, so thresholds above 255 wrap around.
        resetThreshold = (byte)threshold;
        count = 1;
        negativeCount = 0;
    }
    #endregion

    #region Methods: Public

    public int GetRange()
    {
        return range;
    }

    public int GetGolombParameter()
    {
        // The parameter is the smallest k with count << k >= total. For example, count 4 and total
        // 20 gives k = 3.
        var total = accumulated + (count >> 1) * range;
        var r = count;
        var order = 0;
        while (r < total)
        {
            r <<= 1;
            ++order;
        }

        return order;
    }

    /// <summary>
    /// Update with new error.
    /// </summary>
    /// <param name="err">The signed error.</param>
    /// <param name="magnitude">The error magnitude.</param>
    public void UpdateStatistics(int err, int magnitude)
    {
        if (err < 0)
        {
            ++negativeCount;
        }

        // Shift binds more loosely than + and -, so the whole sum (magnitude + 1 - range) is
        // halved.
        accumulated += magnitude + 1 - range >> 1;
        // When count reaches the threshold, the statistics are halved so recent errors weigh more.
        if (count == resetThreshold)
        {
            accumulated >>= 1;
            count >>= 1;
            negativeCount >>= 1;
        }

        ++count;
    }

    public int MapResidual(int index, int startIndex)
    {
        var bound = index & 1;
        var mult = (index + bound) / 2;
        bool sign = bound == 1;

        // Odd indices map to one sign and even indices to the other. The mapping is flipped when
        // startIndex is non-zero or when negatives are at least half of count.
        if ((startIndex != 0 || !(2 * negativeCount < count)) == sign)
        {
            return -mult;
        }

        return mult;
    }

    public int GetBiasCorrection(int r, int nWeight)
    {
        if (nWeight == 0 && r > 0 && (2 * negativeCount < count))
        {
            return 1;
        }

        if (r < 0 && (2 * negativeCount >= count))
        {
            return 1;
        }

        if (r < 0 && nWeight != 0)
        {
            return 1;
        }

        return 0;
    }
    #endregion
}
