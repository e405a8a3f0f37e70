/*
 * Converts an archive item into a Z archive: the item's entry is extracted into memory, then saved
 * through a ZArchive to the output stream. CanSaveTo pairs the loadable compression types with the
 * Z target.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Aspose.Zip.Z;
using GalnoRas.Conversion.FileTypes;
/// <summary>
/// Converter writing archive items to Z archives
/// </summary>
internal sealed class ZipArchiveConverter2 : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader4.CanLoad, new FileType[] { CompressionFileType.Z });

    /// <summary>
    /// Compress
    /// </summary>
    /// <param name="document">Archive item</param>
    /// <param name="stream"><see cref="Stream"/></param>
    /// <param name="cancellationToken">Cancellation token</param>
    protected override void WriteZipArchive(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default)
    {
        // The cast throws InvalidCastException if the document is not an ArchiveItem.
        ArchiveItem file = (ArchiveItem)document;
        using (ZArchive archive = LoaderFactory2.CreateZArchive())
        using (var ms = new System.IO.MemoryStream())
        {
            file.GetEntry().Extract(ms);
            // Rewinds after extraction so SetSource reads the stream from its first byte.
            ms.Position = 0;
            archive.SetSource(ms);
            archive.Save(stream, null);
        }
    }
}
