/*
 * Re-compresses a bzip2 archive as Zstandard. The bzip2 content is fully extracted into memory,
 * rewound, and set as the source of a new Zstandard archive, which is then saved to output.
 * CanSaveTo pairs every type Bz2Loader can load with Zst.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Zstandard;
using GalnoRas.Conversion.FileTypes;

internal sealed class ZstandardSaver : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(Bz2Loader.CanLoad, new FileType[]
        {
            CompressionFileType.Zst
        });

    protected override void Save(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Any document of another type fails here with InvalidCastException.
        Bzip2ArchiveDocument archiveDocument = (Bzip2ArchiveDocument)document;
        using (ZstandardArchive zstandardArchive = LoaderFactory2.CreateZstandardArchive())
        {
            MemoryStream memoryStream = new MemoryStream();
            try
            {
                archiveDocument.GetArchive().Extract(memoryStream);
                // Extract leaves the position at the end, so rewinding lets the archive read the
                // content from the start.
                memoryStream.Position = 0L;
                zstandardArchive.SetSource(memoryStream);
                zstandardArchive.Save(output);
            }
            finally
            {
                // The memory stream is disposed only after Save, inside the archive's using block,
                // so it stays open while the archive writes.
                if (memoryStream != null)
                {
                    ((IDisposable)memoryStream).Dispose();
                }
            }
        }
    }
}
