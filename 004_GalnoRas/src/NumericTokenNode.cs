/// <summary>
/// Represents marker for 'Number' tokens.
/// </summary>
internal sealed class NumericTokenNode : NumericTokenBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override CssTokenType Shape()
    {
        return CssTokenType.NumberToken;
    }

    public override string ToString()
    {
        // Prints the bare value with no token-type marker.
        return this.Value().ToString();
    }
}
