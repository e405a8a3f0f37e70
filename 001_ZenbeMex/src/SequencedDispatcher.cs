/*
 * Delivers results to a callback strictly in sequence order, parking out-of-order results in a
 * dictionary until every lower sequence has arrived. All state is guarded by a lock on that
 * dictionary, and callbacks run while the lock is held.
 */
using System.Collections.Generic;

internal sealed class SequencedDispatcher<T> : IPositionSetter
{
    private readonly Dictionary<long, KeyValuePair<bool, T>> pending = new Dictionary<long, KeyValuePair<bool, T>>();

    private readonly object owner;

    private readonly System.Action<object, T> callback;

    private long nextSequence;

    internal SequencedDispatcher(object owner, System.Action<object, T> callback)
    {
        this.owner = owner;
        this.callback = callback;
    }

    private object GetLock()
    {
        return pending;
    }

    internal void Enqueue(long sequence, T result, bool deliver)
    {
        lock (GetLock())
        {
            if (nextSequence == sequence)
            {
                Advance(result, deliver);
            }
            else
            {
                // If this sequence is already parked, Dictionary.Add throws ArgumentException.
                pending.Add(sequence, new KeyValuePair<bool, T>(deliver, result));
            }
        }
    }

    /// <summary>
    /// Returns null when the result was delivered, true when it is this sequence's turn but deliver
    /// is false (nothing advances), and false when it is not its turn.
    /// </summary>
    internal bool? TryComplete(long sequence, T result, bool deliver)
    {
        bool? outcome;
        lock (GetLock())
        {
            if (nextSequence == sequence)
            {
                if (deliver)
                {
                    Advance(result, true);
                    outcome = null;
                }
                else
                {
                    outcome = true;
                }
            }
            else
            {
                outcome = false;
            }
        }

        return outcome;
    }

    /// <summary>
    /// Moves past a sequence without invoking the callback.
    /// </summary>
    public void SetPosition(long sequence)
    {
        Enqueue(sequence, default(T), false);
    }

    private void Advance(T result, bool deliver)
    {
        nextSequence++;
        if (deliver)
        {
            callback(owner, result);
        }

        // Drains consecutive parked entries: with next at 0 and with 2 and then 1 parked, the
        // arrival of 0 delivers 0, 1 and 2 and leaves next at 3.
        while (pending.TryGetValue(nextSequence, out var entry))
        {
            pending.Remove(nextSequence);
            nextSequence++;
            if (entry.Key)
            {
                callback(owner, entry.Value);
            }
        }
    }

    private int GetPendingCount()
    {
        return pending.Count;
    }

    private sealed class SequenceInspector
    {
        private readonly SequencedDispatcher<T> dispatcher;

        public SequenceInspector(SequencedDispatcher<T> dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public Dictionary<long, KeyValuePair<bool, T>> GetPendingResults()
        {
            return dispatcher.pending;
        }

        public long GetNextSequence()
        {
            return dispatcher.nextSequence;
        }
    }

}
