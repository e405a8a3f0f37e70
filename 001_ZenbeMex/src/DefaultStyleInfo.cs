/// <summary>
/// Passes one fixed StringTable string to the MessageKeyBase constructor and adds nothing else.
/// </summary>
internal sealed class DefaultStyleInfo : MessageKeyBase
{
	internal DefaultStyleInfo()
		: base(StringTable.cgza(1247618901))
	{
	}
}
