/*
 * An undoable step that points the store's head at a new path on execute. On rollback it puts back
 * the previous path captured when the step was created.
 */
#pragma warning disable
internal sealed class DeferredAction : OperationBase
{
	private readonly CacheEntryStore store;
	private readonly string headPath;
	private readonly string previousHeadPath;

	public DeferredAction(CacheEntryStore store, string headPath, string previousHeadPath)
	{
		this.store = store;
		this.headPath = headPath;
		this.previousHeadPath = previousHeadPath;
	}

	protected override void DoExecute()
	{
		store.SetHeadPath(headPath);
	}

	protected override void DoRollback()
	{
		store.SetHeadPath(previousHeadPath);
	}
}
#pragma warning restore
