internal sealed class PaintSettingsInfo : StyleValueBase
{
    private readonly bool isIdentity;

    private readonly bool isDefault;

    private readonly string encodedValue;

    private PaintSettingsInfo(ValueCodeBase
       value)
      : base(value)
    {
        if (ReferenceEquals(CssValues.CssValueSet.auae, value))
        {
            isIdentity = true;
        }
        else if (ReferenceEquals(CssValues.CssValueSet.auaf, value))
        {
            isDefault = true;
        }
        else
        {
            encodedValue = GetStringValue();
        }
    }

    internal static PaintSettingsInfo Create(ValueCodeBase value) => new PaintSettingsInfo(value);

    public bool IsIdentity() => isIdentity;

    public string GetEncodedValue() => encodedValue;

    public bool IsDefault() => isDefault;
}
