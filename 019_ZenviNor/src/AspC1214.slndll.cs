/// <summary>
/// Writes a single zero 64-bit value as the extra data.
/// </summary>
internal sealed class CounterResetWriter : ObjectReactorsHandler
{
	protected override void WriteExtraData()
	{
		WriteInt64(0L);
	}
}
