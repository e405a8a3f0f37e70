/*
 * Converts an archive document into a Z-compressed archive. Its contents are extracted into a
 * memory stream, rewound, set as the source of a new ZArchive and saved to the output stream.
 * CanSaveTo pairs each loadable format with the Z type.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class ZipArchiveExporter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>>
        CanSaveTo =
            ConversionJob.PairFileTypes(DocumentFormatCatalog.CanLoad, new FileType[] { CompressionFileType.Z });

    protected override void SaveArchive(
        IConvertibleDocument document,
        Stream outputStream,
        CancellationToken cancellationToken = default(CancellationToken))
    {
        LzmaArchiveDocument archiveDocument = (LzmaArchiveDocument)document;
        using (Aspose.Zip.Z.ZArchive archive = LoaderFactory2.CreateZArchive())
        {
            var stream = new MemoryStream();
            try
            {
                archiveDocument.brsy().Extract(stream);

                // Writing leaves the memory stream positioned at its end, so it must be rewound
                // before the archive reads it.
                stream.Position = 0;
                archive.SetSource(stream);
                archive.Save(outputStream, null);
            }
            finally
            {
                stream.Dispose();
            }
        }
    }
}
