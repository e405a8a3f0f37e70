using System.Threading;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Logging;

internal sealed class CancellationSavingCallback : IDocumentSavingCallback
{
    public readonly CancellationToken CancelToken;

    private readonly ILogger logger;

    public CancellationSavingCallback(CancellationToken cancellationToken, ILogger log)
    {
        CancelToken = cancellationToken;
        logger = log;
    }

    /// <summary>
    /// ZenbeMex calls this during saving. Throwing through the extension, once cancellation is
    /// requested, stops the save.
    /// </summary>
    public void Notify(DocumentSavingArgs args)
    {
        if (CancelToken.IsCancellationRequested)
        {
            // This trace line is written in addition to whatever TraceAndThrowIfCancelled logs.
            logger.Trace(StringTable.Lookup(678684261));
        }

        CancellationTokenExtensions.TraceAndThrowIfCancelled(CancelToken, logger);
    }
}
