/*
 * Re-saves a loaded compression document as an LZMA archive. Its content is extracted into a
 * memory buffer, rewound, set as the source of an Aspose.Zip LZMA archive and saved to the target
 * stream. CanSaveTo lists pairs built from CompressionLoader.CanLoad and the Lzma type.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.LZMA;
using GalnoRas.Conversion.FileTypes;

internal sealed class LzmaArchiveConverter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader.CanLoad, new[] { CompressionFileType.Lzma });

    protected override void SaveTo(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default)
    {
        // The cast throws if the document is of any other type.
        var lzmaArchive = (LzipArchiveDocument)document;
        using (var aspose = LoaderFactory2.CreateLzmaArchive())
        {
            using (var buffer = new MemoryStream())
            {
                lzmaArchive.brsy().Extract(buffer);
                // Without this rewind, the archive would start reading at the end of the buffer
                // and find no data.
                buffer.Position = 0;
                aspose.SetSource(buffer);
                aspose.Save(stream);
            }
        }
    }
}
