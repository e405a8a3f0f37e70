/*
 * Debug-only check that ucr.ekax has nothing queued for an owner. The constructor registers the
 * owner in a shared static table. DrainPending discards values until ekax returns zero, and
 * VerifyDrained collects them and throws if any non-zero value comes before that zero. Both checks
 * act only when owner.bbeq() is true, and calls to them are removed from builds without the DEBUG
 * symbol.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;

internal struct DebugTracker : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly lws owner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object SyncRoot = new object();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<lws, List<rfu>> PendingStates = new Dictionary<lws, List<rfu>>();

    /// <summary>
    /// Throws ter for a null source, and the cast throws if source is some other esv type. Trackers
    /// for the same owner share one list, which is created only on first registration.
    /// </summary>
    public DebugTracker(esv source)
    {
        if (source == null)
        {
            throw new ter();
        }
        this.owner = (lws)source;
        lock (DebugTracker.SyncRoot)
        {
            if (!DebugTracker.PendingStates.ContainsKey(this.owner))
            {
                DebugTracker.PendingStates.Add(this.owner, new List<rfu>());
            }
        }
    }

    [Conditional("DEBUG")]
    internal void DrainPending()
    {
        if (this.owner.bbeq())
        {
            do
            {
            }
            while ((int)ucr.ekax() != 0);
        }
    }

    [Conditional("DEBUG")]
    internal void VerifyDrained()
    {
        if (this.owner.bbeq())
        {
            lock (DebugTracker.SyncRoot)
            {
            List<rfu> states = DebugTracker.PendingStates[this.owner];
            states.Clear();
            rfu state;
            do
            {
                state = (rfu)ucr.ekax();
                states.Add(state);
            }
            while ((int)state != 0);
            // The terminating zero is always added, so a count of 1 means nothing else was queued.
            if (states.Count != 1)
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (rfu item in states)
                {
                    if ((int)item == 0)
                    {
                        break;
                    }
                    stringBuilder.Append(item.ToString());
                    stringBuilder.Append(StringTable.cgza(1247083913));
                }
                stringBuilder.Remove(stringBuilder.Length - 2, 2);
                throw new NamedNode(stringBuilder.ToString());
            }
            }
        }
    }

    public void Dispose()
    {
    }
}
