/*
 * Recompresses a document's contents into gzip. The source is fully extracted into memory, then
 * that buffer becomes the gzip archive's source.
 */
using Aspose.Zip.Gzip;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class GzipConverter2 : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader2.CanLoad, new FileType[]{CompressionFileType.Gz, CompressionFileType.Gzip});

    protected override void WriteGzip(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        ZstandardDocument source = (ZstandardDocument)document;
        using (GzipArchive archive = LoaderFactory2.CreateGzipArchive())
        {
            MemoryStream buffer = new MemoryStream();
            try
            {
                // Extraction leaves the buffer positioned at its end. Without rewinding, the
                // archive would read nothing.
                source.brsy().Extract(buffer);
                buffer.Position = 0;
                archive.SetSource(buffer);
                archive.Save(output);
                return;
            }
            finally
            {
                // The buffer is released only after archive.Save has consumed it.
                buffer.Dispose();
            }
        }
    }
}
