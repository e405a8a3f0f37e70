/*
 * A numeric CSS token that reports the percentage token type and prints as its value followed by
 * "%", for example 50 as "50%".
 */
using System.Runtime.CompilerServices;

internal sealed class PercentageTokenKind : NumericTokenBase
{
    [SpecialName]
    public override CssTokenType Shape()
    {
        return CssTokenType.PercentageToken;
    }

    public override string ToString()
    {
        return Value().ToString() + "%";
    }
}
