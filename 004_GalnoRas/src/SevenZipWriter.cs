/*
 * Repacks the entries of a loaded CAB document into a 7z archive written to the output stream.
 * When the conversion options carry a non-empty password, the entries are AES-encrypted. Each
 * entry is extracted into memory and then added by name. Cancellation is checked before each
 * entry.
 */
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class SevenZipWriter : ConverterBase2 {
    /// <summary>
    /// Pairs each file type CabFileLoader can load with the SevenZ target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CabFileLoader.CanLoad, new FileType[] { CompressionFileType.SevenZ });
    protected override void WriteArchive(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default) {
        CabDocument cabDocument = (CabDocument) document;
        CompressionQuavaLioptions options = (CompressionQuavaLioptions) GetQuavaLioptions();
        Aspose.Zip.Saving.SevenZipAESEncryptionSettings encryptionSettings = null;
        // With no password the encryption settings stay null.
        if (!string.IsNullOrEmpty(options.Password)) encryptionSettings = new Aspose.Zip.Saving.SevenZipAESEncryptionSettings(options.Password);
        using (var archive = LoaderFactory2.Create7ZipArchiveWithSettings(new Aspose.Zip.Saving.SevenZipEntrySettings(null, encryptionSettings)))
        {
            foreach (Aspose.Zip.Cab.CabEntry entry in cabDocument.brsy().Entries)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var entryStream = new MemoryStream();
                entry.Extract(entryStream);
                // The stream is rewound after extraction so the archive reads the entry from its
                // first byte.
                entryStream.Position = 0;
                archive.CreateEntry(entry.Name, entryStream);
            }
            // Saved inside the using block, before the archive is disposed.
            archive.Save(output);
        }
    }
}
