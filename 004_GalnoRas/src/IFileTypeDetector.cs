/*
 * Detects a Merger file type from a stream using the given load options.
 */
using System.IO;

internal interface IFileTypeDetector
{
    GalnoRas.Merger.Domain.FileType DetectFileType(Stream stream, GalnoRas.Merger.Domain.Options.ILoadOptions loadOptions);
}
