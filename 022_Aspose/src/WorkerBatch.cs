/*
 * Runs a fixed number of work items on the thread pool and lets one caller block until all of them
 * finish, collecting any exceptions they throw. The constructor count must equal the number of
 * QueueWork calls. Each finished item decrements it, and the item that reaches zero signals the
 * event, so fewer items, or a count of 0, leave WaitForCompletion blocked.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class WorkerBatch
{
    private int pendingCount;
    private readonly List<Exception> exceptions = new List<Exception>();
    private readonly EventWaitHandle completed = new EventWaitHandle(false, EventResetMode.ManualReset);

    public WorkerBatch(int count)
    {
        pendingCount = count;
    }

    public List<Exception> GetExceptions()
    {
        // Returns the live list; read it after WaitForCompletion so no worker is still adding to
        // it.
        return exceptions;
    }

    public void Finish()
    {
        // After Close, WaitOne and Set throw ObjectDisposedException, so this call belongs after
        // WaitForCompletion.
        completed.Close();
    }

    public void QueueWork(WorkItem item)
    {
        ThreadPool.QueueUserWorkItem(ProcessItem, item);
    }

    public void WaitForCompletion()
    {
        completed.WaitOne();
    }

    private void ProcessItem(object state)
    {
        WorkItem item = (WorkItem)state;
        try
        {
            item.Execute();
        }
        catch (Exception ex)
        {
            // Several workers can fail at once, so each add is locked; a failed item still counts
            // as done below.
            lock (exceptions)
            {
                exceptions.Add(ex);
            }
        }

        if (Interlocked.Decrement(ref pendingCount) == 0)
        {
            completed.Set();
        }
    }
}
