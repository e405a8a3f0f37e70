/*
 * Scores how alike two strings are by comparing token lists from mTitleProvider. The distance is
 * the square root of the number of difference tokens found in only one list. GetSimilarity scales
 * that distance by the square root of the inserted and deleted counts that the same comparison
 * leaves in mOverlap, so mOverlap carries state from call to call. Null input makes each public
 * scoring method return 0.
 */
using System;
using System.Collections.ObjectModel;

internal sealed class WordSimilarityMetric : ComparerBase
{
    private readonly double TITLE_FACTOR = 7.445713708875701e-05;
    private readonly IOptionSource mTitleProvider;
    private readonly Multiset<string> mOverlap = new Multiset<string>();

    /// <summary>
    /// Uses a new DefaultNormalizer as the token source.
    /// </summary>
    public WordSimilarityMetric() : this(new DefaultNormalizer())
    {
        ;
    }

    /// <summary>
    /// Constructs an instance of this class.
    /// </summary>
    /// <param name="titleProvider">Title provider.</param>
    public WordSimilarityMetric(IOptionSource titleProvider)
    {
        mTitleProvider = titleProvider;
    }

    private double ComputeDistance(Collection<string> samples, Collection<string> current)
    {
        Collection<string> differences = mOverlap.GetDifference(samples, current);

        int sum = 0;
        int i, j;
        // A token in exactly one list adds (1 - 0)² = 1, and a token in both lists or neither adds
        // 0. For example, four one-sided tokens give a distance of 2.
        foreach (string token in differences)
        {
            i = 0;
            j = 0;
            if (samples.Contains(token)) i++;
            if (current.Contains(token)) j++;

            sum += (i - j) * (i - j);
        }

        return Math.Sqrt(sum);
    }

    public double ComputeDistance(string firstString, string secondString)
    {
        if (firstString != null && secondString != null)
        {
            Collection<string> samples = mTitleProvider.GetOptions(firstString);
            Collection<string> current = mTitleProvider.GetOptions(secondString);

            return ComputeDistance(samples, current);
        }
        return 0;
    }

    public override double GetSimilarity(string firstString, string secondString)
    {
        if (firstString != null && secondString != null)
        {
            double distance = GetRawDistance(firstString, secondString);

            // The inserted and deleted counts come from the GetDifference call made just above, so
            // the distance must be computed first. With both counts zero there are no tokens to
            // compare, and the score is 0.
            double maxDistance = Math.Sqrt(mOverlap.GetInsertedTokens() + mOverlap.GetDeletedTokens());
            if (maxDistance == 0)
            {
                return 0;
            }

            // Example: a distance of 2 with 9 inserted plus deleted tokens gives a maximum of 3
            // and a score of (3 - 2) / 3 ≈ 0.33.
            return (maxDistance - distance) / maxDistance;
        }
        return 0;
    }

    public override double GetMaxScore(string sample, string current)
    {
        if (sample != null && current != null)
        {
            double samplenumbertoken = mTitleProvider.GetOptions(sample).Count;
            double currnumbertoken = mTitleProvider.GetOptions(current).Count;
            double tokens = samplenumbertoken + currnumbertoken;
            // Reduces to (s + c)² × TITLE_FACTOR for token counts s and c; for example, 3 and 2
            // tokens give 25 × TITLE_FACTOR.
            return ((tokens * samplenumbertoken) + (tokens * currnumbertoken)) * TITLE_FACTOR;
        }
        return 0;
    }

    public override double GetRawDistance(string sample, string current)
    {
        return ComputeDistance(sample, current);
    }

    public override string Name
    {
        get { return StringTable.Get(1246200446); }
    }

    public override string Description
    {
        get { return StringTable.Get(1246200286); }
    }
}
