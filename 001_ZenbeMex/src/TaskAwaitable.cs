using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Awaitable wrapper around a state machine.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal readonly partial struct TaskAwaitable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IStateMachine _host;

    /// <summary>
    /// A default value of this struct has a null host.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal TaskAwaitable(IStateMachine host) => _host = host;

    /// <summary>
    /// Each call returns a new awaiter over the same state machine. Neither struct holds other
    /// state, so copies share that machine.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TaskAwaiter2 GetAwaiter() => new TaskAwaiter2(_host);

    [StructLayout(LayoutKind.Auto)]
    public readonly partial struct TaskAwaiter2 : ICriticalNotifyCompletion, INotifyCompletion
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IStateMachine _host;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal TaskAwaiter2(IStateMachine host) => _host = host;
    }
}
