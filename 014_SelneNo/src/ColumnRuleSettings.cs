/// <summary>
/// Supplies the column-rule-style property definition. A static constructor fills one registry,
/// shared by every instance, with ten named style values from None to Outset. The overrides then
/// report the decoded property name, the ColumnRuleStyle kind, that empty input is refused, None as
/// the starting value, and that registry as the lookup.
/// </summary>
internal sealed class ColumnRuleSettings : NamedValueReader
{
    private static Registry<ValueBase> values;

    static ColumnRuleSettings()
    {
        values = new Registry<ValueBase>();
        values.Add(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
        values.Add(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.Hidden);
        values.Add(StringDecoder.DecodeString(312695716), ValueCatalog.StandardProperties.Dotted);
        values.Add(StringDecoder.DecodeString(312695699), ValueCatalog.StandardProperties.Dashed);
        values.Add(StringDecoder.DecodeString(312695672), ValueCatalog.StandardProperties.Solid);
        values.Add(StringDecoder.DecodeString(312695737), ValueCatalog.StandardProperties.Double);
        values.Add(StringDecoder.DecodeString(312695626), ValueCatalog.StandardProperties.Groove);
        values.Add(StringDecoder.DecodeString(312695652), ValueCatalog.StandardProperties.Ridge);
        values.Add(StringDecoder.DecodeString(312695647), ValueCatalog.StandardProperties.Inset);
        values.Add(StringDecoder.DecodeString(312695635), ValueCatalog.StandardProperties.Outset);
    }

    public override string GetName() => StringDecoder.DecodeString(312675107);

    public override CssProperty GetKind() => CssProperty.ColumnRuleStyle;

    public override bool IsEmptyAllowed() => false;

    /// <summary>
    /// None is also registered in the static constructor, so the starting value is one of the
    /// values the lookup can return.
    /// </summary>
    public override ValueBase CreateRoot() => ValueCatalog.StandardProperties.None;

    public override Registry<ValueBase> GetLookup() => values;
}
