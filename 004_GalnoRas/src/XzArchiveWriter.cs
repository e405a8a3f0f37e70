/*
 * Converts a loaded compressed source to XZ by extracting it fully into memory and saving that
 * buffer through an XZ archive. CanSaveTo pairs each type CompressionFileLoader can load with the
 * Xz target.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Xz;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Converts a compressed file to the XZ archive format.
/// </summary>
internal sealed class XzArchiveWriter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionFileLoader.CanLoad, new FileType[] { CompressionFileType.Xz });

    protected override void WriteTo(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        // The cast throws InvalidCastException if the document is not a GzipArchiveSource.
        var loadOptions = (GzipArchiveSource)document;
        MemoryStream memoryStream = null;

        using (XzArchive archive = LoaderFactory2.CreateXzArchive())
        {
            memoryStream = new MemoryStream();

            try
            {
                loadOptions.brsy().Extract(memoryStream);
                // Rewinds after extraction so the archive reads the buffer from its start rather
                // than from its end.
                memoryStream.Position = 0L;
                archive.SetSource(memoryStream);
                archive.Save(output);
            }
            finally
            {
                memoryStream.Dispose();
            }
        }
    }
}
