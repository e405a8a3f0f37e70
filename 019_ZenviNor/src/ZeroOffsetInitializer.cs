/// <summary>
/// Its X data is a single 64-bit zero value.
/// </summary>
internal sealed class ZeroOffsetInitializer : XRecordObject2
{
	protected override void WriteXData()
	{
		WriteInt64(0L);
	}
}
