/*
 * Declares that gzip and gz file types are handled, and returns a new GzipArchiveSource from each
 * CreateHandler call.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Creates handlers for gzip-compressed sources.
/// </summary>
internal sealed class CompressionConverterFactory : ResourceBase
{
    public static readonly IEnumerable<FileType> CanBuild = new FileType[] { CompressionFileType.Gzip, CompressionFileType.Gz };

    public override IConvertibleDocument CreateHandler()
    {
        return new GzipArchiveSource();
    }
}
