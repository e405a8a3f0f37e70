/// <summary>
/// Compares two strings by the token sets produced from them.
/// </summary>
internal sealed class QgramDistance : StringMetric
{
    private readonly double factor;
    private readonly ITokenizer tokenizer;
    private readonly SequenceDiff<string> differ;

    public QgramDistance() : this(new QgramTokenizer())
    {
    }

    public QgramDistance(ITokenizer tokenizer)
    {
        factor = 6.445714097935706e-05;
        this.tokenizer = tokenizer;
        differ = new SequenceDiff<string>();
    }

    /// <summary>
    /// Each token in diffs adds 1 when it occurs in exactly one of the two token lists and 0 when
    /// it occurs in both or neither. The two counters are reset for every token.
    /// </summary>
    private double CountDifferences(System.Collections.ObjectModel.Collection<string> firstWords,
        System.Collections.ObjectModel.Collection<string> secondWords)
    {
        System.Collections.ObjectModel.Collection<string> diffs = differ.GetDifferences(firstWords, secondWords);

        int totalDistance = 0;
        int countInsertions = 0;
        int countDeletions = 0;

        foreach (string op in diffs)
        {
            countInsertions = 0;
            countDeletions = 0;
            if (firstWords.Contains(op))
                countInsertions++;
            if (secondWords.Contains(op))
                countDeletions++;

            if (countInsertions > countDeletions)
                totalDistance += countInsertions - countDeletions;
            else
                totalDistance += countDeletions - countInsertions;
        }
        return totalDistance;
    }

    /// <summary>
    /// The score is the share of all tokens not counted as differences. With 4 and 6 tokens and 3
    /// differences it is (10 − 3) / 10 = 0.7. With no tokens at all the division is 0/0, giving
    /// NaN.
    /// </summary>
    public override double ComputeScore(string firstWord, string secondWord)
    {
        System.Collections.ObjectModel.Collection<string> firstWords = tokenizer.Tokenize(firstWord);
        System.Collections.ObjectModel.Collection<string> secondWords = tokenizer.Tokenize(secondWord);

        int count = firstWords.Count + secondWords.Count;
        double distance = CountDifferences(firstWords, secondWords);

        return (count - distance) / count;
    }

    /// <summary>
    /// The expression equals (firstCount + secondCount) squared times factor. With 3 and 2 tokens
    /// that is 25 × factor. Only token counts matter, not token content.
    /// </summary>
    public override double ComputeDistance(string firstWord, string secondWord)
    {
        double firstCount = tokenizer.Tokenize(firstWord).Count;
        double secondCount = tokenizer.Tokenize(secondWord).Count;
        return ((firstCount + secondCount) * firstCount + (firstCount + secondCount) * secondCount) * factor;
    }

    /// <summary>
    /// Returns the raw difference count from CountDifferences, not divided by any total.
    /// </summary>
    public override double ComputeRatio(string firstWord, string secondWord)
    {
        System.Collections.ObjectModel.Collection<string> firstWords = tokenizer.Tokenize(firstWord);
        System.Collections.ObjectModel.Collection<string> secondWords = tokenizer.Tokenize(secondWord);
        return CountDifferences(firstWords, secondWords);
    }

    public override string Label
    {
        get { return StringTable.Get(1246203558); }
    }

    public override string Tag
    {
        get { return StringTable.Get(1246203434); }
    }
}
