/*
 * Converts a RAR archive into a TAR archive. CanSaveTo pairs every RAR type the loader accepts
 * with Tar. ConvertToTar copies each entry into a new archive, then saves that archive into the
 * caller's stream.
 */
using System.Collections.Generic;
using System.Threading;
using Aspose.Zip.Rar;
using Aspose.Zip.Tar;
using GalnoRas.Conversion.FileTypes;

internal sealed class RarToTarConverter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        RarFormats.CanLoad, new FileType[] { CompressionFileType.Tar });

    protected override void ConvertToTar(IConvertibleDocument document, System.IO.Stream stream, System.Threading.CancellationToken token = new CancellationToken())
    {
        var inputContainer = (RarDocument)document;
        using (var targetArchive = LoaderFactory2.CreateTarArchive())
        {
            var inputArchive = inputContainer.GetArchive();

            foreach (var archiveFile in inputArchive.Entries)
            {
                if (!archiveFile.IsDirectory)
                {
                    // Each file is fully extracted into memory before it is added, so memory use
                    // grows with the size of the largest entries.
                    var memoryStream = new System.IO.MemoryStream();
                    archiveFile.Extract(memoryStream);
                    // The stream is rewound so that the TAR entry reads the extracted bytes from
                    // the start and not from the end.
                    memoryStream.Position = 0;
                    targetArchive.CreateEntry(archiveFile.Name, memoryStream);
                    continue;
                }

                // A directory becomes an empty entry whose name gets a trailing slash, for example
                // "docs" becomes "docs/".
                targetArchive.CreateEntry(archiveFile.Name + "/", System.IO.Stream.Null);
            }

            // The save runs inside the using block, while the target archive and its memory
            // streams are still open.
            TarArchiveExtensions.SaveArchive(targetArchive, GetQuavaLioptions(), stream);
        }
    }
}
