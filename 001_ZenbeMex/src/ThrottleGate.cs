/*
 * Holds the state of a gate with a fixed capacity: Remaining starts at the capacity and Active at
 * 0, with a lock object and callbacks for waiting, release, faults and completion.
 */
using System;

internal sealed partial class ThrottleGate
{
    internal readonly object SyncRoot;
    internal readonly int Capacity;
    internal readonly Action ReleaseAction;
    internal readonly Action WaitAction;
    internal readonly Action<Exception> FaultAction;
    internal readonly Action CompleteAction;
    internal int Remaining;
    internal int Active;
    internal bool IsDisposed;
    internal long Ticks;

    internal ThrottleGate(int capacity, ExportOptions3 source, Action start, Action finish, Action<Exception> fault, Action complete)
    {
        // The holder keeps start, finish, source and this gate, so WaitAction and ReleaseAction
        // run holder.bkwx and holder.bkwy with that data.
        ActionHolder holder = new ActionHolder();
        holder.Finish = finish;
        holder.Start = start;
        holder.Source = source;
        holder.Owner = this;

        SyncRoot = new object();
        Capacity = capacity;
        Active = 0;
        Remaining = capacity;
        WaitAction = new Action(holder.bkwx);
        ReleaseAction = new Action(holder.bkwy);
        FaultAction = fault;
        CompleteAction = complete;
    }

    private sealed partial class ActionHolder
    {
        public Action Finish;
        public ThrottleGate Owner;
        public Action Start;
        public ExportOptions3 Source;
    }
}
