using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Saves an archive as Zstandard
/// </summary>
internal sealed class ZstdFileSaver : ConverterBase2
{
    /// <summary>
    /// Conversion matrix that describes which conversions are available
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader4.CanLoad,
                                                   new FileType[]
                                                   {CompressionFileType.Zst}
    );

    /// <summary>
    /// Convert a ZStd
    /// </summary>
    /// <param name="source">ZStdSource</param>
    /// <param name="stream">Saved stream</param>
    protected override void Save(IConvertibleDocument source, Stream stream, CancellationToken token = default(CancellationToken))
    {
        // The source must be an ArchiveItem; any other type fails the cast.
        var context = (ArchiveItem)source;
        using (var zStdArchive = LoaderFactory2.CreateZstandardArchive())
        using (var srcStream = new MemoryStream())
        {
            // The whole archive is extracted into memory first, then rewound so that SetSource
            // reads from the start. The buffer stays alive until Save has finished reading it.
            context.GetArchive().Extract(srcStream);
            srcStream.Position = 0;
            zStdArchive.SetSource(srcStream);
            zStdArchive.Save(stream, null);
        }
    }
}
