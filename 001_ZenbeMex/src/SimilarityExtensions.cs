/*
 * Filters a list of candidate names by how close each is to an input string, using a scoring class
 * picked by a SimilarityMetric value. FilterBySimilarity calls GetSimilarity for every name. It
 * keeps the names whose shortfall from a score of 1 is within the threshold, preserving input
 * order. GetSimilarity is a dispatch switch that builds a fresh scorer on each call and returns
 * its score unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// Helps to find most accurate results in the dictionary.
/// </summary>
internal static class SimilarityExtensions
{
    /// <summary>
    /// Returns a new list and does not modify names, so an empty names list yields an empty result.
    /// With a score of 0.85 and acceptableDifferencePercent 0.2, the shortfall is 1 - 0.85 = 0.15 ≤
    /// 0.2 and the name is kept. A score of 0.75 gives 0.25, so that name is dropped.
    /// </summary>
    public static List<string> FilterBySimilarity(this List<string> names, string input, double acceptableDifferencePercent, SimilarityMetric strategy)
    {
        var result = new List<string>();

        foreach (var name in names)
        {
            // Despite its name, distance holds the similarity score, which is why the test below
            // subtracts it from 1.
            var distance = GetSimilarity(name, input, strategy);
            if (1 - distance <= acceptableDifferencePercent)
            {
                result.Add(name);
            }
        }

        return result;
    }

    /// <summary>
    /// Each call allocates a new scorer, so filtering n names constructs n instances. The scorer
    /// classes expose differently named methods (ComputeSimilarity, Similarity, GetSimilarity), and
    /// this switch puts them behind one signature.
    /// </summary>
    public static double GetSimilarity(this string name, string input, SimilarityMetric strategy)
    {
        switch (strategy)
        {
            case SimilarityMetric.Metric00:
                return new MetricScorer00().ComputeSimilarity(name, input);
            case SimilarityMetric.LengthRatio:
                return new LengthRatioComparer().ComputeSimilarity(name, input);
            case SimilarityMetric.TextSimilarity:
                return new TextSimilarityMeasure().Similarity(name, input);
            case SimilarityMetric.DiceCoefficient:
                return new DiceCoefficientMetric().Similarity(name, input);
            case SimilarityMetric.WordSimilarity:
                return new WordSimilarityMetric().GetSimilarity(name, input);
            case SimilarityMetric.Metric05:
                return new MetricScorer05().ComputeSimilarity(name, input);
            case SimilarityMetric.Metric07:
                return new MetricScorer07().ComputeSimilarity(name, input);
            case SimilarityMetric.Metric08:
                return new MetricScorer08().ComputeSimilarity(name, input);
            case SimilarityMetric.Metric09:
                return new MetricScorer09().ComputeSimilarity(name, input);
            case SimilarityMetric.Metric10:
                return new MetricScorer10().ComputeSimilarity(name, input);
            case SimilarityMetric.Levenshtein:
                return new LevenshteinComparer().ComputeSimilarity(name, input);
            case SimilarityMetric.Metric13:
                return new MetricScorer13().ComputeSimilarity(name, input);
            case SimilarityMetric.TokenBased:
                return new TokenBasedDistance().ComputeSimilarity(name, input);
            case SimilarityMetric.Metric15:
                return new MetricScorer15().ComputeSimilarity(name, input);
            case SimilarityMetric.Weighted:
                return new WeightedStringMetric().ComputeSimilarity(name, input);
            case SimilarityMetric.Metric17:
                return new MetricScorer17().ComputeSimilarity(name, input);
            case SimilarityMetric.StringSimilarity:
                return new StringSimilarityMeasure().ComputeSimilarity(name, input);
            // Any value not listed falls back to MetricScorerDefault instead of failing, including
            // integers cast to SimilarityMetric that match no member.
            default:
                return new MetricScorerDefault().ComputeSimilarity(name, input);
        }
    }
}
