using GalnoRas.Conversion.FileTypes;
using System.IO;

/// <summary>
/// Detects a GalnoRas.Conversion FileType from a Stream.
/// </summary>
internal interface IFileTypeDetector2
{
  FileType DetectFileType(Stream p0);
}
