/// <summary>
/// A named format built from a string-table name and default arguments.
/// </summary>
internal sealed class DefaultTemplate : NamedFormat
{
	internal DefaultTemplate()
		: base(StringTable.Get(1247617653), false, null, ArrayBuilder.Default)
	{
	}
}
