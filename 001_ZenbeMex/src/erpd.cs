using System;

/// <summary>
/// Word similarity metric based on the tokens shared by two strings.
/// </summary>
internal sealed class TextSimilarityMeasure : ComparerBase
{
    private readonly double lengthFactor; 
    private readonly IOptionSource tokenizer;
    private readonly Multiset<string> tokenSets; 

    /// <summary>
    /// Initializes a new instance of the similarity metric using the default tokenizer.
    /// </summary>
    public TextSimilarityMeasure()
        : this(new DefaultNormalizer())
    {
    }

    /// <summary>
    /// Create a similarity metric with a specified word tokenizer
    /// </summary>
    /// <param name="tokenizer">Word tokenizer.</param>
    public TextSimilarityMeasure(IOptionSource tokenizer)
    {
        // Scale applied to the squared combined length in LengthScore.
        this.lengthFactor = 3.833714004031208e-007; // Small calibration factor
        this.tokenizer = tokenizer;
        this.tokenSets = new Multiset<string>();
    }

    /// <summary>
    /// Metric description.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    { return StringTable.cgza(1246200778); }

    /// <summary>
    /// Calculate similarity between two words
    /// </summary>
    /// <param name="string1">first word.</param>
    /// <param name="string2">second word.</param>
    /// <returns>score of similarity.</returns>
    public override double Similarity(string string1, string string2)
    {
        if ((string1 != null) && (string2 != null))
        {
            // The ratio is computed only when dbyo yields a non-empty collection; null input or an
            // empty result gives 0.0. The score divides dbyl() by the geometric mean of dbys() and
            // dbyx(), for example 2 / (sqrt(4) * sqrt(4)) = 0.5. All three are read from
            // tokenSets, one instance reused by every call on this object.
            if (this.tokenSets.dbyo(this.tokenizer.GetOptions(string1), this.tokenizer.GetOptions(string2)).Count > 0)
                return this.tokenSets.dbyl() / (System.Math.Pow((double)this.tokenSets.dbys(), 0.5) *
                    System.Math.Pow((double)this.tokenSets.dbyx(), 0.5));
        }

        return 0.0;
    }

    /// <summary>
    /// Calculate a score from the lengths of two words without tokenizing.
    /// </summary>
    /// <param name="string1">first word.</param>
    /// <param name="string2">second word.</param>
    /// <returns>length based score.</returns>
    public override double LengthScore(string string1, string string2)
    {
        if ((string1 != null) && (string2 != null))
        {
            double len1 = string1.Length;
            double len2 = string2.Length;
            // The tokens are not considered here. Lengths 3 and 5 give 8 * 8 * lengthFactor, and
            // two empty strings give 0.
            return (len1 + len2) * ((len1 + len2) * lengthFactor);
        }

        return 0.0;
    }

    /// <summary>
    /// Returns the similarity of two words.
    /// </summary>
    /// <param name="string1">first word.</param>
    /// <param name="string2">second word.</param>
    /// <returns>score of similarity.</returns>
    public override double Score(string string1, string string2)
    {
        // Score uses the token measure, not LengthScore.
        return Similarity(string1, string2);
    }

    /// <summary>
    /// Gets metric name.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Label()
    { return StringTable.cgza(1246200619); }
}

/// <summary>
/// Clears formatting of file operations.
/// </summary>
internal sealed class FinalStateHandler : TextCleanupBase
{
    public FinalStateHandler()
    {
    }

    /// <summary>
    /// Clears formatting when the operation is a file and switches to the primary strategy.
    /// </summary>
    internal override void Process(OperationBase2 containerTree, StrategySelector partName)
    {
        // Only File operations are touched. Formatting is cleared before the strategy switch, and
        // other layouts leave partName as it was.
        if (containerTree.evps() == LayoutType.File)
        {
            this.ClearFormatting(containerTree);
            partName.UsePrimary();
        }
    }
}
