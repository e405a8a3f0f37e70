/*
 * Holds one multicast handler. Add and Remove change it under syncRoot and also swap it through a
 * compare-exchange loop. Raise invokes it under the same lock, so subscriptions cannot change
 * during a raise, and raises from different threads run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class ThreadSafeEvent<TEventArgs> where TEventArgs : EventArgs
{
	private EventHandler<TEventArgs> handler;

	private object syncRoot = new object();

	public void Add(EventHandler<TEventArgs> listener)
	{
		AddSynchronized(listener);
	}

	public void Remove(EventHandler<TEventArgs> listener)
	{
		RemoveSynchronized(listener);
	}

	private void CombineHandler(EventHandler<TEventArgs> listener)
	{
		EventHandler<TEventArgs> eventHandler = handler;
		EventHandler<TEventArgs> value;
		EventHandler<TEventArgs> value2;
		// The loop retries if handler changed between the read and the swap; removing a listener
		// that is not present stores the same delegate.
		do
		{
			value = eventHandler;
			value2 = (EventHandler<TEventArgs>)Delegate.Combine(value, listener);
			eventHandler = Interlocked.CompareExchange(ref handler, value2, value);
		}
		while (eventHandler != value);
	}

	private void RemoveHandler(EventHandler<TEventArgs> listener)
	{
		EventHandler<TEventArgs> eventHandler = handler;
		EventHandler<TEventArgs> value;
		EventHandler<TEventArgs> value2;
		do
		{
			value = eventHandler;
			value2 = (EventHandler<TEventArgs>)Delegate.Remove(value, listener);
			eventHandler = Interlocked.CompareExchange(ref handler, value2, value);
		}
		while (eventHandler != value);
	}

	public void Raise(object sender, TEventArgs args)
	{
		lock (syncRoot)
		{
			// Removing the last listener leaves handler null, and ?. then skips the call; handlers
			// run while the lock is held.
			handler?.Invoke(sender, args);
		}
	}

	protected void RemoveSynchronized(EventHandler<TEventArgs> listener)
	{
		lock (syncRoot)
		{
			RemoveHandler(listener);
		}
	}

	protected void AddSynchronized(EventHandler<TEventArgs> listener)
	{
		lock (syncRoot)
		{
			CombineHandler(listener);
		}
	}
}
