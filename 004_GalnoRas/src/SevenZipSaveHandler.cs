/*
 * Repacks a RAR document into a 7z archive written to the output stream, using AES encryption when
 * the conversion options carry a non-empty password. Files are extracted one at a time into memory
 * and added under their original names. Directories become empty entries whose names end in a
 * slash. CanSaveTo pairs each loadable file type with the 7z target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FileType = GalnoRas.Conversion.FileTypes.FileType;

#pragma warning disable
internal sealed class SevenZipSaveHandler : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        dnd.CanLoad,
        new FileType[] { GalnoRas.Conversion.FileTypes.CompressionFileType.SevenZ }
        );

    protected override void SaveToStream(IConvertibleDocument input, System.IO.Stream output, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
    {
        RarDocument document = (RarDocument)input;
        GalnoRas.Conversion.Options.Convert.CompressionQuavaLioptions options = (GalnoRas.Conversion.Options.Convert.CompressionQuavaLioptions)GetQuavaLioptions();

        Aspose.Zip.Saving.SevenZipEncryptionSettings esw = null;
        // A null or empty password leaves esw null, and the archive is saved without encryption.
        if (!string.IsNullOrEmpty(options.Password))
        {
            esw = new Aspose.Zip.Saving.SevenZipAESEncryptionSettings(options.Password);
        }

        using (var sevenZip = LoaderFactory2.Create7ZipArchiveWithSettings(new Aspose.Zip.Saving.SevenZipEntrySettings(null, esw))) {
            foreach (Aspose.Zip.Rar.RarArchiveEntry entry in document.brsy().Entries) {
                if (!entry.IsDirectory) {
                    // Each file is buffered whole in memory. The stream is reset to position 0 so
                    // CreateEntry reads from the start, not from the end where Extract left it.
                    MemoryStream stream = new MemoryStream();
                    entry.Extract(stream, null);
                    stream.Position = 0;
                    sevenZip.CreateEntry(entry.Name, stream);
                }
                else
                {
                    // Stream.Null gives the entry an empty body, and the "/" suffix marks the name
                    // as a directory.
                    sevenZip.CreateEntry(entry.Name + "/", Stream.Null);
                }
            }
            // Saved once all entries are added, while the archive is still open inside the using
            // block.
            sevenZip.Save(output);
        }
    }
}
