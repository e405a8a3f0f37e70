/*
 * Re-encodes a loaded document as bz2: the UueDocument's archive is extracted into an in-memory
 * buffer, and that buffer becomes the source of a new Bzip2 archive saved to the result stream.
 * CanSaveTo pairs CompressionLoader5.CanLoad types with the Bz2 target.
 */
using Aspose.Zip.Bzip2;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class Bzip2FileFormat : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(CompressionLoader5.CanLoad, new FileType[] { CompressionFileType.Bz2 });

    protected override void Save(IConvertibleDocument document, Stream result, CancellationToken cancellationToken = default(CancellationToken))
    {
        var source = (UueDocument)document;
        using (var compressedArchive = LoaderFactory2.CreateBzip2Archive())
        {
            using (MemoryStream tempStream = new MemoryStream())
            {
                source.GetArchive().Extract(tempStream);
                // Writing left the position at the end of the buffer, so without rewinding the
                // archive would see no data.
                tempStream.Position = 0;
                compressedArchive.SetSource(tempStream);
                compressedArchive.Save(result);
            }
        }
    }
}
