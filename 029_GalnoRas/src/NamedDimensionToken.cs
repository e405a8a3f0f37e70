/// <summary>
/// A dimension token that pairs a numeric value with a stored unit name. Type always reports
/// DimensionToken, and ToString appends that name to the text of GetOwner().
/// </summary>
internal sealed class NamedDimensionToken : ComponentBase
{
    private readonly string dimensionName;

    public NamedDimensionToken(NumericValue2 value, string name, StringSlice source) : base(value, source)
    {
        this.dimensionName = name;
    }

    public string GetDimensionName()
    {
        return this.dimensionName;
    }

    public override CssTokenType Type
    {
        get
        {
            return CssTokenType.DimensionToken;
        }
    }

    public override string ToString()
    {
        return this.GetOwner().ToString() + this.dimensionName;
    }
}
