/*
 * Converts an archive opened through the ISO handler into a TAR archive. CanSaveTo pairs each type
 * the ISO loader can load with TAR as the target. SaveArchive adds every directory first, then
 * every file, and saves with the converter's options.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Tar;
using GalnoRas.Conversion.FileTypes;

internal sealed class TarConverter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(IsoCompressionLoader.CanLoad, new FileType[] { CompressionFileType.Tar });

    protected override void SaveArchive(IConvertibleDocument convertContext, Stream result, CancellationToken cancellationToken = default(CancellationToken))
    {
        // The cast throws InvalidCastException for any other context type.
        IsoArchiveHandler convertContextData = (IsoArchiveHandler)convertContext;
        using (TarArchive tar = LoaderFactory2.CreateTarArchive())
        {
            foreach (Aspose.Zip.Iso.IsoEntry dir in convertContextData.GetArchive().Entries)
            {
                if (dir.IsDirectory)
                {
                    // The trailing slash marks the name as a directory, and Stream.Null gives the
                    // entry no content.
                    tar.CreateEntry(dir.Name + "/", Stream.Null);
                }
            }

            foreach (Aspose.Zip.IArchiveFileEntry file in convertContextData.GetArchive().FileEntries)
            {
                // Each file is extracted fully into memory and rewound before it is added, so the
                // entry reads it from the start.
                MemoryStream fileStream = new MemoryStream();
                file.Extract(fileStream);
                fileStream.Position = 0;
                tar.CreateEntry(file.Name, fileStream);
            }

            TarArchiveExtensions.SaveArchive(tar, GetQuavaLioptions(), result);
        }
    }
}
