/*
 * Re-packs a loaded archive document as XZ output. Its archive is extracted into a memory buffer,
 * and that buffer becomes the source of a new XZ archive saved to the output stream. CanSaveTo
 * pairs each type DocumentFormatCatalog can load with the Xz target.
 */
using Aspose.Zip.Xz;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class XzSaveHandler : ConverterBase2
{
    public static readonly IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(DocumentFormatCatalog.CanLoad, new FileType[] { CompressionFileType.Xz });

    protected override void SaveArchive(IConvertibleDocument source, System.IO.Stream outputStream, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        LzmaArchiveDocument xz = (LzmaArchiveDocument)source;
        using (XzArchive outputArchive = LoaderFactory2.CreateXzArchive())
		using (MemoryStream entryStream = new MemoryStream())
		{
            xz.GetArchive().Extract(entryStream);
            // Rewinding is needed because extraction leaves the position at the end, where the new
            // archive would find nothing to read.
            entryStream.Position = 0;
            outputArchive.SetSource(entryStream);
            outputArchive.Save(outputStream);
		}
    }
}
