/*
 * Hands out queued items one at a time with increasing sequence numbers, and blocks callers while
 * the queue is empty. GetNextPair checks the queue under a private lock, then, holding the gate
 * taken from the waiter, either loops back, schedules more work, or begins a batch and sleeps
 * until the thread is interrupted. It keeps looping until it can return an item or the end marker,
 * and logs each interrupt before retrying.
 */
using System.Collections.Generic;
using System.Threading;

internal sealed class BlockingPool<T> : PendingQueue<T> where T : class
{
	private readonly ThreadReentrantLock gate;

	private volatile int counter;

	private object syncRoot = new object();

	public BlockingPool(BlockingWaiter<T> waiter)
		: base(waiter)
	{
		gate = waiter.GetGate();
	}

	public override KeyValuePair<int, T> GetNextPair()
	{
		while (true)
		{
			try
			{
				lock (syncRoot)
				{
					if (GetCount() > 0)
					{
						// Numbers start at 1 for each pool and grow by one per item handed out.
						int num = counter + 1;
						counter = num;
						return new KeyValuePair<int, T>(num, DequeueItem());
					}
					if (GetScheduled())
					{
						// The queue is empty and GetScheduled is set, so the caller gets -1 with a
						// null item.
						return new KeyValuePair<int, T>(-1, null);
					}
				}
			}
			catch (ThreadInterruptedException)
			{
				TraceLog.WriteMessage(ResourceStrings2.GetString(-922791286), this);
				continue;
			}
			try
			{
				gate.Enter();
			}
			catch (ThreadInterruptedException)
			{
				TraceLog.WriteMessage(ResourceStrings2.GetString(-922791286), this);
				continue;
			}
			if (GetCount() > 0)
			{
				gate.Exit();
			}
			else if (TrySchedule())
			{
				gate.Exit();
				BeginBatch();
			}
			else
			{
				gate.Exit();
				BeginBatch();
				TraceLog.WriteMessage(ResourceStrings2.GetString(-922791320), this);
				try
				{
					Thread.Sleep(-1);
				}
				catch (ThreadInterruptedException)
				{
					TraceLog.WriteMessage(ResourceStrings2.GetString(-922791286), this);
				}
			}
		}
	}
}
