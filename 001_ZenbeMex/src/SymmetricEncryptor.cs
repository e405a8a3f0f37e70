/*
 * Declares two private enums nested in SymmetricEncryptor. One is a lifecycle phase running from
 * Idle through Starting, Running, Paused, Resuming and Stopping to Stopped, Faulted, Completed or
 * Disposed. The other is a mode of Standard, Compact, Detailed or Verbose. Every member carries
 * DebuggerBrowsable(Never), which asks the debugger not to display it.
 */
using System.Diagnostics;

internal sealed class SymmetricEncryptor
{
    /// <summary>
    /// The values are implicit and follow declaration order, from Idle = 0 to Disposed = 9.
    /// </summary>
    private enum Phase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Idle,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Starting,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Running,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Paused,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Resuming,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Stopping,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Stopped,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Faulted,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Completed,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Disposed,
    }

    /// <summary>
    /// Standard is 0, so it is the default value of a Mode field.
    /// </summary>
    private enum Mode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Standard,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Compact,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Detailed,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Verbose,
    }
}
