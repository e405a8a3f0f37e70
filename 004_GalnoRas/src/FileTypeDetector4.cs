/*
 * Reports every stream as FileType.Unknown, ignoring both the stream and the load options.
 */
using GalnoRas.Merger.Domain;
using GalnoRas.Merger.Domain.Options;
using System.IO;

internal sealed class FileTypeDetector4 : IFileTypeDetector
{
    public FileType DetectFileType(Stream stream, ILoadOptions loadOptions)
    {
        return FileType.Unknown;
    }
}
