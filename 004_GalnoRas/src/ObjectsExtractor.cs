/*
 * Extractor whose GetObjects always throws FileTypeNotSupportedException naming the requested
 * format, so no objects are returned.
 */
using System.IO;
using GalnoRas.Merger.Exceptions;

internal sealed class ObjectsExtractor : ExtractorBase
{
    public DocumentObject[] GetObjects(Stream input, ExtractionOptions2 options)
    {
        throw new FileTypeNotSupportedException(
            $"Requested GetObjects operation for '{options.GetFormatName()}' document type is not supported");
    }
}
