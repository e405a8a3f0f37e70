/// <summary>
/// Error that always passes one fixed string-table message to its base.
/// </summary>
internal sealed class FixedMessageError : ErrorBase
{
	internal FixedMessageError()
		: base(StringTable.cgza(1247618593))
	{
	}
}
