/// <summary>
/// Column set whose label comes from a fixed string-table entry.
/// </summary>
internal sealed class DefaultLabelNode : ColumnSetBase
{
	internal DefaultLabelNode()
		: base(StringTable2.Lookup(-2076440358))
	{
	}
}
