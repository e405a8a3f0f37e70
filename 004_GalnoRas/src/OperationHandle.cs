/*
 * A one-shot handoff between threads. The creator blocks in WaitForResult until another thread
 * calls SetResult, which stores the result and then releases the auto-reset event. WaitAll waits
 * on each handle in array order.
 */
using System;
using System.Threading;

internal sealed class OperationHandle : IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Guid id;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly DateTime createdAt;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private volatile IKeyHolder result;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly AutoResetEvent signal = new AutoResetEvent(false);

    public OperationHandle(Guid value)
    {
        id = value;
        createdAt = DateTime.Now;
    }

    public void Dispose()
    {
        signal.Dispose();
    }

    public Guid GetId()
    {
        return id;
    }

    public DateTime GetCreatedAt()
    {
        return createdAt;
    }

    public static void WaitAll(OperationHandle[] signalers)
    {
        for (int i = 0; i < signalers.Length; i++)
        {
            signalers[i].WaitForResult();
        }
    }

    public IKeyHolder WaitForResult()
    {
        // WaitOne has no timeout, so this blocks until SetResult runs.
        if (signal.WaitOne())
        {
            // The event is disposed after the first wait returns, so each handle supports a single
            // wait.
            signal.Dispose();
            return result;
        }

        return null;
    }

    public void SetResult(IKeyHolder value)
    {
        // The result is stored before the event is set, so the waiter never wakes up to a value
        // that has not been written yet.
        result = value;
        try
        {
            signal.Set();
        }
        catch (ObjectDisposedException) { }
    }
}
