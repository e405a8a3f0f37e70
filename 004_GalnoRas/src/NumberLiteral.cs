/// <summary>
/// A numeric CSS token whose kind is always NumberToken and whose text is its numeric value's
/// ToString.
/// </summary>
internal sealed class NumberLiteral : NumericToken
{
    [System.Runtime.CompilerServices.SpecialName]
    public override CssTokenKind ValueKind()
    {
        return CssTokenKind.NumberToken;
    }

    public override string ToString()
    {
        return GetNumericValue().ToString();
    }
}
