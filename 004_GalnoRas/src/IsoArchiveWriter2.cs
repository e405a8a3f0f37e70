using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Iso;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Writes the entries of an archive document into an ISO 9660 file.
/// </summary>
internal sealed class IsoArchiveWriter2 : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(
            RarConverter.CanLoad,
            new FileType[] { CompressionFileType.Iso });

    /// <summary>Saves the entries of an archive document into an ISO 9660 file.</summary>
    /// <param name="document">The archive document whose entries are to be placed into the container.</param>
    /// <param name="resultStream">A stream to write the data to.</param>
    protected override void WriteEntriesToIso(IConvertibleDocument document, Stream resultStream, CancellationToken cancellationToken = default)
    {
        // Only documents loaded as RarDocument are accepted; any other document fails the cast.
        var rarDocument = (RarDocument)document;
        using (IsoArchive iso = LoaderFactory2.CreateIsoArchive())
        {
            foreach (var entry in rarDocument.GetArchive().Entries)
            {
                if (!entry.IsDirectory)
                {
                    // Each file is extracted in full into memory before it is added.
                    var ms = new MemoryStream();
                    entry.Extract(ms);
                    ms.Position = 0;
                    iso.CreateEntry(entry.Name, ms);
                }
                else
                {
                    // Directories become entries whose names end with a slash and that have no
                    // content.
                    iso.CreateEntry($"{entry.Name}/", Stream.Null);
                }
            }

            // Written only after every entry has been added.
            iso.Save(resultStream);
        }
    }
}
