/// <summary>
/// Locale record whose default constructor passes 1033 to btmy and which reports format version 4.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class DefaultLocaleRecord : LocaleRecordBase
{
	[DefaultConstructor]
	public DefaultLocaleRecord()
	{
		btmy(1033);
	}

	public override int GetFormatVersion()
	{
		return 4;
	}
}
