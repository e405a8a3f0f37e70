/*
 * A CSS url token that holds its text and a bad-url flag. Shape reports UrlToken or BadUrlToken
 * from that flag, and ToString wraps the name as url(...).
 */
using System.Runtime.CompilerServices;

internal sealed class UrlTokenFunction : NamedOwnedComponent
{
    private readonly bool isBad;

    public UrlTokenFunction(SubstringView input, bool isBad, string value)
        : base(input, value)
    {
        this.isBad = isBad;
    }

    [SpecialName]
    public override CssTokenType Shape()
    {
        if (!isBad)
        {
            return CssTokenType.UrlToken;
        }
        return CssTokenType.BadUrlToken;
    }

    public bool IsBadUrl()
    {
        return isBad;
    }

    public override string ToString()
    {
        return "url(" + GetName() + ")";
    }
}
