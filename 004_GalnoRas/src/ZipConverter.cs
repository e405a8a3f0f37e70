/*
 * Converts an Lzip archive document into a Z archive by extracting its content into a memory
 * buffer, handing that buffer to a new Z archive as source and saving the archive to the output
 * stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Z;
using GalnoRas.Conversion.FileTypes;

internal sealed class ZipConverter : ConverterBase2
{
    /// <summary>
    /// Each loadable compression type is paired with Z as its only save target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader.CanLoad, new FileType[] { CompressionFileType.Z });

    protected override void WriteArchive(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        LzipArchiveDocument source = (LzipArchiveDocument)document;
        using (ZArchive archive = LoaderFactory2.CreateZArchive())
        using (MemoryStream buffer = new MemoryStream())
        {
            source.brsy().Extract(buffer);
            // Extraction leaves the buffer positioned at its end; rewinding lets the archive read
            // the content from the start.
            buffer.Position = 0L;
            archive.SetSource(buffer);
            archive.Save(output);
        }
    }
}
