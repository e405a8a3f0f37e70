/*
 * Counter-based lock owned by the thread that creates it, which starts holding it once. Enter lets
 * only that thread raise the count, and Dispose lowers it while it is positive.
 */
using System;
using System.Threading;

internal sealed class ReentrantLock : IDisposable
{
	private int count;

	private int ownerThreadId;

	public ReentrantLock()
	{
		Interlocked.Increment(ref count);
		Interlocked.Exchange(ref ownerThreadId, Thread.CurrentThread.ManagedThreadId);
	}

	public void Enter()
	{
		// Any other thread re-checks every 50 ms for as long as the count is not negative.
		for (; count >= 0; Thread.Sleep(50))
		{
			if (Thread.CurrentThread.ManagedThreadId == ownerThreadId)
			{
				Interlocked.Increment(ref count);
				break;
			}
		}
	}

	public bool IsHeld()
	{
		return count > 0;
	}

	public void Dispose()
	{
		if (IsHeld())
		{
			Interlocked.Decrement(ref count);
		}
	}
}
