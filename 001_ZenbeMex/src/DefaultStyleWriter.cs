/*
 * Adds one default rule to the attribute builder, pairing a string-table key with
 * Value2.TextSymbol058.
 */
using ZenbeMex;

internal sealed class DefaultStyleWriter : AttributeWriterBase
{
    public DefaultStyleWriter()
    {
    }

    protected override void ApplyDefaults(IEditableNameTree tree, AttributeBuilder builder)
    {
        builder.crqa(new RuleEntry(StringTable.cgza(1247615198), Value2.TextSymbol058));
    }
}
