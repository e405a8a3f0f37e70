/// <summary>
/// Recompresses one archive entry as bzip2. CanSaveTo pairs every type in
/// CompressionLoader4.CanLoad with Bz2. SaveCore extracts the entry of the ArchiveItem into memory,
/// then saves it through a new Bzip2Archive.
/// </summary>
internal sealed class Bzip2Saver:ConverterBase2
    {

        public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader4.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[]{GalnoRas.Conversion.FileTypes.CompressionFileType.Bz2});

        protected override void SaveCore(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            ArchiveItem item = (ArchiveItem)document;
            using (Aspose.Zip.Bzip2.Bzip2Archive archive = LoaderFactory2.CreateBzip2Archive())
            using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
            {
                item.GetArchiveEntry().Extract(buffer);
                // Writing into the buffer moves its position to the end, so it is rewound before
                // the archive reads the entry from its start.
                buffer.Position = 0L;
                archive.SetSource(buffer);
                archive.Save(output, null);
            }
        }

    }
