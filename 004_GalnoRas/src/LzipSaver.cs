/*
 * Converts a loaded compressed file into lzip form by extracting its archive into memory and
 * saving that content through an lzip archive.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class LzipSaver : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionFileLoader.CanLoad, new FileType[] { CompressionFileType.Lz });

    protected override void Save(IConvertibleDocument config, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
    {
        var extract = (GzipArchiveSource)config;
        using (var lzip = LoaderFactory2.CreateLzipArchive())
        {
            using (MemoryStream TmpStream = new MemoryStream())
            {
                // All extracted content is buffered in memory, and the position is reset so the
                // lzip archive reads it from the start.
                extract.GetArchive().Extract(TmpStream);
                TmpStream.Position = 0;
                lzip.SetSource(TmpStream);
                lzip.Save(stream);
            }
        }
    }
}
