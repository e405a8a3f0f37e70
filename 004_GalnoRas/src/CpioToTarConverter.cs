/*
 * Converts a loaded CPIO archive into a TAR archive written to the output stream. Each file
 * entry's bytes are extracted into memory and added under the same name, and each directory entry
 * becomes an empty entry whose name ends in a slash. The TAR archive is then saved and disposed.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Tar;
using GalnoRas.Conversion.FileTypes;

internal sealed class CpioToTarConverter : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionConverter.CanLoad, new FileType[] { CompressionFileType.Tar });

    protected override void WriteEntries(IConvertibleDocument file, Stream stream, CancellationToken token = default(CancellationToken))
    {
        var archive = (CpioArchiveWriter)file;
        TarArchive tarInfo = LoaderFactory2.CreateTarArchive();
        try
        {
            foreach (var item in archive.GetArchive().Entries)
            {
                if (!item.IsDirectory)
                {
                    var s = new MemoryStream();
                    item.Extract(s);
                    // Rewind so the TAR entry reads the extracted bytes from the start.
                    s.Position = 0;
                    tarInfo.CreateEntry(item.Name, s, null);
                }
                else
                {
                    tarInfo.CreateEntry(item.Name + "/", Stream.Null, null);
                }
            }

            TarArchiveExtensions.SaveArchive(tarInfo, GetQuavaLioptions(), stream);
        }
        finally
        {
            tarInfo?.Dispose();
        }
    }
}
