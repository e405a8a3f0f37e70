/*
 * Converts a loaded zip source into a tar archive written to the output stream. File entries are
 * extracted into memory and directories become empty entries named with a trailing slash. The
 * archive is then saved with this converter's options.
 */
using Aspose.Zip;
using Aspose.Zip.Tar;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class TarArchiveConverter : ConverterBase2
{
    /// <summary>
    /// Pairs every type the zip loader can read with tar as the output type.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ZipDocumentLoader.CanLoad, new FileType[1] { CompressionFileType.Tar });

    protected override void WriteContent(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        ZipSource zipSource = (ZipSource)(object)document;
        using (TarArchive tarArchive = LoaderFactory2.CreateTarArchive())
        {
            foreach (ArchiveEntry entry in zipSource.brsy().Entries)
            {
                if (!entry.IsDirectory)
                {
                    MemoryStream memoryStream = new MemoryStream();
                    entry.Extract(memoryStream);
                    // Rewinding lets the tar entry read the extracted bytes from the start rather
                    // than from the end of the stream.
                    memoryStream.Position = 0;
                    tarArchive.CreateEntry(entry.Name, memoryStream);
                }
                else
                {
                    tarArchive.CreateEntry(entry.Name + "/", Stream.Null);
                }
            }
            TarArchiveExtensions.SaveArchive(tarArchive, GetQuavaLioptions(), output);
        }
    }
}
