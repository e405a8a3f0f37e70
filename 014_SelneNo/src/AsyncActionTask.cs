/*
 * Wraps a caller-supplied AsyncTaskAction as an AsyncTaskBase task. ExecuteTask passes the task
 * state straight to that delegate, and ComputeResult always returns null.
 */
using System;
using SelneNo.AsyncTask;

internal sealed class AsyncActionTask : AsyncTaskBase
{
    private readonly AsyncTaskAction inAction;

    public AsyncActionTask(AsyncTaskAction inAction)
    {
        if (inAction == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312525137), StringDecoder.DecodeString(312525156));
        }

        this.inAction = inAction;
    }

    protected override object ComputeResult()
    {
        return null;
    }

    protected override void ExecuteTask(IAsyncTaskState inState)
    {
        this.inAction(inState);
    }
}
