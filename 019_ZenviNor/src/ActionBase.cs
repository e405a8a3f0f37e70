/// <summary>
/// Routes each record played through ExecuteRecord to the ExecuteCore override that every subclass
/// must supply.
/// </summary>
internal abstract class ActionBase : RecordPlayer
{
	public abstract void ExecuteCore(FileCacheKey record, DeviceContext context);
	protected sealed override void ExecuteRecord(FileCacheKey record, DeviceContext context)
	{
		this.ExecuteCore(record, context);
	}
}
