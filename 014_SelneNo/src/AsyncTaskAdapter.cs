/*
 * Wraps an AsyncTaskFunc delegate as an AsyncTaskBase: Execute runs the delegate with the task
 * state and stores its return value, which ComputeResult later hands back.
 */
using System;
using SelneNo.AsyncTask;

internal sealed class AsyncTaskAdapter : AsyncTaskBase
{
	private readonly AsyncTaskFunc taskFunc;

	private object result;

	public AsyncTaskAdapter(AsyncTaskFunc taskFunc)
	{
		if (taskFunc == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522900068), StringTable.GetString(1522900073));
		}
		this.taskFunc = taskFunc;
	}

	protected override object ComputeResult()
	{
		return this.result;
	}

	protected override void Execute(IAsyncTaskState asyncTaskState)
	{
		this.result = this.taskFunc(asyncTaskState);
	}

}
