using System;

internal sealed class QGramSimilarity: StringMetric
{
    private readonly double weight;
    private readonly IKeywordIndex tokenizer;
    private readonly CollectionMerger<string> merger;

    /// <summary>
    /// Sets up the algorithm with the default tokenizer.
    /// </summary>
    public QGramSimilarity()
        : this(new DefaultTokenSource())
    { }

    /// <summary>
    /// Creates a new instance of this algorithm with
    /// the specified tokenizer.
    /// </summary>
    /// <param name="tokenizer">The tokenizer to use when tokenizing the values.</param>
    public QGramSimilarity(IKeywordIndex tokenizer)
    {
        // The weight is written as a float literal, so it is widened to double with float
        // rounding, not exactly 1.4E-4.
        weight = 1.4E-4f;
        this.tokenizer = tokenizer;
        merger = new CollectionMerger<string>();
    }

    /// <summary>
    /// Calculates the ratio of shared tokens for a given pair of strings.
    /// </summary>
    /// <param name="s1">The first string to compare to.</param>
    /// <param name="s2">The second string to compare to.</param>
    /// <returns>The ratio for the given two strings.</returns>
    public override double GetRatio(string s1, string s2)
    {
        if (s1 == null || s2 == null)
        {
            return 0;
        }
        // The merger keeps state from this call, so the counts read on the next line belong to
        // this pair only while no other call runs in between.
        merger.Union(tokenizer.GetKeywords(s1), tokenizer.GetKeywords(s2));
        // Dividing by the smaller distinct token count gives the overlap share of the shorter
        // string: 2 shared tokens out of 3 and 5 distinct gives 2/3. If either string yields no
        // tokens, the divisor is zero and the double division gives NaN or infinity.
        return (double)merger.IntersectionCount() / Math.Min(merger.GetUniqueCountA(), merger.GetUniqueCountB());
    }

    /// <summary>
    /// Gets the weighted product of the token counts of a given pair of strings.
    /// </summary>
    /// <param name="s1">The first string to compare to.</param>
    /// <param name="s2">The second string to compare to.</param>
    /// <returns>The weighted product for the given two strings.</returns>
    public override double GetAverage(string s1, string s2)
    {
        if (s1 == null || s2 == null)
        {
            return 0;
        }
        // Counts all tokens from the tokenizer, not distinct ones.
        double first = tokenizer.GetKeywords(s1).Count;
        double second = tokenizer.GetKeywords(s2).Count;
        // For example, 10 and 20 tokens give 200 times the weight, about 0.028.
        return first * second * weight;
    }

    /// <summary>
    /// Gets the ratio between a given pair of strings.
    /// </summary>
    /// <param name="s1">The first string to compare to.</param>
    /// <param name="s2">The second string to compare to.</param>
    /// <returns>The ratio between the given two strings.</returns>
    public override double GetTotal(string s1, string s2)
    {
        // The total is the same as the ratio.
        return GetRatio(s1, s2);
    }

    public override string GetDefaultRatio()
    {
        return StringTable2.Lookup(-2077840207);
    }

    public override string GetDefaultAverage()
    {
        return StringTable2.Lookup(-2077839538);
    }
}
