/*
 * Wraps another Aspose.Cells stream provider so that streams are opened only for resources named
 * in the supplied list. InitStream forwards to the inner provider when any list entry ends with
 * the requested default path, and otherwise only writes a trace message. CloseStream disposes
 * whatever stream the options carry and does not call the inner provider.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.Logging;
using IStreamProvider = Aspose.Cells.IStreamProvider;

/// <summary>
/// Implements stream provider which tracks resources used by XLS documents
/// </summary>
internal sealed class FilteredStreamProvider : IStreamProvider
{
    private readonly IStreamProvider provider;
    private readonly List<string> resources;
    private readonly ILogger logger;

    public FilteredStreamProvider( IStreamProvider provider, List<string> resources, ILogger logger )
    {
        this.provider = provider;
        this.resources = resources;
        this.logger = logger;
    }

    public void InitStream( Aspose.Cells.StreamProviderOptions options )
    {
        if (resources.Exists( r => r.EndsWith( options.DefaultPath ) ))
            provider.InitStream( options );
        else
            logger.Trace( $"Cell's resource `{options.DefaultPath}` is ignored" );
    }

    public void CloseStream( Aspose.Cells.StreamProviderOptions options )
    {
        if (options.Stream != null)
            options.Stream.Dispose();
    }
}
