/*
 * Uses the file type set in the load options unless it is Unknown; otherwise it detects the format
 * from the stream.
 */
using System.IO;
using GalnoRas.Merger.Domain;
using GalnoRas.Merger.Domain.Options;

internal sealed class LoadOptionsFileTypeResolver : FileTypeDetector9
{
    public override FileType DetectType(Stream stream, ILoadOptions options)
    {
        // Null options fail the type pattern, so detection runs for them too.
        if (!(options is ILoadOptions baseOptions && baseOptions.Type != FileType.Unknown))
            return DetectFormat(stream, options);
        return options.Type;
    }
}
