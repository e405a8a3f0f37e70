/*
 * Converts an archive document to .xz. Its content is extracted into memory, and that buffer
 * becomes the source of an XzArchive, which is saved to the output. CanSaveTo pairs every loadable
 * type with Xz.
 */
using Aspose.Zip.Xz;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

#nullable disable
internal sealed class XzConverter : ConverterBase2
{
  public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes((IEnumerable<FileType>) LoadableTypes.CanLoad, (IEnumerable<FileType>) new FileType[] { (FileType) CompressionFileType.Xz });

  protected override void WriteArchive(
    IConvertibleDocument saveContext,
    Stream outputStream,
    CancellationToken cancellationToken = default (CancellationToken))
  {
    using (XzArchive archive = LoaderFactory2.CreateXzArchive())
    {
      using (MemoryStream outputStream1 = new MemoryStream())
      {
        ((ZipDocument) saveContext).brsy().Extract((Stream) outputStream1);
        // The buffer is rewound so the archive reads the extracted content from its start.
        outputStream1.Position = 0L;
        archive.SetSource((Stream) outputStream1);
        archive.Save(outputStream);
      }
    }
  }
}
