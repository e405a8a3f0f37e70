/*
 * Passes items to a callback in sequence-number order, starting at zero. A matching item is
 * dispatched at once, while out-of-order items wait in a dictionary until the gap fills. Entries
 * flagged not to deliver advance the sequence silently. The callback runs while the lock is held.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;

using System.Runtime.CompilerServices;

namespace ZenbeMex.Cloud.Sdk.Console.Models.Serialization
{
	[DebuggerTypeProxy(typeof(SequencedDispatcher<>.DebugView))]
	internal sealed class SequencedDispatcher<T> : lFT
	{
		private readonly object state;

		private readonly Action<object, T> callback;

		private readonly Dictionary<long, KeyValuePair<bool, T>> pending;

		/// <summary>
		/// Next number expected; the first item must use 0.
		/// </summary>
		private long nextSequence;

		internal SequencedDispatcher(object state, Action<object, T> callback)
		{
			this.state = state;
			this.callback = callback;
			pending = new Dictionary<long, KeyValuePair<bool, T>>();
		}

		private object SyncRoot()
		{
			return pending;
		}

		internal void Enqueue(long sequence, T item, bool deliver)
		{
			lock (SyncRoot())
			{
				if (nextSequence == sequence)
				{
					Dispatch(item, deliver);
					return;
				}
				// Add throws on a duplicate waiting number, and an already-passed number is stored
				// but never reached.
				pending.Add(sequence, new KeyValuePair<bool, T>(deliver, item));
			}
		}

		internal bool IsCurrent(long sequence)
		{
			lock (SyncRoot())
			{
				return nextSequence == sequence;
			}
		}

		/// <summary>
		/// Null means delivered, true means current but undelivered (nothing advances), false means
		/// not current; nothing is queued.
		/// </summary>
		internal bool? TryDispatchCurrent(long sequence, T item, bool deliver)
		{
			lock (SyncRoot())
			{
				if (nextSequence == sequence)
				{
					if (deliver)
					{
						Dispatch(item, true);
						return null;
					}
					return true;
				}
				return false;
			}
		}

		public void lFTiFd(long sequence)
		{
			// Consumes a number without invoking the callback.
			Enqueue(sequence, default(T), false);
		}

		private void Dispatch(T item, bool deliver)
		{
			nextSequence++;
			if (deliver)
			{
				callback(state, item);
			}
			// For example, dispatching 2 with 3 and 4 waiting removes both and leaves next at 5.
			while (pending.TryGetValue(nextSequence, out var value))
			{
				pending.Remove(nextSequence);
				nextSequence++;
				if (value.Key)
				{
					callback(state, value.Value);
				}
			}
		}

		private int PendingCount()
		{
			return pending.Count;
		}

		private sealed class DebugView
		{
			private readonly SequencedDispatcher<T> owner;

			public DebugView(SequencedDispatcher<T> owner)
			{
				this.owner = owner;
			}

			public Dictionary<long, KeyValuePair<bool, T>> Pending()
			{
				return owner.pending;
			}

			public long NextSequence()
			{
				return owner.nextSequence;
			}
		}
	}
}
