/// <summary>
/// Base for handlers with three entry points that take a FileCacheKey and a DeviceContext. The
/// constructor binds the visitor's ProcessNode and TryProcess to action and filter for subclasses
/// to use.
/// </summary>
internal abstract class RecordHandlerBase2
{
	public delegate void RecordAction(FileCacheKey key, DeviceContext context);

	public delegate bool RecordFilter(FileCacheKey key, DeviceContext context);

	protected readonly RecordAction action;

	protected readonly RecordFilter filter;

	protected RecordHandlerBase2(ForwardingVisitorBase visitor)
	{
		action = visitor.ProcessNode;
		filter = visitor.TryProcess;
	}

	public abstract void HandleFirst(FileCacheKey key, DeviceContext context);

	public abstract void HandleSecond(FileCacheKey key, DeviceContext context);

	public abstract void HandleThird(FileCacheKey key, DeviceContext context);
}
