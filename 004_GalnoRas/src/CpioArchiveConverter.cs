/*
 * Converts an already loaded archive into a cpio archive written to the output stream, copying
 * each file entry's bytes and recreating directory entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

sealed class CpioArchiveConverter : ConverterBase2
{
    /// <summary>
    /// Built by ConversionJob.PairFileTypes from the types CompressionLoader3 can load and the
    /// single cpio target type.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader3.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.CompressionFileType.Cpio });

    override protected void WriteEntries(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        // The document must be an ArchiveContext; any other type throws InvalidCastException.
        var archive = ((ArchiveContext)document);
        using (var cpioArchive = LoaderFactory2.CreateCpioArchive())
        {
            foreach (var entry in archive.brsy().Entries)
            {
                if (!entry.IsDirectory)
                {
                    using (var entryStream = entry.Open(default(String)))
                    {
                        // The entry is read fully into a MemoryStream that is not disposed here.
                        // Its bytes therefore stay readable when Save runs, after entryStream has
                        // been closed.
                        var content = new MemoryStream(ReadAllBytes(entryStream));
                        cpioArchive.CreateEntry(entry.Name, content);
                    }
                }
                else
                {
                    // A directory becomes an empty entry whose name ends with a slash.
                    cpioArchive.CreateEntry(entry.Name + "/", Stream.Null);
                }
            }
            cpioArchive.Save(output, Aspose.Zip.Cpio.CpioFormat.OldAscii);
        }
    }
}
