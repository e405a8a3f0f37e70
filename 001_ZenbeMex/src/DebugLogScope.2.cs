/*
 * A debug-only error check bound to one session. Constructing a scope registers a per-session
 * error list in a static map that every scope shares under one lock. CollectDebugEvents reads
 * queued codes from BitTestSuite until None and throws DebugException naming them, while
 * DrainPendingEvents discards them. Both act only for enabled sessions, and calls to them are
 * compiled away unless DEBUG is defined.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal struct DebugLogScope : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ConnectionProxy session;

    /// <summary>
    /// A null session throws, and a session that is not a ConnectionProxy fails the cast. Scopes on
    /// the same session reuse the one list added on first use.
    /// </summary>
    public DebugLogScope(IRawSession session)
    {
        if (session == null)
        {
            throw new ThreadAffinityException();
        }

        this.session = (ConnectionProxy)session;
        lock (syncRoot)
        {
            if (!pendingEvents.ContainsKey(this.session))
            {
                pendingEvents.Add(this.session, new List<ErrorCode5>());
            }
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object syncRoot = new object();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<ConnectionProxy, List<ErrorCode5>> pendingEvents = new Dictionary<ConnectionProxy, List<ErrorCode5>>();

    [Conditional("DEBUG")]
    internal void DrainPendingEvents()
    {
        if (this.session.IsEnabled())
        {
            // Reads and discards codes until the queue reports None.
            while (BitTestSuite.GetNextError() != ErrorCode5.None)
            {
            }
        }
    }

    [Conditional("DEBUG")]
    internal void CollectDebugEvents()
    {
        if (this.session.IsEnabled())
        {
            // Read under syncRoot, like the insert in the constructor.
            lock (syncRoot)
            {
            List<ErrorCode5> events = pendingEvents[this.session];
            events.Clear();

            ErrorCode5 code;
            do
            {
                code = BitTestSuite.GetNextError();
                events.Add(code);
            }
            while (code != ErrorCode5.None);

            // The list always ends with None, so a count of one means nothing was queued, and any
            // larger count holds at least one real code before the terminator.
            if (events.Count != 1)
            {
                var builder = new StringBuilder();
                foreach (var item in events)
                {
                    if (item == ErrorCode5.None)
                    {
                        break;
                    }

                    builder.Append(item.ToString());
                    builder.Append(StringTable2.Lookup(-2076844183));
                }

                // The break stops before None, so the builder holds only real codes each followed
                // by the appended separator text, and the last two characters are cut before
                // throwing.
                builder.Remove(builder.Length - 2, 2);
                throw new DebugException(builder.ToString());
            }
            }
        }
    }

    public void Dispose()
    {
    }
}
