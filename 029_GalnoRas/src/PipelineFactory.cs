/*
 * Builds a nested chain of detectors and a loader that share one logger, with UnknownTypeDetector
 * innermost and FileTypeDetector2 outermost.
 */
using GalnoRas.Viewer.Logging;

internal static class PipelineFactory
{
    public static IDocumentFactory CreateLogPipeline( ILogger logger )
    {
        return new FileTypeDetector2( new DocumentLoader2( new FileTypeDetector( new UnknownTypeDetector(), logger ), logger ), logger );
    }
}
