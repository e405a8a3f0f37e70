/*
 * Repacks a CPIO archive as a 7z archive written to output. Each file entry is extracted into
 * memory and added under its name, and each directory entry becomes an empty entry whose name ends
 * in a slash. When the options carry a non-empty password, entries get AES encryption settings
 * built from it. CanSaveTo pairs every type CompressionConverter can load with the 7z target.
 */
using System.Runtime.CompilerServices;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.MimeType;
using GalnoRas.Conversion.Options.Convert;
using Aspose.Zip.Cpio;
using Aspose.Zip.SevenZip;
using Aspose.Zip.Saving;

internal sealed class SevenZipWriter2 : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        CompressionConverter.CanLoad,
        new FileType[] { CompressionFileType.SevenZ }
    );

    protected override void WriteArchive(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        // Both casts throw InvalidCastException if the document or the options are of another
        // type.
        CpioArchiveWriter source = (CpioArchiveWriter)document;

        CompressionQuavaLioptions options = (CompressionQuavaLioptions)this.GetQuavaLioptions();
        SevenZipAESEncryptionSettings aes = null;

        if (!string.IsNullOrEmpty(options.Password))
        {
            aes = new SevenZipAESEncryptionSettings(options.Password);
        }

        // The using block disposes the archive after Save has written it to output.
        using (SevenZipArchive archive = LoaderFactory2.Create7ZipArchiveWithSettings(new SevenZipEntrySettings(null, aes)))
        {
            foreach (CpioEntry entry in source.brsy().Entries)
            {
                if (!entry.IsDirectory)
                {
                    MemoryStream buffer = new MemoryStream();
                    entry.Extract(buffer);
                    // Rewinds the stream so CreateEntry reads the extracted bytes from the start.
                    buffer.Position = 0;

                    archive.CreateEntry(entry.Name, buffer, null);
                }
                else
                {
                    archive.CreateEntry(entry.Name + "/", Stream.Null, null);
                }
            }
            archive.Save(output);
        }
    }
}
