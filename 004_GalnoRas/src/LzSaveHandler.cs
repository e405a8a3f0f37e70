/*
 * Re-packs a loaded archive document as Lzip output. The source archive is extracted in full into
 * a memory buffer, and that buffer becomes the source of a new Lzip archive saved to the output
 * stream. CanSaveTo pairs each type CompressionLoader2 can load with the Lz target.
 */
using Aspose.Zip.Lzip;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class LzSaveHandler : ConverterBase2
{
    public static readonly IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader2.CanLoad, new FileType[] { CompressionFileType.Lz });

    protected override void SaveArchive(IConvertibleDocument source, System.IO.Stream outputStream, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        ZstandardDocument lz = (ZstandardDocument)source;
        using (LzipArchive outputArchive = LoaderFactory2.CreateLzipArchive())
        using (MemoryStream entryStream = new MemoryStream())
        {
            lz.GetArchive().Extract(entryStream);
            // Rewinds the buffer after extraction, because otherwise the new archive would start
            // reading at the end of the written data.
            entryStream.Position = 0;
            outputArchive.SetSource(entryStream);
            outputArchive.Save(outputStream);
        }
    }
}
