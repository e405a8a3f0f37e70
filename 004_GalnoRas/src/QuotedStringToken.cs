/// <summary>
/// A string token that keeps its text as the component name; Shape tells a normal token from a bad
/// one by the flag, and ToString and FormatValue wrap the text in a quote character without
/// escaping quotes inside it.
/// </summary>
internal sealed class QuotedStringToken : NamedOwnedComponent
{
    private readonly QuoteType2 delimiter;
    private readonly bool badToken;

    internal QuotedStringToken(SubstringView textBuffer, bool badToken, string text, QuoteType2 delimiter) : base(textBuffer, text)
    {
        this.badToken = badToken;
        this.delimiter = delimiter;
    }

    public override CssTokenType Shape
    {
        get { return this.badToken ? CssTokenType.BadStringToken : CssTokenType.StringToken; }
    }

    public override string ToString()
    {
        return ((char)this.delimiter).ToString() + this.GetName() + ((char)this.delimiter).ToString();
    }

    /// <summary>
    /// Uses the given delimiter instead of the stored one, so the same text can be re-quoted.
    /// </summary>
    public string FormatValue(QuoteType2 delimiter)
    {
        return ((char)delimiter).ToString() + this.GetName() + ((char)delimiter).ToString();
    }
}
