/*
 * Represents a CSS url token whose kind depends on a flag: ValueKind reports BadUrlToken when the
 * flag is set and UrlToken otherwise, and ToString renders the base-class label as url(label).
 */
using System.Runtime.CompilerServices;

internal sealed class CssUrlToken : NamedItem4
{
    public CssUrlToken(SubString tokenizer, bool isBadUrl, string href) : base(tokenizer, href)
    {
        this.isBadUrl = isBadUrl;
    }

    public override CssTokenKind ValueKind
    {
        get
        {
            bool flag = !this.isBadUrl;
            CssTokenKind result;
            if (flag)
            {
                result = CssTokenKind.UrlToken;
            }
            else
            {
                result = CssTokenKind.BadUrlToken;
            }
            return result;
        }
    }

    public override string ToString()
    {
        return "url(" + this.GetLabel() + ")";
    }

    public bool GetIsBadUrl()
    {
        return this.isBadUrl;
    }

    private readonly bool isBadUrl;
}
