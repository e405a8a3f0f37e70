/*
 * Re-packs an archive document as an LZMA stream. The document's content is extracted into a
 * memory buffer, rewound to its start, and compressed by an LZMA archive into the output stream.
 * CanSaveTo pairs each type the format catalog can load with Lzma.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using System.IO;
using System.Threading;
using Aspose.Zip.LZMA;
using CompressionFileType = GalnoRas.Conversion.FileTypes.CompressionFileType;

internal sealed class LzmaHandlerForMerger : ConverterBase2
{
  public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(DocumentFormatCatalog.CanLoad, (IEnumerable<FileType>) new FileType[1]
  {
    CompressionFileType.Lzma
  });

  protected override void WriteOutput(IConvertibleDocument rootdocument, Stream stream, CancellationToken token = default (CancellationToken))
  {
    LzmaArchiveDocument archiveDocument = (LzmaArchiveDocument) rootdocument;
    using (LzmaArchive lzmaArchive = LoaderFactory2.CreateLzmaArchive())
    {
      using (MemoryStream memoryStream = new MemoryStream())
      {
        archiveDocument.brsy().Extract((Stream) memoryStream);
        memoryStream.Position = 0L;
        lzmaArchive.SetSource((Stream) memoryStream);
        lzmaArchive.Save(stream);
      }
    }
  }
}
