/*
 * When a stream is opened, logs the default path at trace level and sets resource loading to
 * SkipResource so that external resources are not loaded; closing does nothing.
 */
using Aspose.Cells;
using GalnoRas.Viewer.Logging;

internal sealed class CellsStreamProvider : IStreamProvider
{
    private readonly ILogger logger;

    public CellsStreamProvider(ILogger logger) => this.logger = logger;

    public void InitStream(StreamProviderOptions options)
    {
        this.logger.Trace(string.Format(StringTable.Get(678700173), (object)options.DefaultPath));
        options.ResourceLoadingType = ResourceLoadingType.SkipResource;
    }

    public void CloseStream(StreamProviderOptions options)
    {
    }
}
