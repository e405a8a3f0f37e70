/*
 * Wraps an AsyncState so it can be awaited: IsCompleted and GetResult forward to the state's agax
 * and agbb, and RunContinuation is one shared delegate bound to the cached DelegateCache instance.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal readonly partial struct AsyncAwaiter : ICriticalNotifyCompletion, INotifyCompletion {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly AsyncState state;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal AsyncAwaiter(AsyncState state) {
        // The struct holds only this reference, so every copy of the awaiter sees the same state.
        this.state = state;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Action<object> RunContinuation = new Action<object>(AsyncAwaiter.DelegateCache.Instance.cpnf);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsCompleted() {
        return this.state.agax();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Profiling]
    public void GetResult() {
        this.state.agbb();
    }

    [Serializable]
    private sealed partial class DelegateCache {
        public static readonly AsyncAwaiter.DelegateCache Instance = new AsyncAwaiter.DelegateCache();

        public DelegateCache() {
        }
    }
}
