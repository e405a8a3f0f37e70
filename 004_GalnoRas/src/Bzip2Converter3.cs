/*
 * Recompresses a loaded archive source as bzip2. CanSaveTo pairs every type CompressionFileLoader
 * can load with Bz2. ConvertCore extracts the source's content into memory, rewinds it, and hands
 * it to a bzip2 archive that saves to the output stream.
 */
using Aspose.Zip.Bzip2;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class Bzip2Converter3 : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionFileLoader.CanLoad, new FileType[] { CompressionFileType.Bz2 });

    protected override void ConvertCore(IConvertibleDocument source, Stream outputStream, CancellationToken token = default)
    {
        // The cast throws InvalidCastException for any source that is not a GzipArchiveSource.
        GzipArchiveSource archiveSource = (GzipArchiveSource)source;
        using (Bzip2Archive archive = LoaderFactory2.CreateBzip2Archive())
        {
            using (MemoryStream tarStream = new MemoryStream())
            {
                archiveSource.brsy().Extract(tarStream);
                // Extract leaves the position at the end of the stream, so without this rewind the
                // archive would read from the end.
                tarStream.Position = 0L;
                archive.SetSource(tarStream);
                archive.Save(outputStream);
            }
        }
    }
}
