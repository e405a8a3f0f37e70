/*
 * Wraps one action as an async work item. The constructor rejects a null action, Execute passes
 * the task state to the action, and the computed result is always null.
 */
using System;

internal sealed class AsyncActionTask : AsyncWorkItem
{
	private readonly Aspose.PSD.AsyncTask.AsyncTaskAction action;
	public AsyncActionTask(Aspose.PSD.AsyncTask.AsyncTaskAction action)
	{
		if (action == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109574361), StringTable.DecodeString(2109574340));
		}
		this.action = action;
	}
	protected override object ComputeResult()
	{
		return null;
	}
	protected override void Execute(Aspose.PSD.AsyncTask.IAsyncTaskState state)
	{
		this.action.Invoke(state);
	}
}
