/*
 * Recompresses an archive document's content as bzip2: the content is extracted into memory, then
 * used as the source of a new Bzip2 archive that is saved to the output.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Bzip2;
using GalnoRas.Conversion.FileTypes;

internal sealed class Bzip2Converter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader.CanLoad, new FileType[] { CompressionFileType.Bz2 });

    protected override void CompressInto(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        LzipArchiveDocument source = (LzipArchiveDocument)document;
        using (Bzip2Archive archive = LoaderFactory2.CreateBzip2Archive())
        using (MemoryStream content = new MemoryStream())
        {
            source.GetArchive().Extract(content);
            // Writing advances the position to the end, so it is reset before the archive reads
            // the content.
            content.Position = 0L;
            archive.SetSource(content);
            archive.Save(output, null);
        }
    }
}
