/*
 * Checks, in debug builds, that the trace queue is empty for a render context. The constructor
 * registers a per-clock list in a static dictionary shared by every scope. DrainEvents discards
 * queued trace values. VerifyDrained reads the queue into that list and throws if anything other
 * than the terminating default value was found. Both methods are marked Conditional("DEBUG"), so
 * calls to them are dropped from builds without that symbol. Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZenbeMex
{
    /// <summary>
    /// Checks in debug builds that the trace events recorded for a render context are balanced.
    /// </summary>
    internal struct DebugTraceScope : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly object syncRoot = new object();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Dictionary<Clock, List<TraceValue>> eventsByClock = new Dictionary<Clock, List<TraceValue>>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Clock clock;

        public DebugTraceScope(IRenderContext kernel)
        {
            if (kernel == null)
            {
                throw new ThreadIdException();
            }
            // The kernel must be a Clock at run time, otherwise this cast throws
            // InvalidCastException; a null kernel is rejected above with ThreadIdException.
            clock = (Clock)(object)kernel;
            lock (syncRoot)
            {
                // The check runs under the same lock as Add, so a second scope for the same clock
                // reuses the existing list instead of throwing on a duplicate key.
                if (!eventsByClock.ContainsKey(clock))
                {
                    eventsByClock.Add(clock, new List<TraceValue>());
                }
            }
        }

        /// <summary>
        /// Works only when clock.bbeq() is true. It dequeues until the default TraceValue comes
        /// back, which marks the end of the queue.
        /// </summary>
        [Conditional("DEBUG")]
        internal void DrainEvents()
        {
            if (clock.bbeq())
            {
                TraceValue value;
                do
                {
                    value = TraceQueue.bthb();
                } while (value != default(TraceValue));
            }
        }

        [Conditional("DEBUG")]
        internal void VerifyDrained()
        {
            if (clock.bbeq())
            {
                List<TraceValue> opCodes;
                lock (syncRoot)
                {
                    opCodes = eventsByClock[clock];
                }
                // The per-clock list is reused between calls, so it is cleared before being filled
                // again.
                opCodes.Clear();
                while (true)
                {
                    var result = TraceQueue.bthb();
                    // The terminating default value is added too, so a count of exactly 1 means
                    // the queue was already empty; two pending values give a count of 3 and an
                    // exception.
                    opCodes.Add(result);
                    if (result == default(TraceValue))
                    {
                        break;
                    }
                }
                if (opCodes.Count != 1)
                {
                    var sb = new System.Text.StringBuilder();
                    foreach (TraceValue entry in opCodes)
                    {
                        if (entry == default(TraceValue))
                        {
                            break;
                        }
                        sb.Append(entry.ToString());
                        sb.Append(", ");
                    }
                    // Drops the trailing ", " after the last entry; the buffer cannot be empty
                    // here, because a count other than 1 means at least one non-default entry came
                    // first.
                    sb.Remove(sb.Length - 2, 2);
                    throw new ParserException(sb.ToString());
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
