/*
 * Walks the shared MemoryBudget.registry and yields each instance that is neither null nor
 * disposed, skipping the rest. It counts entries visited and instances yielded. Once a walk
 * reaches the end with 16 or more skipped entries, it locks the registry and calls CountLive(true)
 * on it. The walk itself reads the registry without that lock, and the check never runs when
 * enumeration stops early, since Dispose does not perform it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Category(CategoryKind.Serializable)]
internal sealed partial class MemoryBudget : StreamBase, IMemoryBudget
{
    private sealed class LiveInstanceEnumerator : IEnumerable<MemoryBudget>, IEnumerator<MemoryBudget>
    {
        private int state;
        private readonly int initialThreadId;
        private MemoryBudget current;
        /// <summary>
        /// Counts every entry seen, null and disposed ones included, while live counts only those
        /// yielded.
        /// </summary>
        private int visited;
        private int live;
        private IEnumerator<KeyValuePair<Guid, MemoryBudget>> entries;

        public LiveInstanceEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            // States -3 and 1 mean the registry enumerator is open and must be disposed.
            if (state == -3 || state == 1)
            {
                Finish();
            }

            entries = null;
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            // An exception disposes the registry enumerator and then propagates.
            try
            {
                switch (state)
                {
                    case 0:
                        state = -1;
                        visited = 0;
                        live = 0;
                        entries = MemoryBudget.registry.GetEnumerator();
                        state = -3;
                        break;
                    case 1:
                        state = -3;
                        break;
                    default:
                        return false;
                }

                while (entries.MoveNext())
                {
                    KeyValuePair<Guid, MemoryBudget> entry = entries.Current;
                    visited++;
                    MemoryBudget budget = entry.Value;
                    // A null value and a disposed instance are both passed over without ending the
                    // walk.
                    if (budget != null && !budget.IsDisposed())
                    {
                        live++;
                        current = budget;
                        state = 1;
                        return true;
                    }
                }

                Finish();
                entries = null;
                lock (MemoryBudget.registry)
                {
                    // visited minus live is the number skipped: 20 visited with 3 yielded gives 17
                    // and triggers the call, while 18 with 3 gives 15 and does not.
                    if (visited - live >= 16)
                    {
                        MemoryBudget.registry.CountLive(true);
                    }
                }

                return false;
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        private void Finish()
        {
            state = -1;
            if (entries != null)
            {
                entries.Dispose();
            }
        }

        MemoryBudget IEnumerator<MemoryBudget>.Current
        {
            get { return current; }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            get { return current; }
        }

        IEnumerator<MemoryBudget> IEnumerable<MemoryBudget>.GetEnumerator()
        {
            LiveInstanceEnumerator enumerator;
            // The object is reused as its own enumerator only on the creating thread before first
            // use; otherwise a fresh walk is started.
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new LiveInstanceEnumerator(0);
            }

            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<MemoryBudget>)this).GetEnumerator();
        }
    }
}
