/// <summary>
/// Record player whose execute step ignores every record, so nothing reaches the device.
/// </summary>
internal abstract class EmptyWriterBase : RecordPlayer
{
	protected override void ExecuteRecord(FileCacheKey record, DeviceContext device)
	{
	}
}
