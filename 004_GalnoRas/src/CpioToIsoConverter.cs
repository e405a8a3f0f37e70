/*
 * Converts a loaded archive document into an ISO image by copying each of its entries into a newly
 * created ISO archive, which is then saved to the output stream. Directory entries become empty
 * entries whose names end with a slash, and file entries are first extracted into memory.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Iso;
using GalnoRas.Conversion.FileTypes;

internal sealed class CpioToIsoConverter : ConverterBase2
{
    /// <summary>
    /// Pairs each type that CompressionConverter can load with ISO as the target type.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(CompressionConverter.CanLoad, new FileType[] { CompressionFileType.Iso });

    protected override void SaveEntries(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default)
    {
        var archive = (CpioArchiveWriter)document;
        using (var newIso = LoaderFactory2.CreateIsoArchive())
        {
            foreach (var newIsoEntry in archive.brsy().Entries)
                if (newIsoEntry.IsDirectory)
                {
                    newIso.CreateEntry(newIsoEntry.Name + "/", Stream.Null);
                }
                else
                {
                    var stream2 = new MemoryStream();
                    newIsoEntry.Extract(stream2);
                    // Rewinds the stream after extraction so that CreateEntry reads the content
                    // from its start.
                    stream2.Position = 0;
                    newIso.CreateEntry(newIsoEntry.Name, stream2);
                }

            newIso.Save(stream, null);
        }
    }
}
