/*
 * Saves any input that CompressionLoader2 can load as a Zstandard archive.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Zstandard;
using GalnoRas.Conversion.FileTypes;

internal sealed class ZstdSaver : ConverterBase2
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(CompressionLoader2.CanLoad, new FileType[] { CompressionFileType.Zst });

    protected override void WriteTo(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        ZstandardDocument zstandardDocument = (ZstandardDocument)document;
        // The source entry is extracted into memory and rewound to position 0, so the archive
        // reads it from the start. Without the rewind, reading would begin at the end and find
        // nothing. The buffer stays open until Save finishes.
        using (ZstandardArchive archive = LoaderFactory2.CreateZstandardArchive())
        using (MemoryStream buffer = new MemoryStream())
        {
            zstandardDocument.GetSourceEntry().Extract(buffer);
            buffer.Position = 0;
            archive.SetSource(buffer);
            archive.Save(output);
        }
    }
}
