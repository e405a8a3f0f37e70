/*
 * Runs the stage's work method on several threads, limited by a maximum the stage reports.
 * WaitForWorkers joins every started thread, then sets an IFlagged instance read-only, calls
 * OnFinished and logs. StartWorkers must run first, or there is nothing to join or interrupt.
 */
using System;
using System.Threading;

internal abstract class ThreadedWorker<T0>
	where T0 : class
{
	private readonly IStage<T0> stage;

	private readonly System.Collections.Generic.List<Thread> workers = new System.Collections.Generic.List<Thread>();

	internal ThreadedWorker(IStage<T0> stage)
	{
		this.stage = stage;
	}

	internal void StartWorkers(int count)
	{
		TraceLog.WriteMessage(ResourceStrings2.GetString(-922796798), this);
		// A request above the stage's limit is logged and reduced, so count 8 with limit 4 starts
		// four threads.
		if (count > stage.__nd2aef443cbea75d504a509df())
		{
			TraceLog.WriteMessage(string.Format(ResourceStrings2.GetString(-922790948), count, stage.GetType().Name, stage.__nd2aef443cbea75d504a509df()), this);
		}
		for (int i = 0; i < Math.Min(count, stage.__nd2aef443cbea75d504a509df()); i++)
		{
			Thread thread = new Thread(stage.__n7c15301e513ce6aacc6ed221);
			// The stage receives each thread's managed id before that thread starts.
			stage.__n28ee49ed3e374ae849dca454(thread.ManagedThreadId);
			workers.Add(thread);
			thread.Start();
		}
	}

	internal void WaitForWorkers()
	{
		foreach (Thread item in workers)
		{
			item.Join();
		}
		if (this is IFlagged<T0>)
		{
			((IFlagged<T0>)this).SetReadOnly(true);
		}
		OnFinished();
		TraceLog.WriteMessage(ResourceStrings2.GetString(-922796749), this);
	}

	internal virtual void OnFinished()
	{
	}

	internal void InterruptWaiting()
	{
		foreach (Thread item in workers)
		{
			// Only threads blocked in wait, sleep or join are interrupted, and running threads are
			// left alone.
			if (item.ThreadState == ThreadState.WaitSleepJoin)
			{
				item.Interrupt();
			}
		}
	}

	internal void DisposeSource()
	{
		// The stage is disposed only if it implements IDisposable.
		if (stage is IDisposable)
		{
			((IDisposable)stage).Dispose();
		}
	}
}
