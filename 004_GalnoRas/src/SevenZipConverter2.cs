/// <summary>
/// 7-Zip writer.
/// </summary>
internal sealed class SevenZipConverter2 : ConverterBase2
{
    /// <summary>
    /// A list of supported file types that can be used as a destination file type.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader3.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.CompressionFileType.SevenZ });

    protected override void WriteToStream(IConvertibleDocument container, System.IO.Stream target, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        // Both casts assume the caller passes an ArchiveContext and compression options; any other
        // type throws InvalidCastException here.
        var requestedArchive = (ArchiveContext)container;
        var options = (GalnoRas.Conversion.Options.Convert.CompressionQuavaLioptions)GetQuavaLioptions();
        Aspose.Zip.Saving.SevenZipAESEncryptionSettings encryptionSettings = null;

        // AES settings are built only for a non-empty password. With a null or empty password,
        // encryptionSettings stays null when it is handed to the entry settings below.
        if (!string.IsNullOrEmpty(options.Password))
        {
            encryptionSettings = new Aspose.Zip.Saving.SevenZipAESEncryptionSettings(options.Password);
        }

        // A single entry-settings object is created before the loop and shared by the whole
        // archive, so one password covers every entry written to it.
        using (Aspose.Zip.SevenZip.SevenZipArchive archive = LoaderFactory2.Create7ZipArchiveWithSettings(new Aspose.Zip.Saving.SevenZipEntrySettings(encryptionSettings: encryptionSettings)))
        {

            foreach (var entry in requestedArchive.GetArchive().Entries)
            {

                if (!entry.IsDirectory)
                {
                    using (var entryStream = entry.Open())
                    {
                        // Each entry is read fully into a byte array first. The MemoryStream given
                        // to CreateEntry therefore no longer depends on entryStream, which is
                        // disposed when this using block ends.
                        var mstr = new System.IO.MemoryStream(ReadAllBytes(entryStream));
                        archive.CreateEntry(entry.Name, mstr);
                    }
                }
                else
                {
                    // A directory becomes an empty entry whose name ends with a trailing slash.
                    archive.CreateEntry(entry.Name + "/", System.IO.Stream.Null);
                }
            }

            // Save runs inside the using block, while the archive and the in-memory entry streams
            // are still alive. The target stream is written to but not disposed here.
            archive.Save(target);
        }
    }
}
