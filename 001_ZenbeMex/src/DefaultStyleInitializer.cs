/// <summary>
/// Adds one fixed rule entry, a table-named key with Value2.TextSymbol058, to the builder, and
/// never reads the tree argument.
/// </summary>
internal sealed class DefaultStyleInitializer : AttributeWriterBase
{
    public DefaultStyleInitializer()
    {
    }

    protected override void ApplyDefaults(IEditableNameTree tree, AttributeBuilder builder)
    {
        builder.Add((PropertyValue)new RuleEntry(StringTable.Get(1247615198), Value2.TextSymbol058));
    }
}
