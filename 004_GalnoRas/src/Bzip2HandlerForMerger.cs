/*
 * Re-packs an archive document as a bzip2 stream. The document's content is extracted into a
 * memory buffer, rewound, and compressed by a bzip2 archive into the output stream. CanSaveTo
 * pairs each loadable type with Bz2 as the target.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using System.IO;
using System.Threading;
using Aspose.Zip.Bzip2;

internal sealed class Bzip2HandlerForMerger : ConverterBase2
{
  public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader2.CanLoad, (IEnumerable<FileType>) new FileType[1]
  {
    CompressionFileType.Bz2
  });

  protected override void WriteOutput(IConvertibleDocument rootdocument, Stream stream, CancellationToken token = default (CancellationToken))
  {
    ZstandardDocument archiveDocument = (ZstandardDocument) rootdocument;
    using (Bzip2Archive bzip2Archive = LoaderFactory2.CreateBzip2Archive())
    {
      using (MemoryStream memoryStream = new MemoryStream())
      {
        archiveDocument.brsy().Extract((Stream) memoryStream);
        // Rewinds the buffer after extraction so that compression starts at its first byte.
        memoryStream.Position = 0L;
        bzip2Archive.SetSource((Stream) memoryStream);
        bzip2Archive.Save(stream, (Bzip2SaveOptions) null);
      }
    }
  }
}
