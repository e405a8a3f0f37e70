using System;

/// <summary>
/// Base class for metrics computed over pairs of strings.
/// </summary>
internal abstract class StringMetric : IStatisticsCalculator
{
    /// <summary>
    /// Computes the metric for two strings.
    /// </summary>
    /// <param name="s1">First string.</param>
    /// <param name="s2">Second string.</param>
    /// <returns>Returns calculation result.</returns>
    public abstract double GetRatio(string s1, string s2);

    /// <summary>
    /// Derived classes define the label, average, total and default strings; this base only relies
    /// on GetRatio.
    /// </summary>
    public abstract string GetLabel(string s1, string s2);

    public abstract double GetAverage(string s1, string s2);

    public abstract double GetTotal(string s1, string s2);

    public abstract string GetDefaultRatio();

    public abstract string GetDefaultAverage();

    protected StringMetric()
    {
    }

    /// <summary>
    /// Computes the metric of each string of an array against a pattern string.
    /// </summary>
    /// <param name="strs">Array of strings.</param>
    /// <param name="pattern">Pattern string.</param>
    /// <returns>Array of calculation result.</returns>
    public double[] ComputeAgainst(string[] strs, string pattern)
    {
        // A null array or null pattern yields null rather than an empty array; null elements
        // inside the array are passed to GetRatio unchanged.
        if (strs == null || pattern == null)
            return null;

        double[] results = new double[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            results[i] = GetRatio(strs[i], pattern);
        }
        return results;
    }

    /// <summary>
    /// Computes the metric of two string arrays pairwise.
    /// </summary>
    /// <param name="s1">Array of strings.</param>
    /// <param name="s2">Array of strings.</param>
    /// <returns>Array of calculation result.</returns>
    public double[] ComputePairwise(string[] s1, string[] s2)
    {
        if (s1 == null || s2 == null)
            return null;

        // Only the overlapping prefix is compared; for lengths 3 and 5 the result has 3 entries
        // and the extra strings are ignored.
        double[] results;
        if (s1.Length <= s2.Length)
            results = new double[s1.Length];
        else
            results = new double[s2.Length];

        for (int i = 0; i < results.Length; i++)
        {
            results[i] = GetRatio(s1[i], s2[i]);
        }

        return results;
    }

    /// <summary>
    /// Count time required for one comparison cycle.
    /// </summary>
    /// <param name="s1">String 1 for comparison.</param>
    /// <param name="s2">String 2 for comparison.</param>
    /// <returns>Returns time in milliseconds.</returns>
    public long GetCount(string s1, string s2)
    {
        // Ticks are 100 ns units, so dividing by 10000 gives whole milliseconds; a call taking
        // under 1 ms can report 0, and wall-clock changes between the two reads can make the
        // result negative.
        DateTime start = DateTime.Now;
        long t1 = start.Ticks/10000;
        GetRatio(s1, s2);

        DateTime end = DateTime.Now;
        long t2 = end.Ticks/10000;

        return t2 - t1;
    }
}
