/// <summary>
/// Scores two strings by the Dice coefficient over their token multisets: twice the shared token
/// count divided by the total token count of both. Tokens come from the IOptionSource, and
/// Similarity reads the counts that the Multiset holds after its Intersect call; Score returns the
/// same value.
/// </summary>
internal sealed class DiceCoefficientMetric : ComparerBase
{
    private readonly double lengthWeight;
    private readonly IOptionSource tokenizer;
    private readonly Multiset<string> tokens;

    public DiceCoefficientMetric() : this(new DefaultNormalizer())
    {
    }

    public DiceCoefficientMetric(IOptionSource tokenizer)
    {
        this.lengthWeight = 3.4457139008736704E-07d;
        this.tokenizer = tokenizer;
        this.tokens = new Multiset<string>();
    }

    public override double Similarity(string first, string second)
    {
        // A null input, or no common token, scores 0.
        if (first != null && second != null && this.tokens.Intersect(this.tokenizer.GetOptions(first), this.tokenizer.GetOptions(second)).Count > 0)
        {
            // For example, tokens {a,b,c} and {b,c,d} share 2, giving 2*2/(3+3), about 0.67.
            return 2d * this.tokens.GetCommonCount() / (this.tokens.GetFirstCount() + this.tokens.GetSecondCount());
        }
        return 0d;
    }

    public override double ComputeLengthScore(string first, string second)
    {
        if (first != null && second != null)
        {
            double firstLength = first.Length;
            double secondLength = second.Length;
            // Grows with the square of the combined length, scaled by lengthWeight. For example,
            // lengths 3 and 5 give 64 times the weight.
            return (firstLength + secondLength) * ((firstLength + secondLength) * this.lengthWeight);
        }
        return 0d;
    }

    public override double Score(string first, string second)
    {
        return Similarity(first, second);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringTable.Get(1246200604);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Description()
    {
        return StringTable.Get(1246200459);
    }

}
