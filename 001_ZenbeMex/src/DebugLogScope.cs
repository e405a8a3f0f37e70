/*
 * A debug-only trace check bound to a Clock. The constructor registers a shared entry list for
 * that clock. FlushTrace drains pending gqq entries from ijd.bzdo until gqq.None, and VerifyTrace
 * collects them and throws a ParserException if any were pending. Both checks carry
 * Conditional("DEBUG"), so calls to them are dropped when the DEBUG symbol is undefined.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;


internal struct DebugLogScope : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Clock clock;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object SyncRoot = new object();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<Clock, List<gqq>> Traces = new Dictionary<Clock, List<gqq>>();

    [Conditional("DEBUG")]
    internal void FlushTrace()
    {
        if (!clock.HasState())
        {
            return;
        }

        while (ijd.bzdo() != gqq.None) ;
    }

    [Conditional("DEBUG")]
    internal void VerifyTrace()
    {
        if (!clock.HasState())
            return;

        lock (SyncRoot)
        {
        // The indexer relies on the constructor having registered this clock.
        List<gqq> entries = Traces[clock];
        entries.Clear();

        for (; ; )
        {
            gqq entry = ijd.bzdo();
            entries.Add(entry);
            if (entry == gqq.None)
                break;
        }

        // The list always ends with gqq.None, so a count of 1 means nothing was pending. For
        // example, two entries plus None gives a count of 3 and throws.
        if (entries.Count != 1)
        {
            StringBuilder message = new StringBuilder();
            foreach (gqq entry in entries)
            {
                if (entry == gqq.None)
                    break;

                message.Append(entry.ToString());
                message.Append(StringTable.cgza(1247083913));
            }

            message.Remove(message.Length - 2, 2);
            throw new ParserException(message.ToString());
        }
        }
    }

    public DebugLogScope(IRenderContext context)
    {
        if (context == null)
            throw new ThreadIdException();

        // context must be a Clock, or the cast throws.
        clock = (Clock)context;
        object syncRoot = SyncRoot;
        global::System.Threading.Monitor.Enter(syncRoot);
        try
        {
            if (!Traces.ContainsKey(clock))
                Traces.Add(clock, new List<gqq>());
        }
        finally
        {
            global::System.Threading.Monitor.Exit(syncRoot);
        }
    }

    public void Dispose()
    {
    }
}
