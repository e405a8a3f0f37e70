/// <summary>
/// Converts a bzip2 archive document to gzip output. SaveTo decompresses the bzip2 content into a
/// memory stream, rewinds it, hands it to a new gzip archive as its source and saves that archive
/// to the output stream. CanSaveTo declares which source and target file types this writer handles.
/// </summary>
internal sealed class GzipArchiveWriter : ConverterBase2
{
    /// <summary>
    /// Built by ConversionJob.PairFileTypes from the types Bz2Loader can load and the two gzip file
    /// types, Gz and Gzip.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(Bz2Loader.CanLoad, (System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.FileType[]{GalnoRas.Conversion.FileTypes.CompressionFileType.Gz, GalnoRas.Conversion.FileTypes.CompressionFileType.Gzip});

    protected override void SaveTo(IConvertibleDocument input, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        // The cast throws InvalidCastException for any input that is not a Bzip2ArchiveDocument.
        Bzip2ArchiveDocument archiveDocument = (Bzip2ArchiveDocument)input;
        System.IO.MemoryStream memoryStream = default(System.IO.MemoryStream);
        using (Aspose.Zip.Gzip.GzipArchive gzipArchive = LoaderFactory2.CreateGzipArchive())
        {
            System.IO.MemoryStream memoryStream2 = new System.IO.MemoryStream();
            memoryStream = memoryStream2;
            try
            {
                archiveDocument.GetArchive().Extract((System.IO.Stream)memoryStream);
                // Extracting advances the position to the end, so without this rewind the gzip
                // archive would read an empty source.
                memoryStream.Position = 0L;
                gzipArchive.SetSource((System.IO.Stream)memoryStream);
                // Save reads the memory stream as its source, so the stream must stay open until
                // this returns; the finally block disposes it only afterwards.
                gzipArchive.Save(output);
            }
            finally
            {
                ((System.IDisposable)memoryStream).Dispose();
            }
        }
    }
}
