/*
 * Connects a CancellationToken to document saving. On every Notify, the token is checked and a
 * trace line is logged if cancellation was requested. The token and logger are then passed to
 * CancellationHelper.ThrowIfCancellationRequested.
 */
using System.Threading;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Logging;

internal sealed class CancellableSavingCallback : IDocumentSavingCallback {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly CancellationToken cancellationToken;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Viewer.Logging.ILogger logger;

    public CancellableSavingCallback(CancellationToken cancellationToken, GalnoRas.Viewer.Logging.ILogger logger) {
        this.cancellationToken = cancellationToken;
        this.logger = logger;
    }

    public void Notify(DocumentSavingArgs args) {
        if (cancellationToken.IsCancellationRequested) {
            logger.Trace("Document saving cancelled.");
        }

        CancellationHelper.ThrowIfCancellationRequested(cancellationToken, logger);
    }
}
