/*
 * Adds items to a capacity-limited pool under a lock, and parks the calling thread when the pool
 * cannot take more. Each loop pass checks expiry first. Then, holding syncRoot, it either adds the
 * item at the position's row or, when the position's column is outside capacity, advances the
 * generation and retries if the pool is empty. Every wait is an infinite sleep that ends only
 * through Thread.Interrupt. Without a releaser, an unexpired call always adds the item and
 * returns.
 */
using System.Threading;

internal sealed class BlockingQueue<T0> : BoundedPool<T0> where T0 : class
{
	private object syncRoot = new object();

	internal BlockingQueue(int capacity, PipelineRunner<T0> runner)
		: base(capacity, runner)
	{
	}

	internal BlockingQueue(PipelineRunner<T0> runner)
		: base(runner)
	{
	}

	public override void Process(GridPoint position, T0 item, string message = null, object state = null)
	{
		// Each pass rechecks expiry, so a thread woken by an interrupt stops here if the queue
		// expired while it waited.
		while (true)
		{
			if (IsExpired())
			{
				TraceLog.WriteMessage(ResourceStrings2.GetString(-922791108), this);
				return;
			}
			try
			{
				object obj2 = syncRoot;
				bool lockTaken = false;
				try
				{
					// The ref flag lets the finally block release the lock only if it was
					// acquired, which also covers leaving by break or continue.
					Monitor.Enter(obj2, ref lockTaken);
					if (GetReleaser() == null || IsWithinCapacity(position.Column()))
					{
						if (!string.IsNullOrEmpty(message) && state != null)
						{
							TraceLog.WriteMessage(message, state);
						}
						Add(position.Row(), item);
						// After the add, a pool with a releaser that has reached capacity calls
						// ReleaseSecondary and waits; otherwise the call is done.
						if (GetReleaser() == null || GetCount() < GetCapacity())
						{
							break;
						}
						ReleaseSecondary();
						try
						{
							TraceLog.WriteMessage(ResourceStrings2.GetString(-922790688), this);
							// Sleep(-1) has no timeout and runs while syncRoot is still held, so
							// other callers block on the lock until this thread is interrupted.
							// The catch then ends the call.
							Thread.Sleep(-1);
						}
						catch (ThreadInterruptedException)
						{
							TraceLog.WriteMessage(ResourceStrings2.GetString(-922791046), this);
							break;
						}
					}
					// Reached when the column is outside capacity. An empty pool advances the
					// generation and retries at once instead of waiting.
					if (GetCount() == 0)
					{
						TraceLog.WriteMessage(ResourceStrings2.GetString(-922790696), this);
						IncrementGeneration();
						continue;
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj2);
					}
				}
				TraceLog.WriteMessage(ResourceStrings2.GetString(-922791076), this);
				// This wait happens after the lock is released. An interrupt sends the loop back
				// to the expiry check for another attempt.
				Thread.Sleep(-1);
			}
			catch (ThreadInterruptedException)
			{
				TraceLog.WriteMessage(ResourceStrings2.GetString(-922791046), this);
			}
		}
	}
}
