/*
 * Converts an archive that is read through IsoArchiveHandler into a 7z archive written to the
 * output stream. It first recreates directories as empty entries, then buffers each file in memory
 * and adds it, and saves the archive only after every entry exists.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using System.IO;
using System.Threading;
using Aspose.Zip.SevenZip;
using Aspose.Zip.Iso;

internal sealed class SevenZipSaver : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes
        (IsoCompressionLoader.CanLoad, new FileType[] { CompressionFileType.SevenZ });

    protected override void SaveToStream(IConvertibleDocument sourceSource, Stream output, CancellationToken cancellationToken = default)
    {
        using (var _7z = LoaderFactory2.Create7ZipArchiveDefault())
        {
            foreach (var entry in ((IsoArchiveHandler)sourceSource).brsy().Entries)
            {
                // A directory becomes an empty entry whose name ends in a slash.
                if (entry.IsDirectory)
                    _7z.CreateEntry(entry.Name + "/", Stream.Null, null);
            }
            foreach (var fileEntry in ((IsoArchiveHandler)sourceSource).brsy().FileEntries)
            {
                var tempStream = new MemoryStream();
                fileEntry.Extract(tempStream);
                // Extract leaves the stream position at the end of the written data, so it is
                // rewound before the archive reads from it.
                tempStream.Position = 0;
                _7z.CreateEntry(fileEntry.Name, tempStream, null);
            }
            _7z.Save(output);
        }
    }
}
