/// <summary>
/// CSS dimension token: a numeric value with a unit label. ToString joins them directly, so a value
/// printing as "12" with label "px" gives "12px".
/// </summary>
internal sealed class NamedToken : NumericTokenBase
{
    private readonly string label;

    public NamedToken(NumericValue2 value, string label, SubstringView source)
        : base(value, source)
    {
        this.label = label;
    }

    public string GetLabel()
    {
        return label;
    }

    public override CssTokenType Shape
    {
        get { return CssTokenType.DimensionToken; }
    }

    public override string ToString()
    {
        return this.Value.ToString() + label;
    }
}
