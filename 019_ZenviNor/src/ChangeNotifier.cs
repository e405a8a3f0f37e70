using System;
using System.Threading;

/// <summary>
///     Raises a change notification to registered handlers.
/// </summary>
[StringValue]
internal class ChangeNotifier
{
	private EventHandler _event;

	/// <summary>
	///     Adds a change handler.
	/// </summary>
	public void AddHandler(EventHandler value)
	{
		EventHandler eventHandler = this._event;
		EventHandler eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
			eventHandler = Interlocked.CompareExchange(ref this._event, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	/// <summary>
	///     Removes a change handler.
	/// </summary>
	public void RemoveHandler(EventHandler value)
	{
		EventHandler eventHandler = this._event;
		EventHandler eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
			eventHandler = Interlocked.CompareExchange(ref this._event, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	/// <summary>
	///     Invokes the registered handlers.
	/// </summary>
	protected void RaiseChanged()
	{
		EventHandler handler = this._event;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	/// <summary>
	///     Handles a change and notifies the registered handlers.
	/// </summary>
	protected virtual void OnChanged2(object sender, EventArgs e)
	{
		this.RaiseChanged();
	}
}
