/*
 * Saves a ZipDocument as a Z-compressed archive; CanSaveTo pairs every LoadableTypes entry with
 * CompressionFileType.Z.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
#pragma warning disable CS1591
internal sealed class ZipArchiveSaver : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(LoadableTypes.CanLoad, new FileType[] { CompressionFileType.Z });
    protected override void SaveToStream(IConvertibleDocument from, System.IO.Stream stream, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
    {
        // Any other document type fails this cast with an InvalidCastException.
        ZipDocument e= (ZipDocument) from;
        using (Aspose.Zip.Z.ZArchive archive = LoaderFactory2.CreateZArchive())
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            e.brsy().Extract(ms);
            // Rewinding lets the archive read the extracted bytes from the start instead of from
            // the end, where writing left the stream.
            ms.Position = 0;
            archive.SetSource(ms);
            archive.Save(stream, (Aspose.Zip.Z.ZArchiveSaveOptions) null);
        }
    }
}
