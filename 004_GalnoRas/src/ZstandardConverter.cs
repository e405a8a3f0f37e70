/*
 * Converts a gzip-backed document to Zstandard. The source is fully decompressed into a memory
 * buffer, and a new Zstandard archive then compresses that buffer into the caller's output stream.
 * CanSaveTo pairs each loadable compression type with Zst.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Zstandard;
using GalnoRas.Conversion.FileTypes;

internal sealed class ZstandardConverter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionFileLoader.CanLoad, new FileType[] { CompressionFileType.Zst });

    protected override void Convert(IConvertibleDocument document, Stream outputStream, CancellationToken cancellationToken = default)
    {
        // The cast throws if the document is not a GzipArchiveSource.
        GzipArchiveSource source = (GzipArchiveSource)document;
        using (ZstandardArchive archive = LoaderFactory2.CreateZstandardArchive())
        using (MemoryStream buffer = new MemoryStream())
        {
            source.GetArchive().Extract(buffer);
            // The buffer is rewound so the archive reads the extracted data from its start.
            buffer.Position = 0L;
            archive.SetSource(buffer);
            archive.Save(outputStream, null);
        }
    }
}
