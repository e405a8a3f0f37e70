/*
 * Tracks whether an operation has finished and which continuations wait for it. State null means
 * pending, the shared marker means success, and an ExceptionDispatchInfo means failure. The first
 * SetException call fixes the state, and later calls only hand out continuations. AddContinuation
 * registers a callback and returns a Completion right away if the result already exists.
 * TakeCompletion empties the list, so each registered continuation is handed out once. Because
 * this is a mutable struct, a copy does not share changes with the original.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

internal struct PendingResult
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private object state;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<Continuation> continuations;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly object completedMarker = new object();
    public bool HasValue()
    {
        return state != null;
    }
    public bool HasExceptionInfo()
    {
        return state is ExceptionDispatchInfo;
    }
    /// <summary>
    /// A null exception records success. Pending continuations are returned either way for the
    /// caller to run.
    /// </summary>
    public Completion SetException(Exception d)
    {
        if (state == null)
        {
            if (d != null)
            {
                state = ExceptionDispatchInfo.Capture(d);
            }
            else
            {
                state = completedMarker;
            }
        }
        return TakeCompletion();
    }
    public Completion AddContinuation(Action<Exception, object> d, object e)
    {
        if (continuations == null)
        {
            continuations = new List<Continuation>();
        }
        continuations.Add(new Continuation(d, e));
        if (HasValue())
        {
            return TakeCompletion();
        }
        return null;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool ThrowIfFailed()
    {
        if (!HasValue())
        {
            return false;
        }
        ExceptionDispatchInfo d = state as ExceptionDispatchInfo;
        if (d != null)
        {
            d.Throw();
        }
        return true;
    }
    private Completion TakeCompletion()
    {
        List<Continuation> d = continuations;
        if (d == null)
        {
            return null;
        }
        continuations = null;
        return new Completion(d, state as ExceptionDispatchInfo);
    }
    /// <summary>
    /// Clears only the state; continuations that were registered but not taken stay.
    /// </summary>
    public void Reset()
    {
        state = null;
    }
    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2076916258), StringTable2.Lookup(-2077862358), HasValue());
    }
}
