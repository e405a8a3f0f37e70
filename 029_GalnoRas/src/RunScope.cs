/*
 * Pairs a cancellation token with a logger so Execute can log and throw if cancellation was
 * requested; disposing only suppresses finalization.
 */
using System;

using GalnoRas.Viewer.Logging;
using System.Threading;


internal sealed class RunScope: IDisposable
{
    private readonly CancellationToken _cancellationToken;
    private readonly ILogger _logger;
    public RunScope(CancellationToken cancellationToken,ILogger logger)
    { _cancellationToken = cancellationToken;
        _logger = logger;}

    public   void Execute()
    {CancellationTokenExtensions.TraceAndThrowIfCancelled (_cancellationToken, _logger);}
public void Dispose()
    {GC.SuppressFinalize  ( this);}
}
