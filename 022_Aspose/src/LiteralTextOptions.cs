/// <summary>
/// A string filter whose flags are set through its constructor arguments and whose transform passes
/// each input through KeyComparisons.Escape.
/// </summary>
internal sealed class LiteralTextOptions : StringFilterBase
{
    public LiteralTextOptions(bool a, bool b)
    {
        this.SetCaseFlag(a);
        this.SetSuffixFlag(b);
    }

    public LiteralTextOptions(bool a, bool b, bool c)
        : this(a, b)
    {
        this.SetPrefixFlag(c);
    }

    public LiteralTextOptions()
    {
    }

    protected override string Transform(string a)
    {
        return KeyComparisons.Escape(a);
    }
}
