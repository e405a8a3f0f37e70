/// <summary>
/// String filter configured by flags.
/// </summary>
internal sealed class BoolOptionsFormatter : StringFilterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BoolOptionsFormatter"/> class.
    /// </summary>
    /// <param name="caseFlag">The case flag.</param>
    /// <param name="suffixFlag">The suffix flag.</param>
    public BoolOptionsFormatter(bool caseFlag, bool suffixFlag)
    {
        // The three-argument form chains here and then sets the prefix flag.
        this.SetCaseFlag(caseFlag);
        this.SetSuffixFlag(suffixFlag);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BoolOptionsFormatter"/> class.
    /// </summary>
    /// <param name="caseFlag">The case flag.</param>
    /// <param name="suffixFlag">The suffix flag.</param>
    /// <param name="prefixFlag">The prefix flag.</param>
    public BoolOptionsFormatter(bool caseFlag, bool suffixFlag, bool prefixFlag)
        : this(caseFlag, suffixFlag)
    {
        this.SetPrefixFlag(prefixFlag);
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="BoolOptionsFormatter"/> class.
    /// </summary>
    public BoolOptionsFormatter()
    {
    }

    protected override string Transform(string value)
    {
        // Every input goes through the same normalisation, whatever the flags.
        return KeyComparisons.Normalize(value);
    }
}
