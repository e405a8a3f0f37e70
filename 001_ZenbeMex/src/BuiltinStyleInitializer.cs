/// <summary>
/// Build sets one rule entry in the builder: a fixed name paired with Value2.TextSymbol058.
/// </summary>
internal sealed class BuiltinStyleInitializer : AttributeWriterBase
{
    public BuiltinStyleInitializer()
        : base()
    {
    }

    protected override void Build(IEditableNameTree tree, AttributeBuilder builder)
    {
        builder.Set((PropertyValue)new RuleEntry(StringTable.GetString(1247615198), (Value2)Value2.TextSymbol058));
    }
}
