/// <summary>
/// Sends every record this player executes straight on to the subclass's WriteCore.
/// </summary>
internal abstract class DelegatingWriter : RecordPlayer
{
	internal abstract void WriteCore(FileCacheKey key, DeviceContext context);

	protected override sealed void ExecuteRecord(FileCacheKey key, DeviceContext context)
	{
		WriteCore(key, context);
	}
}
