/*
 * Keeps one change event whose handlers are added and removed lock-free; raising it passes this
 * object as sender and empty arguments.
 */
using System;

internal class ChangeNotifier
{
	private EventHandler changed;

	public ChangeNotifier()
	{
	}

	public void AddHandler(EventHandler value)
	{
		EventHandler eventHandler = changed;
		EventHandler eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler value2 = (EventHandler)global::System.Delegate.Combine(eventHandler2, value);
			// The combined delegate is stored only if the field still holds the snapshot;
			// otherwise the loop retries with the value another thread wrote.
			eventHandler = global::System.Threading.Interlocked.CompareExchange(ref changed, value2, eventHandler2);
		}
		while ((object)eventHandler != eventHandler2);
	}

	public void RemoveHandler(EventHandler value)
	{
		EventHandler eventHandler = changed;
		EventHandler eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler value2 = (EventHandler)global::System.Delegate.Remove(eventHandler2, value);
			eventHandler = global::System.Threading.Interlocked.CompareExchange(ref changed, value2, eventHandler2);
		}
		while ((object)eventHandler != eventHandler2);
	}

	protected void RaiseChanged()
	{
		// The field is null when no handler is attached, and then nothing is raised.
		changed?.Invoke(this, EventArgs.Empty);
	}

	protected virtual void OnSourceChanged(object s, EventArgs e)
	{
		RaiseChanged();
	}
}
