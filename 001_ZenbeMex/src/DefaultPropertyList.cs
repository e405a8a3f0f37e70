/// <summary>
/// Supplies the same three rule entries to an attribute builder each time defaults are applied, and
/// never reads the tree argument.
/// </summary>
internal sealed class DefaultPropertyList : AttributeWriterBase
{
    protected override void ApplyDefaults(IEditableNameTree tree, AttributeBuilder memberWriter)
    {
        memberWriter.AddRange(defaults);
    }

    /// <summary>
    /// One static bag is built once, and every ApplyDefaults call passes that same instance to
    /// AddRange.
    /// </summary>
    private static readonly PropertyBag2 defaults = new PropertyBag2(new PropertyValue[]
    {
        new RuleEntry(StringTable.GetString(1247615198), Value2.TextSymbol058),
        new RuleEntry(StringTable.GetString(1247103138), new FontItemList(Value2.TextSymbol163)),
        new RuleEntry(StringTable.GetString(1247103586), Value2.TextSymbol105)
    });
}
