/*
 * Saves an archive entry as an Lzip stream: the entry is extracted into memory, rewound, set as
 * the archive's source and saved to the output. CanSaveTo pairs each type the compression loader
 * can load with the Lz target.
 */
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
internal sealed class LzipArchiveWriter : ConverterBase2
{
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader4.CanLoad, (System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.CompressionFileType.Lz });

    protected override void SaveArchive(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default)
    {
        // The document must be an ArchiveItem or this cast throws.
        ArchiveItem item = (ArchiveItem)document;
        System.IO.MemoryStream buffer;
        using (Aspose.Zip.Lzip.LzipArchive archive = LoaderFactory2.CreateLzipArchive())
        {
            buffer = new System.IO.MemoryStream();
            try
            {
                item.GetEntry().Extract((System.IO.Stream)buffer);
                // Rewinding is needed because extraction leaves the position at the end, and the
                // archive would otherwise read nothing.
                buffer.Position = 0L;
                archive.SetSource((System.IO.Stream)buffer);
                // The buffer is disposed only after Save, since the archive reads from it while
                // saving.
                archive.Save(output);
            }
            finally
            {
                ((System.IDisposable)buffer).Dispose();
            }
        }
    }
}
