/// <summary>
/// Percentage token that reports PercentageToken as its kind and renders as its numeric value
/// followed by "%". For example, 50 becomes "50%".
/// </summary>
internal sealed class PercentageValue : NumericToken {
    [System.Runtime.CompilerServices.SpecialName]
    public override CssTokenKind ValueKind() {
        return CssTokenKind.PercentageToken;
    }
    public override string ToString() {
        return this.GetNumericValue().ToString() + "%";
    }
}
