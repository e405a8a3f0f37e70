/*
 * Holds an EventHandler<T0> chain that subscribers join and leave and Raise invokes; every add,
 * remove and raise runs under syncRoot, so a subscription change waits for a running Raise.
 */
using System;
using System.Threading;

internal sealed class ThreadSafeEvent<T0> where T0 : EventArgs
{
	private object syncRoot = new object();

	private EventHandler<T0> handlers;

	private void CombineHandler(EventHandler<T0> handler)
	{
		EventHandler<T0> val = handlers;
		EventHandler<T0> val2;
		// Compare-exchange loop: rebuilds the chain from the latest value and retries until no
		// other write replaced handlers between read and swap.
		do
		{
			val2 = val;
			EventHandler<T0> obj = (EventHandler<T0>)Delegate.Combine(val2, handler);
			val = Interlocked.CompareExchange<EventHandler<T0>>(ref handlers, obj, val2);
		}
		while ((object)val != val2);
	}

	private void RemoveHandler(EventHandler<T0> handler)
	{
		EventHandler<T0> val = handlers;
		EventHandler<T0> val2;
		do
		{
			val2 = val;
			EventHandler<T0> obj = (EventHandler<T0>)Delegate.Remove(val2, handler);
			val = Interlocked.CompareExchange<EventHandler<T0>>(ref handlers, obj, val2);
		}
		while ((object)val != val2);
	}

	public void AddSubscriber(EventHandler<T0> handler)
	{
		AddLocked(handler);
	}

	public void RemoveSubscriber(EventHandler<T0> handler)
	{
		RemoveLocked(handler);
	}

	public void Raise(object sender, T0 args)
	{
		lock (syncRoot)
		{
			// Null while nobody is subscribed, so raising then does nothing.
			handlers?.Invoke(sender, args);
		}
	}

	protected void RemoveLocked(EventHandler<T0> handler)
	{
		lock (syncRoot)
		{
			RemoveHandler(handler);
		}
	}

	protected void AddLocked(EventHandler<T0> handler)
	{
		lock (syncRoot)
		{
			CombineHandler(handler);
		}
	}
}
