/*
 * Saves an LzmaArchiveDocument as an Lzip archive by extracting its content into a MemoryStream
 * and handing that to the archive from LoaderFactory2; UnsupportedImporter throws on every Encrypt
 * call.
 */
using Aspose.Zip.Lzip;
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading;

internal sealed class LzipSaver3 : ConverterBase2
{
    /// <summary>
    /// Pairs each loadable type with Lz as a save target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(DocumentFormatCatalog.CanLoad, new FileType[] { CompressionFileType.Lz });

    protected override void SaveCore(IConvertibleDocument doc, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
    {
        var archive = (LzmaArchiveDocument)(object)doc;
        using (var lzip = LoaderFactory2.CreateLzipArchive())
        {
            var ms = new MemoryStream();
            try
            {
                archive.brsy().Extract(ms);
                // Extract leaves the position at the end, so it is rewound before the archive
                // reads it.
                ms.Position = 0;
                lzip.SetSource(ms);
                lzip.Save(stream);
            }
            finally
            {
                ms.Dispose();
            }
        }
    }
}
internal sealed class UnsupportedImporter : IStreamEncryptor
{
    /// <summary>
    /// Method not for use.
    /// </summary>
    public Stream Encrypt(Stream stream, PageObjectData fileType)
    {
        // Always throws, naming the type from fileType.ayxm().
        throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(
            String.Format("Requested ImportDocument operation for '{0}' document type is not supported", fileType.ayxm()));
    }
}
