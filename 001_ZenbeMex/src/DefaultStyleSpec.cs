/// <summary>
/// Property-copying filter set up with four fixed names from the string table.
/// </summary>
internal sealed class DefaultStyleSpec : PropertyCopyingFilter
{
	internal DefaultStyleSpec()
		: base(StringTable.Get(1247611683), StringTable.Get(1247618695), StringTable.Get(1247618727), StringTable.Get(1247618663))
	{
	}
}
