/*
 * Hands out queued items to reader threads, with a sequence number for each. GetNextPair loops
 * under a shared lock: it dequeues if items exist, returns -1 with a null item when busy or
 * already scheduled, and retries after a successful TrySchedule and EndBatch. Otherwise the
 * calling thread leaves the reader set, and the last one to leave calls BeginBatch. The thread
 * then sleeps until an interrupt wakes it to try again.
 */
using System.Collections.Generic;
using System.Threading;

internal sealed class BlockingDispenser<T0>: PendingQueue<T0> where T0: class
{
private object syncRoot = new object();
/// <summary>
/// Last sequence number handed out, so the first item gets 1; only changed inside the lock.
/// </summary>
private volatile int counter;
/// <summary>
/// Threads that have taken at least one item; emptying it triggers BeginBatch.
/// </summary>
private readonly List<int> readerThreadIds = new List<int>();
public BlockingDispenser(BlockingQueue<T0> queue): base(queue)
	{}
public override KeyValuePair<int, T0> GetNextPair()
	{
	int threadId = Thread.CurrentThread.ManagedThreadId;
	while (true)
	{
	if (this.IsBusy())
		{TraceLog.WriteMessage("Aspose asked to stop", this);
		return new KeyValuePair<int, T0>(-1, default(T0));}
	try
{lock (this.syncRoot)
		{if (this.GetCount() > 0)
				{if (!this.readerThreadIds.Contains(threadId))
					this.readerThreadIds.Add(threadId);
				int next = this.counter + 1;
				this.counter = next;
				return new KeyValuePair<int, T0>(next, this.DequeueItem());}
			if (this.GetScheduled())
				{return new KeyValuePair<int, T0>(-1, default(T0));}
			if (this.TrySchedule())
				{this.EndBatch();
				continue;}
			if (this.GetScheduled())
				{return new KeyValuePair<int, T0>(-1, default(T0));}
			bool lastReader;

				// Short-circuiting means Remove runs only for a registered thread, and the count
				// test only after a successful removal.
				lastReader = this.readerThreadIds.Contains(threadId) && this.readerThreadIds.Remove(threadId) && this.readerThreadIds.Count == 0;

			if (lastReader)
				{this.BeginBatch();}}
		TraceLog.WriteMessage("Reader is locked", this);
		// The lock is already released here, so other readers and the scheduler can proceed while
		// this thread waits for Thread.Interrupt.
		Thread.Sleep(Timeout.Infinite);}
	catch (ThreadInterruptedException)
		{TraceLog.WriteMessage("Reader got ThreadInterruptedException", this);
		continue;}}
	}
}
