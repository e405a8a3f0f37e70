/*
 * Saves a loaded compressed archive as a Z archive. The source content is extracted into a memory
 * buffer, rewound, handed to a new Z archive writer and written to the output stream. CanSaveTo
 * pairs every loadable compression type with the Z target.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion.FileTypes;

internal sealed class ZipArchiveConverter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionFileLoader.CanLoad, new FileType[] { CompressionFileType.Z });

    protected override void SaveArchive(IConvertibleDocument arch, Stream outfile, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken))
    {
        GzipArchiveSource archive = (GzipArchiveSource)arch;
        using (var zipArchive = LoaderFactory2.CreateZArchive())
        using (MemoryStream memoryStream = new MemoryStream())
        {
            archive.brsy().Extract(memoryStream);
            memoryStream.Position = 0;
            zipArchive.SetSource(memoryStream);
            zipArchive.Save(outfile);
        }
    }
}
