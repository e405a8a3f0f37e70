/*
 * Writes an archive document to a stream as CPIO, and pairs each type the compression converter
 * can load with the CPIO target.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Cpio;
using GalnoRas.Conversion.FileTypes;

internal sealed class CpioSaver : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionConverter.CanLoad, new FileType[]
    {
        CompressionFileType.Cpio
    });

    protected override void WriteCpioToStream(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
    {
        ((CpioArchiveWriter)document).GetArchive().Save(stream, CpioFormat.OldAscii);
    }
}
