/// <summary>
/// Keeps a multicast handler that can be added to, removed from and raised across threads.
/// AddHandler and RemoveHandler take syncRoot and then swap in a new combined or reduced delegate
/// with a CompareExchange retry loop; removing a handler that is not attached leaves the list
/// unchanged. Raise holds the same lock while it calls the handlers, so raises run one at a time
/// and adds or removes from other threads wait until it returns. A handler that adds or removes on
/// the same thread re-enters the lock, and the change only affects later raises.
/// </summary>
internal sealed class ThreadSafeEvent<TEventArgs> where TEventArgs : System.EventArgs
{
	private System.EventHandler<TEventArgs> handlers;
	private object syncRoot = new object();
	public ThreadSafeEvent()
	{
	}
	public void AddHandler(System.EventHandler<TEventArgs> handler)
	{
		AddHandlerLocked(handler);
	}
	public void RemoveHandler(System.EventHandler<TEventArgs> handler)
	{
		RemoveHandlerLocked(handler);
	}
	private void CombineHandler(System.EventHandler<TEventArgs> handler)
	{
		System.EventHandler<TEventArgs> current = this.handlers;
		System.EventHandler<TEventArgs> previous;
		do
		{
			previous = current;
			System.EventHandler<TEventArgs> value = (System.EventHandler<TEventArgs>)System.Delegate.Combine(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<System.EventHandler<TEventArgs>>(ref this.handlers, value, previous);
		}
		while (current != previous);
	}
	private void DetachHandler(System.EventHandler<TEventArgs> handler)
	{
		System.EventHandler<TEventArgs> current = this.handlers;
		System.EventHandler<TEventArgs> previous;
		do
		{
			previous = current;
			System.EventHandler<TEventArgs> value = (System.EventHandler<TEventArgs>)System.Delegate.Remove(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<System.EventHandler<TEventArgs>>(ref this.handlers, value, previous);
		}
		while (current != previous);
	}
	public void Raise(object sender, TEventArgs args)
	{
		lock (this.syncRoot)
		{
			System.EventHandler<TEventArgs> eventHandler = this.handlers;
			if (eventHandler != null)
			{
				eventHandler(sender, args);
			}
		}
	}
	private void RemoveHandlerLocked(System.EventHandler<TEventArgs> handler)
	{
		System.Threading.Monitor.Enter(this.syncRoot);
		try
		{
			this.DetachHandler(handler);
		}
		finally
		{
			System.Threading.Monitor.Exit(this.syncRoot);
		}
	}
	private void AddHandlerLocked(System.EventHandler<TEventArgs> handler)
	{
		System.Threading.Monitor.Enter(this.syncRoot);
		try
		{
			this.CombineHandler(handler);
		}
		finally
		{
			System.Threading.Monitor.Exit(this.syncRoot);
		}
	}
}
