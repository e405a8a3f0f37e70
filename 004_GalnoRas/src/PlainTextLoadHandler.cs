/*
 * Detects no file type: every DetectFileType call throws GalnoRasMergerException, whatever stream
 * or options it receives.
 */
using System.IO;

internal sealed class PlainTextLoadHandler : IFileTypeDetector
{
    public GalnoRas.Merger.Domain.FileType DetectFileType(Stream inputData, GalnoRas.Merger.Domain.Options.ILoadOptions loadOptions)
    {
        throw new GalnoRas.Merger.Exceptions.GalnoRasMergerException("Failed to detect file type.");
    }
}
