/// <summary>
/// Writes one rule entry that pairs a string-table name with TextSymbol058; the tree is not read.
/// </summary>
internal sealed class DefaultPartWriter : AttributeWriterBase
{
	protected override void WriteContent(IEditableNameTree tree, AttributeBuilder builder)
	{
		builder.crqa(new RuleEntry(StringTable.cgza(1247615198), Value2.TextSymbol058));
	}
}
