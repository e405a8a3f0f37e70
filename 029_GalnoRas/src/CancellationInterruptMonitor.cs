/*
 * Reports interruption to the diagram library whenever the wrapped token has been cancelled; the
 * token is stored once, and each read of IsInterruptionRequested checks it under a lock that all
 * instances share.
 */
using System.Threading;

/// <summary>
/// Requests interruption of diagram processing once the token is cancelled.
/// </summary>
internal sealed class CancellationInterruptMonitor : Aspose.Diagram.AbstractInterruptMonitor
{
    private readonly CancellationToken cancellationToken;

    public CancellationInterruptMonitor(CancellationToken cancellationToken)
    {
        this.cancellationToken = cancellationToken;
    }

    private static object syncRoot = new object();

    public override bool IsInterruptionRequested
    {
        get
        {
            lock (syncRoot)
            {
                return cancellationToken.IsCancellationRequested;
            }
        }
    }
}
