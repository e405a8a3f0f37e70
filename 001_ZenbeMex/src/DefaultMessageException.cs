/// <summary>
/// An ErrorBase whose message is a fixed StringTable entry; it takes no arguments.
/// </summary>
internal sealed class DefaultMessageException : ErrorBase
{
	internal DefaultMessageException()
		: base(StringTable.cgza(1247617072))
	{
	}
}
