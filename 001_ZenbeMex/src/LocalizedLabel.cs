/// <summary>
/// Error type whose message is one fixed string-table entry.
/// </summary>
internal sealed class LocalizedLabel : ErrorBase
{
	internal LocalizedLabel()
		: base(StringTable.cgza(1247617244))
	{
	}
}
