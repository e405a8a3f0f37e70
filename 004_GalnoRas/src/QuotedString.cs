/*
 * A CSS string token holding its text, a quote type and a bad-string flag. ValueKind reports a bad
 * or normal string token. ToString wraps the text in its own quote character, while Quote uses the
 * character given. Neither escapes the text.
 */
using GalnoRas.Editor.HtmlCss.Serialization;

internal sealed class QuotedString : NamedItem4
{
    private readonly QuoteType quoteType;
    private readonly bool isBad;

    public override CssTokenKind ValueKind()
    {
        if (this.isBad)
            return CssTokenKind.BadStringToken;
        return CssTokenKind.StringToken;
    }

    internal QuotedString(SubString source, bool isBad, string value, QuoteType quoteType) : base(source, value)
    {
        this.isBad = isBad;
        this.quoteType = quoteType;
    }

    public override string ToString()
    {
        char ch = (char)this.quoteType;
        string str1 = ch.ToString();
        string str2 = this.GetLabel();
        string str3 = str1 + str2 + ch.ToString();
        return str3;
    }

    public string Quote(QuoteType quote)
    {
        char ch = (char)quote;
        string str1 = ch.ToString();
        string str2 = this.GetLabel();
        string str3 = str1 + str2 + ch.ToString();
        return str3;
    }
}
