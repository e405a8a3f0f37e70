/*
 * Converts an ISO archive into a ZIP written to the output stream, applying traditional ZIP
 * encryption when the convert options carry a non-empty password. Directory entries are created
 * first as empty entries, then each file is extracted into memory and added under its name.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip;
using Aspose.Zip.Iso;
using Aspose.Zip.Saving;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class IsoToZipConverter : ConverterBase2
{
/// <summary>
/// Declares every loadable ISO type as convertible to Zip.
/// </summary>
public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(IsoCompressionLoader.CanLoad, new FileType[]
{
CompressionFileType.Zip
});
protected override void ConvertToZip(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
{
Archive archive;
IsoArchiveHandler handler = (IsoArchiveHandler)document;
CompressionQuavaLioptions options = (CompressionQuavaLioptions)GetQuavaLioptions();
TraditionalEncryptionSettings encryption = null;
if (!string.IsNullOrEmpty(options.Password))
{
encryption = new TraditionalEncryptionSettings(options.Password);
}
using (archive = LoaderFactory2.CreateZipArchiveWithSettings(new ArchiveEntrySettings(null, encryption)))
{
foreach (IsoEntry entry in handler.GetArchive().Entries)
{
if (entry.IsDirectory)
{
// The trailing slash marks the entry as a directory in the ZIP.
archive.CreateEntry(entry.Name + "/", Stream.Null, null);
}
}
foreach (IArchiveFileEntry fileEntry in handler.GetArchive().FileEntries)
{
MemoryStream content = new MemoryStream();
fileEntry.Extract(content);
content.Position = 0;
archive.CreateEntry(fileEntry.Name, content, null);
}
archive.Save(output, null);
}
}
}
