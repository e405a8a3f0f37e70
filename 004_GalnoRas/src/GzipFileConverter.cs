/*
 * Repacks a loaded archive document as a Gzip archive by extracting it into memory and saving that
 * buffer through a Gzip archive.
 */
using GalnoRas.Conversion.FileTypes;
using Aspose.Zip;
using Aspose.Zip.Gzip;
using System.IO;
using System.Collections.Generic;
using System.Threading;

// Converter that repacks a document into a Gzip archive.
internal sealed class GzipFileConverter : ConverterBase2
{
    /// <summary>
    /// The source-to-target type pairs this converter offers, built from CompressionLoader.CanLoad
    /// and the two Gzip targets.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader.CanLoad, new FileType[] { CompressionFileType.Gz, CompressionFileType.Gzip });

    protected override void ExtractGzip(IConvertibleDocument document, Stream stream, CancellationToken token = default)
	{
		// Any document that is not an LzipArchiveDocument makes this cast throw
		// InvalidCastException.
		var doc = (LzipArchiveDocument)document;
		using (GzipArchive gzipArchive = LoaderFactory2.CreateGzipArchive())
		{
            using (MemoryStream ms = new MemoryStream())
            {
                // The whole extracted content is held in memory.
                doc.GetArchive().Extract(ms);
                // Rewinding is required because Extract leaves the position at the end, and the
                // Gzip source would read nothing.
                ms.Position = 0;
                gzipArchive.SetSource(ms);
                gzipArchive.Save(stream);
            }
        }
	}
}
