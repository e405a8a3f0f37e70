/*
 * Converts a loaded CAB document into a TAR-family archive written to the output stream. Each CAB
 * entry is extracted into memory and added as a tar entry under the same name. The archive is then
 * saved through TarArchiveExtensions.SaveArchive with options from GetQuavaLioptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Cab;
using Aspose.Zip.Tar;
using GalnoRas.Conversion.FileTypes;

internal sealed class CabToTarConverter : ConverterBase2
{
  /// <summary>
  /// Pairs each type CabFileLoader can load with plain tar and six compression formats.
  /// </summary>
  public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CabFileLoader.CanLoad, new FileType[7]
  {
    CompressionFileType.Tar,
    CompressionFileType.Bz2,
    CompressionFileType.Gz,
    CompressionFileType.Gzip,
    CompressionFileType.Lz,
    CompressionFileType.Xz,
    CompressionFileType.Z
  });

  protected override void SaveCore(
    IConvertibleDocument virtualDocument,
    Stream oStr,
    CancellationToken cancellationToken = default (CancellationToken))
  {
    CabDocument cabDocument = (CabDocument) virtualDocument;
    using (TarArchive arQ = LoaderFactory2.CreateTarArchive())
    {
      foreach (CabEntry entry in cabDocument.GetArchive().Entries)
      {
        // Checked once per entry, so cancellation takes effect between entries, not during one
        // extraction.
        cancellationToken.ThrowIfCancellationRequested();
        MemoryStream memoryStream = new MemoryStream();
        entry.Extract(memoryStream);
        // Rewind after Extract so the tar entry reads the extracted bytes from the start instead
        // of from the end.
        memoryStream.Position = 0;
        arQ.CreateEntry(entry.Name, memoryStream);
      }
      TarArchiveExtensions.SaveArchive(arQ, this.GetQuavaLioptions(), oStr);
    }
  }
}
