using Aspose.Zip.LZMA;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Re-saves the single entry of a loaded bzip2 archive as an LZMA archive.
/// </summary>
internal sealed class LzmaArchiveSaver : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(Bz2Loader.CanLoad, new FileType[]
    {
        CompressionFileType.Lzma
    });

    protected override void SaveToStream(IConvertibleDocument fileContext, Stream stream, CancellationToken cancellationToken = default)
    {
        var lzmaArchive = (Bzip2ArchiveDocument)fileContext;
        using var archive = LoaderFactory2.CreateLzmaArchive();
        var mStream = new MemoryStream();
        try
        {
            lzmaArchive.GetEntry().Extract(mStream);
            // Rewound so the archive reads the extracted data from the start.
            mStream.Position = 0;
            archive.SetSource(mStream);
            archive.Save(stream);
        }
        finally
        {
            // The buffer is disposed only after Save has read from it.
            mStream.Dispose();
        }
    }
}
