/// <summary>
/// Adds one fixed rule entry, with a string-table name and a constant default value, to the
/// builder.
/// </summary>
internal sealed class AttributeWriter3 : AttributeWriterBase
{
    public AttributeWriter3()
    {
    }
    protected override void Process(IEditableNameTree current, AttributeBuilder buffer)
    {
        buffer.Add(new RuleEntry(StringTable.GetString(1247612072), new DefaultValues(Value2.TextSymbol017)));
    }
}
