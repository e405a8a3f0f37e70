/// <summary>
/// Supplies a default setting by adding one ClassAttribute to the fields; its name comes from the
/// string table and its value wraps ColorKind2.ezsa.
/// </summary>
sealed internal class DefaultRuleProvider : AttributeWriter
{
    public DefaultRuleProvider()
    {
    }

    protected override void ApplyDefaultSetting(DocumentContext5 context, FieldCollection fields)
    {
        fields.Set(new ClassAttribute(StringTable.cgza(1247103138), new OptionValueWrapper(ColorKind2.ezsa)));
    }
}
