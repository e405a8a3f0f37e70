/// <summary>
/// Compares the keyword collections the tokenizer returns for two strings. CountDifferences walks
/// the collection the merger builds from both and adds one for each token present in only one of
/// them; if that collection is their concatenation, {a,b} and {b,c} give a:1, b:0, b:0, c:1, so 2.
/// GetRatio returns (total tokens minus difference) over total, 0.5 here, and with no tokens on
/// either side it divides 0 by 0 and yields NaN. GetTotal returns the raw difference. GetAverage
/// returns the squared token-count sum times a fixed factor, so 2 and 3 tokens give 25 times it.
/// </summary>
internal sealed class TokenSetDistance : StringMetric
{
    private readonly double averageFactor;

    private readonly IKeywordIndex tokenizer;
    private readonly CollectionMerger<string> merger;

    public TokenSetDistance() : this(new DefaultTokenSource())
    {
    }

    public TokenSetDistance(IKeywordIndex stringTransformer)
    {
        averageFactor = 6.445714097935706E-05;

        tokenizer = stringTransformer;
        merger = new CollectionMerger<string>();
    }

    private double CountDifferences(System.Collections.ObjectModel.Collection<string> first,
                        System.Collections.ObjectModel.Collection<string> second)
    {
        System.Collections.ObjectModel.Collection<string> all =
                merger.Concatenate(first, second);

        int difference = 0;

        foreach (string token in all)
        {
            int inFirst;
            int inSecond;

            inFirst = 0;
            inSecond = 0;

            if (first.Contains(token))
                inFirst++;

            if (second.Contains(token))
                inSecond++;

            if (inFirst > inSecond)
                difference += inFirst - inSecond;
            else
                difference += inSecond - inFirst;
        }

        return difference;
    }


    public override double GetRatio(string first, string second)
    {
        System.Collections.ObjectModel.Collection<string> firstTokens =
                tokenizer.GetKeywords(first);
        System.Collections.ObjectModel.Collection<string> secondTokens =
                tokenizer.GetKeywords(second);
        int total = firstTokens.Count + secondTokens.Count;
        double difference = CountDifferences(firstTokens, secondTokens);
        return (total - difference) / total;
    }

    public override double GetAverage(string first, string second)
    {
        double firstCount = tokenizer.GetKeywords(first)
                .Count;
        double secondCount = tokenizer.GetKeywords(second)
                        .Count;
        return ((firstCount + secondCount) * firstCount + (firstCount + secondCount) * secondCount) *
               averageFactor;
    }

    public override double GetTotal(string first, string second)
    {
        System.Collections.ObjectModel.Collection<string> firstTokens =
                tokenizer.GetKeywords(first);
        System.Collections.ObjectModel.Collection<string> secondTokens =
                tokenizer.GetKeywords(second);

        return CountDifferences(firstTokens, secondTokens);
    }

    public override string GetDefaultRatio()
    {
        return StringTable2.Lookup(-2077837847);
    }

    public override string GetDefaultAverage()
    {
        return StringTable2.Lookup(-2077838211);
    }
}
