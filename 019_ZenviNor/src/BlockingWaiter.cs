/*
 * Adds items to a bounded pool under a reentrant lock, blocking the calling thread when the pool
 * is over capacity. Process loops until it has added the item. An interrupted lock attempt just
 * retries. With no releaser, or with the position's column within capacity, it adds the item by
 * row and returns. An empty pool bumps the generation and retries. Otherwise it unlocks, calls
 * ReleaseSecondary and sleeps until interrupted.
 */
using System.Threading;
internal sealed class BlockingWaiter<T0> : BoundedPool<T0> where T0 : class
{
	private readonly ThreadReentrantLock gate = new ThreadReentrantLock();
	internal BlockingWaiter(int limit, PipelineRunner<T0> runner)
		: base(limit, runner)
	{
	}
	internal BlockingWaiter(PipelineRunner<T0> runner)
		: base(runner)
	{
	}
	internal ThreadReentrantLock GetGate()
	{
		return gate;
	}
	public override void Process(GridPoint position, T0 item, string message = null, object state = null)
	{
		while (true)
		{
			try
			{
				gate.Enter();
			}
			catch (ThreadInterruptedException)
			{
				TraceLog.WriteMessage("passQueueMonitor should not be Interrupted", this);
				continue;
			}
			if (GetReleaser() == null || IsWithinCapacity(position.Column()))
			{
				if (!string.IsNullOrEmpty(message) && state != null)
				{
					TraceLog.WriteMessage(message, state);
				}
				Add(position.Row(), item);
				gate.Exit();
				break;
			}
			if (GetCount() == 0)
			{
				IncrementGeneration();
				gate.Exit();
				continue;
			}
			gate.Exit();
			// The releaser is read again after unlocking; if it is now null, the loop retries
			// instead of sleeping.
			if (GetReleaser() == null)
			{
				continue;
			}
			ReleaseSecondary();
			try
			{
				TraceLog.WriteMessage("[Stopped Processing Queue]", this);
				// Sleep(-1) waits with no timeout, so only an interrupt from another thread wakes
				// this one; the catch logs it and the loop tries again.
				Thread.Sleep(-1);
			}
			catch (ThreadInterruptedException)
			{
				TraceLog.WriteMessage("passQueueMonitor should not be Interrupted", this);
			}
		}
	}
}
