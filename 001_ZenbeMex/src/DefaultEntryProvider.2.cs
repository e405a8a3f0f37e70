/*
 * Adds two fixed rule entries to the builder, each pairing a table string with a Value2 symbol.
 */
using ZenbeMex;
using ZenbeMex.Layout;
internal sealed class DefaultEntryProvider : AttributeWriterBase
{
	protected override void aamw(IEditableNameTree tree, AttributeBuilder builder)
	{
		builder.crqa(new RuleEntry(StringTable.cgza(1247615198), Value2.TextSymbol058));
		builder.crqa(new RuleEntry(StringTable.cgza(1247614536), Value2.TextSymbol055));
	}
}
