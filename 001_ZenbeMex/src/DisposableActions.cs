/*
 * Wraps an action and its arguments in an IDisposable, so that disposing runs the action with
 * those arguments at most once, even when several threads dispose at the same time. Empty is one
 * shared instance whose Dispose does nothing. The factory methods are the only way to build the
 * action-backed instances, because the nested classes are private.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal static class DisposableActions
{
    /// <summary>
    /// One instance is shared by every caller, and disposing it any number of times has no effect.
    /// </summary>
    internal static readonly IDisposable Empty = new EmptyDisposable();

    internal static IDisposable FromAction<T1, T2>(Action<T1, T2> action, T1 first, T2 second)
    {
        return new ActionDisposable<T1, T2>(action, first, second);
    }

    internal static IDisposable FromAction<T1, T2, T3>(Action<T1, T2, T3> action, T1 first, T2 second, T3 third)
    {
        return new ActionDisposable<T1, T2, T3>(action, first, second, third);
    }

    private sealed class EmptyDisposable : IDisposable
    {
        public EmptyDisposable()
        {
        }

        void IDisposable.Dispose()
        {
        }
    }

    private sealed class ActionDisposable<T0, T1> : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T0 first;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T1 second;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Action<T0, T1> action;

        internal ActionDisposable(Action<T0, T1> action, T0 first, T1 second)
        {
            this.action = action;
            this.first = first;
            this.second = second;
        }

        private bool IsDisposed()
        {
            return action == null;
        }

        void IDisposable.Dispose()
        {
            Action<T0, T1> current = action;
            // CompareExchange swaps in null only if no other thread has already done so. When two
            // threads dispose together, exactly one gets its own snapshot back and runs the
            // action, while the other thread and every later call do nothing.
            if (current != null && Interlocked.CompareExchange(ref action, null, current) == current)
            {
                // The field is cleared before the action runs, so an exception or a nested Dispose
                // call cannot make it run again.
                current(first, second);
            }
        }
    }

    private sealed class ActionDisposable<T0, T1, T2> : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T0 first;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T1 second;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T2 third;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Action<T0, T1, T2> action;

        internal ActionDisposable(Action<T0, T1, T2> action, T0 first, T1 second, T2 third)
        {
            this.action = action;
            this.first = first;
            this.second = second;
            this.third = third;
        }

        private bool IsDisposed()
        {
            return action == null;
        }

        void IDisposable.Dispose()
        {
            Action<T0, T1, T2> current = action;
            // This uses the same once-only swap as the two-argument class.
            if (current != null && Interlocked.CompareExchange(ref action, null, current) == current)
            {
                current(first, second, third);
            }
        }
    }
}
