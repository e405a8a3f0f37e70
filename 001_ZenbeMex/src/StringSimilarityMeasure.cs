/// <summary>
/// Scores a pair of strings by their combined length only, never by their content. Null input
/// scores 0, ComputeScore returns the same value as ComputeSimilarity, and ComputeDistance always
/// returns 0.
/// </summary>
internal sealed class StringSimilarityMeasure : ComparerBase
{
    public StringSimilarityMeasure() { }

    public override double ComputeSimilarity(string first, string second)
    {
        if (first == null || second == null)
        {
            return 0;
        }

        double c = second.Length + first.Length;

        if (c > 500)
        {
            return 1;
        }

        // Above 500 characters in total the score is 1. Otherwise it is 1 - ((500 - c)/500)^4: c =
        // 250 gives 1 - 0.5^4 = 0.9375, and two empty strings give 0.
        double r = (500 - c) / 500;
        return 1 - (r * r * r * r);
    }

    public override double ComputeDistance(string first, string second)
    {
        return 0;
    }

    public override double ComputeScore(string first, string second)
    {
        return this.ComputeSimilarity(first, second);
    }

    public override string MeasureName()
    {
        return "Decreasing Importance";
    }

    public override string MeasureDescription()
    {
        return "Decreasing Importance (Remove)";
    }
}
