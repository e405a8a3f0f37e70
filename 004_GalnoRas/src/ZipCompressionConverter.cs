/*
 * Repacks a tar document into a ZIP archive, copying each file entry and recreating each directory
 * entry. Traditional password encryption applies when a password is set. CanSaveTo pairs every
 * type in Comparison.CanLoad with the ZIP type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip;
using Aspose.Zip.Saving;
using Aspose.Zip.Tar;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Internal converter class instance.
/// </summary>
internal sealed class ZipCompressionConverter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(Comparison.CanLoad, new FileType[] { CompressionFileType.Zip });

    protected override void WriteArchive(IConvertibleDocument info, Stream result, CancellationToken token = default(CancellationToken))
    {
        // These casts throw InvalidCastException if the document is not a TarDocument or the
        // options are not compression options.
        var document = (TarDocument)info;
        CompressionQuavaLioptions convOptions = (CompressionQuavaLioptions)GetQuavaLioptions();
        TraditionalEncryptionSettings encryptionSettings = null;
        // A null or empty password leaves the encryption settings null, which gives an unencrypted
        // archive.
        if (!string.IsNullOrEmpty(convOptions.Password))
        {
            encryptionSettings = new TraditionalEncryptionSettings(convOptions.Password);
        }

        using (var archive = LoaderFactory2.CreateZipArchiveWithSettings(new ArchiveEntrySettings(null, encryptionSettings)))
        {
            foreach (TarEntry entry in document.Document.Entries)
            {
                if (!entry.IsDirectory)
                {
                    // Each file is extracted fully into memory and rewound to position 0, so the
                    // new entry reads its content from the start.
                    MemoryStream memoryStream = new MemoryStream();
                    entry.Extract(memoryStream);
                    memoryStream.Position = 0;
                    archive.CreateEntry(entry.Name, memoryStream, null);
                }
                else
                {
                    // A directory becomes an empty entry whose name ends in a slash.
                    archive.CreateEntry(entry.Name + "/", Stream.Null, null);
                }
            }

            // Saving happens inside the using block, before the archive is disposed.
            archive.Save(result);
        }
    }
}
