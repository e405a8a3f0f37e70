/// <summary>
/// A CSS string token that reports StringToken or BadStringToken according to its flag and writes
/// its text between quote characters. ToString uses the stored quote style and Quote uses the one
/// passed in, casting the style to a char, and the inner text is inserted as is.
/// </summary>
internal sealed class QuotedStringToken : NamedRangeBase
{
    private readonly QuoteStyle quote;
    private readonly bool isBad;

    internal QuotedStringToken(StringSlice slice, bool isBad, string value, QuoteStyle quote)
      : base(slice, value)
    {
        this.isBad = isBad;
        this.quote = quote;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssTokenType __ne21344cafc12eb069cfbe3db()
    {
        return !this.isBad ? CssTokenType.StringToken : CssTokenType.BadStringToken;
    }

    public override string ToString()
    {
        return ((char) this.quote).ToString() + this.GetName() + ((char) this.quote).ToString();
    }

    public string Quote(QuoteStyle quoteStyle)
    {
        return ((char) quoteStyle).ToString() + this.GetName() + ((char) quoteStyle).ToString();
    }
}
