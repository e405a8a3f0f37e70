/*
 * Scores two strings by taking a base score from SimilarityMetric and raising it according to how
 * long a prefix they share, counting at most four characters. ComputeRatio returns that same
 * score. ComputeDistance multiplies the two lengths by a fixed factor and does not compare
 * characters. ComputeKey is not supported.
 */
using System;
using ZenbeMex.Lists;

/// <summary>
/// Implements the algorithm to compare the words.
/// </summary>
internal sealed class JaroWinklerMetric : StringMetric
{
    private const int MaxCommonPrefixLength = 4;
    private const double PrefixScale = 0.1f;
    private const double LengthFactor = 4.342E-05f;

    private readonly StringMetric similarityMeasure = new SimilarityMetric();

    public JaroWinklerMetric()
    {
    }

    private static int CalcCommonPrefixLength(string string1, string string2)
    {
        if (string1 == null || string2 == null)
            return MaxCommonPrefixLength;

        // The loop stops at the first mismatch or at the cap, whichever comes first; for example,
        // "martha" and "marhta" agree at indices 0 to 2 and differ at 3, so the result is 3.
        int maxLength = MathHelper.Min(MaxCommonPrefixLength, string1.Length, string2.Length);
        for (int i = 0; i < maxLength; i++)
        {
            if (string1[i] != string2[i])
                return i;
        }

        return maxLength;
    }

    /// <summary>
    /// Calculates similarity measure for two words.
    /// </summary>
    public override double ComputeScore(string string1, string string2)
    {
        if (string1 == null || string2 == null)
            return 0;

        double similarity = similarityMeasure.ComputeScore(string1, string2);

        int commonPrefixLength = CalcCommonPrefixLength(string1, string2);
        // Each shared prefix character closes a tenth of the remaining gap to 1. For example, a
        // base score of 0.9 with a prefix of 3 gives 0.9 + 3 × 0.1 × 0.1 ≈ 0.93, and a base score
        // of 1 stays 1.
        return similarity + commonPrefixLength * PrefixScale * (1 - similarity);
    }

    public override string ComputeKey(string string1, string string2)
    {
        throw new NotSupportedException();
    }

    public override double ComputeDistance(string string1, string string2)
    {
        if (string1 == null || string2 == null)
            return 0;

        double length1 = string1.Length;
        double length2 = string2.Length;

        // Only the lengths matter here, so two different strings of lengths 10 and 20 give 200 ×
        // 4.342E-05 ≈ 0.0087, the same as any other such pair.
        return length1 * length2 * LengthFactor;
    }

    public override double ComputeRatio(string string1, string string2)
    {
        return ComputeScore(string1, string2);
    }

    public override string Label
    {
        get { return StringTable.GetString(1246199985); }
    }

    public override string Tag
    {
        get { return StringTable.GetString(1246201848); }
    }
}
