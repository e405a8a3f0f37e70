using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Keeps timestamped entries by key and notifies listeners when they change or expire.
/// </summary>
internal sealed partial class KeyedEventSource
{
	#region  Events

	/// <summary>
	/// Indicates whether any entry has been registered.
	/// </summary>
	private bool isActive;

	/// <summary>
	/// Fires when an entry state changed.
	/// </summary>
	private Action<int> changed;
	private Action<int> expired;
	private readonly object syncRoot = new object();
	private readonly Dictionary<int, EntryState> tokens
		= new Dictionary<int, EntryState>();

	#endregion

	#region Public Methods


	/// <summary>
	/// Adds listener to the changed event.
	/// </summary>
	/// <param name="listener">The listener.</param>
	public void AddChanged(Action<int> listener)
	{
		// Lock-free add: retries until no other thread replaced the delegate between the read and
		// the exchange, so concurrent adds are not lost.
		Action<int> oldValue;
		Action<int> newValue;

		do
		{
			oldValue = changed;
			newValue = (Action<int>)Delegate.Combine(oldValue, listener);
		} while (oldValue != Interlocked.CompareExchange(ref changed, newValue, oldValue));
	}

	/// <summary>
	/// Removes the listener from the changed event.
	/// </summary>
	/// <param name="listener">The listener.</param>
	public void RemoveChanged(Action<int> listener)
	{
		// The same retry loop for removal; removing a listener that was never added leaves the
		// list unchanged.
		Action<int> oldValue;
		Action<int> newValue;

		do
		{
			oldValue = changed;
			newValue = (Action<int>)Delegate.Remove(oldValue, listener);
		} while (oldValue != Interlocked.CompareExchange(ref changed, newValue, oldValue));
	}

	/// <summary>
	/// Adds listener to the expired event.
	/// </summary>
	/// <param name="listener">The listener.</param>
	public void AddExpired(Action<int> listener)
	{
		// The same lock-free retry as AddChanged, applied to the expired listeners.
		Action<int> oldValue;
		Action<int> newValue;

		do
		{
			oldValue = expired;
			newValue = (Action<int>)Delegate.Combine(oldValue, listener);
		} while (oldValue != Interlocked.CompareExchange(ref expired, newValue, oldValue));
	}

	/// <summary>
	/// Removes the listener from the expired event.
	/// </summary>
	/// <param name="listener">The listener.</param>
	public void RemoveExpired(Action<int> listener)
	{
		// The same lock-free retry as RemoveChanged, applied to the expired listeners.
		Action<int> oldValue;
		Action<int> newValue;

		do
		{
			oldValue = expired;
			newValue = (Action<int>)Delegate.Remove(oldValue, listener);
		} while (oldValue != Interlocked.CompareExchange(ref expired, newValue, oldValue));
	}

	/// <summary>
	/// Registers an entry for the specified key.
	/// </summary>
	/// <param name="hashCode">The hash code.</param>
	/// <param name="postedTime">The posted time.</param>
	public void Register(int hashCode, DateTime postedTime)
	{
		// Dictionary.Add throws ArgumentException for a key that is already registered; new
		// entries start pinned.
		lock (syncRoot)
		{
			EntryState item = new EntryState(true, postedTime);
			tokens.Add(hashCode, item);

			// Never cleared in this class; it lets Unpin and Touch return early before any entry
			// exists.
			isActive = true;
		}
	}

	/// <summary>
	/// Unpins the entry of the specified hash code.
	/// </summary>
	/// <param name="hashCode">The hash code.</param>
	public void Unpin(int hashCode)
	{
		if (!isActive)
			return;

		lock (syncRoot)
		{
			if (!tokens.ContainsKey(hashCode))
				return;

			EntryState item = tokens[hashCode];

			// Changed fires only on the pinned-to-unpinned step; repeated Unpin calls and unknown
			// keys are silent.
			if (item.IsPinned())
			{
				item.SetPinned(false);
				OnChanged(hashCode);
			}
		}
	}

	/// <summary>
	/// Touches the entry of the specified hash code.
	/// </summary>
	/// <param name="hashCode">The hash code.</param>
	/// <param name="postedTime">The posted time.</param>
	public void Touch(int hashCode, DateTime postedTime)
	{
		if (!isActive)
			return;

		lock (syncRoot)
		{
			if (!tokens.ContainsKey(hashCode))
				return;


			EntryState item = tokens[hashCode];

			// A pinned entry with a new time raises changed and then expired; the same time raises
			// nothing.
			if (item.IsPinned())
			{
				if (item.GetPostedTime() != postedTime)
				{
					item.SetPostedTime(postedTime);
					OnChanged(hashCode);
					OnExpired(hashCode);
				}
			}
			else
			{
				// An unpinned entry is pinned again and raises only expired, whatever the time.
				item.SetPinned(true);
				item.SetPostedTime(postedTime);
				OnExpired(hashCode);
			}
		}
	}

	#endregion

	#region Operation Event Sink Methods

	/// <summary>
	/// Called when an entry state changed.
	/// </summary>
	/// <param name="hashCode">The hash code.</param>
	private void OnChanged(int hashCode)
	{
		// Listeners run while syncRoot is held by Unpin or Touch.
		changed?.Invoke(hashCode);
	}

	/// <summary>
	/// Called when an entry expired.
	/// </summary>
	/// <param name="hashCode">The hash code.</param>
	private void OnExpired(int hashCode)
	{
		expired?.Invoke(hashCode);
	}
	#endregion

	#region Nested type: EntryState


	/// <summary>
	/// A container that holds the state of one entry.
	/// </summary>
	private sealed partial class EntryState
	{
		private bool pinned;
		private DateTime postedTime;

		public EntryState(bool pinned, DateTime postedTime)
		{
			SetPinned(pinned);
			SetPostedTime(postedTime);
		}
	}

	#endregion
}
