/*
 * Converts a RAR document into an old-ASCII cpio archive by copying every RAR entry into a new
 * cpio archive and saving that archive to the output stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Cpio;
using Aspose.Zip.Rar;
using GalnoRas.Conversion.FileTypes;

internal sealed class RarToCpioConverter : ConverterBase2
{
    /// <summary>
    /// Every type the RAR loader can load is paired with cpio as the target type.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(RarDocumentLoader.CanLoad, new FileType[] { CompressionFileType.Cpio });

    protected override void SaveArchive(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
    {
        RarDocument rarDocument = (RarDocument)document;
        using (CpioArchive archive = LoaderFactory2.CreateCpioArchive())
        {
            foreach (RarArchiveEntry entry in rarDocument.GetArchive().Entries)
            {
                if (!entry.IsDirectory)
                {
                    MemoryStream entryStream = new MemoryStream();
                    entry.Extract(entryStream, null);
                    // Extraction leaves the position at the end of the stream, so it is rewound
                    // before the cpio archive reads it.
                    entryStream.Seek(0, SeekOrigin.Begin);
                    archive.CreateEntry(entry.Name, entryStream);
                }
                else
                {
                    // Directories become empty entries whose names end in a slash.
                    archive.CreateEntry(entry.Name + "/", Stream.Null);
                }
            }

            archive.Save(stream, CpioFormat.OldAscii);
        }
    }
}
