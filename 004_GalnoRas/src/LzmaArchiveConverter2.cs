/*
 * Saves a loaded document's entry as an LZMA archive. `CanSaveTo` pairs every type
 * `CompressionLoader5` can load with the LZMA target type.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary> Writes documents as <c>CompressionFileType.Lzma</c> archives.</summary>
internal sealed class LzmaArchiveConverter2 : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader5.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[]
		{
			GalnoRas.Conversion.FileTypes.CompressionFileType.Lzma
		});

    protected override void WriteArchive(IConvertibleDocument document, Stream stream, CancellationToken token = default(CancellationToken))
    {
        // Any document that is not a `UueDocument` throws `InvalidCastException`.
        UueDocument source = (UueDocument)document;
        using (Aspose.Zip.LZMA.LzmaArchive archive = LoaderFactory2.CreateLzmaArchive())
        {
            using (var memoryStream = new MemoryStream())
            {
                source.GetEntry().Extract(memoryStream);
                // Rewinds to the start after extraction; otherwise the archive would read from the
                // end and find no data.
                memoryStream.Position = 0;
                archive.SetSource(memoryStream);
                // Saving happens inside both `using` blocks, so the memory stream is still open
                // while the archive reads it.
                archive.Save(stream);
            }
        }
    }
}
