using System;
using System.IO;
using System.Threading;
using Aspose.Zip.Cab;
using Aspose.Zip.Cpio;

/// <summary>
/// Repacks every entry of a CAB archive into a new CPIO archive in ODC format.
/// </summary>
internal sealed class CabToCpioWriter : ConverterBase2
{
    protected override void Save(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        CpioArchive cpioArchive = LoaderFactory2.CreateCpioArchive();
        try
        {
            foreach (CabEntry cabEntry in ((CabDocument)document).GetArchive().Entries)
            {
                // Cancellation is checked once per entry, before that entry is extracted.
                cancellationToken.ThrowIfCancellationRequested();
                // Each entry is fully buffered in memory before it is added, so memory grows with
                // entry size.
                MemoryStream memoryStream = new MemoryStream();
                cabEntry.Extract(memoryStream);
                memoryStream.Position = 0;
                cpioArchive.CreateEntry(cabEntry.Name, memoryStream);
            }
            // Output is written only after all entries are added. A cancelled run writes nothing.
            cpioArchive.Save(output, CpioFormat.Odc);
        }
        finally
        {
            // Runs on cancellation and on errors as well.
            if (cpioArchive != null)
            {
                ((IDisposable)cpioArchive).Dispose();
            }
        }
    }

    public static readonly global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::GalnoRas.Conversion.FileTypes.FileType, global::GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CabFileLoader.CanLoad, new global::GalnoRas.Conversion.FileTypes.FileType[]
    {
        global::GalnoRas.Conversion.FileTypes.CompressionFileType.Cpio
    });
}
