/// <summary>
/// An error type whose message is one fixed string-table entry.
/// </summary>
internal sealed class DefaultTheme2 : ErrorBase
{
	internal DefaultTheme2() : base(StringTable2.Lookup(-2076428443))
	{
	}
}
