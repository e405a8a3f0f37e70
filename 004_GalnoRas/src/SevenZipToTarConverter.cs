/*
 * Repacks every entry of a loaded archive document into a new tar archive written to the output
 * stream. Directories become empty entries whose names end in a slash. Each file is read fully
 * into memory and added under its original name. The tar archive is disposed in the finally block,
 * also when reading or saving fails.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Tar;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// The sealed class that repacks the entries of a 7z archive
/// into a tar archive
/// </summary>
internal sealed class SevenZipToTarConverter : ConverterBase2
{
    /// <summary>
    /// Pairs each file type CompressionLoader3 can load with tar as the only save target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader3.CanLoad,
        new FileType[] { CompressionFileType.Tar }
            );

    protected override void WriteArchive(IConvertibleDocument document, Stream stream, CancellationToken ct = default(CancellationToken))
    {
        TarArchive archive = null;
        try
        {
            // The cast throws InvalidCastException unless the document is an ArchiveContext.
            var source = (ArchiveContext)document;
            archive = LoaderFactory2.CreateTarArchive();

            foreach (var entry in source.GetArchive().Entries)
            {
                if (entry.IsDirectory)
                {
                    archive.CreateEntry(entry.Name + "/", Stream.Null);
                    continue;
                }

                // Each entry stream is disposed right after its bytes are copied, so only one
                // entry source is open at a time.
                using (var stuff = entry.Open())
                {
                    archive.CreateEntry(entry.Name,
                        new MemoryStream(ReadAllBytes(stuff))
                    );
                }
            }

            TarArchiveExtensions.SaveArchive(archive, GetQuavaLioptions(), stream);
        }
        finally
        {
            if (archive != null)
                archive.Dispose();
        }
    }
}
