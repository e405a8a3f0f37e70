/*
 * Converts loaded compression archives into UUE format. CanSaveTo pairs every type that
 * CompressionFileLoader can load with the UUE target. Writing extracts the source into memory,
 * rewinds it and saves it as UUE.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Uue;
using GalnoRas.Conversion.FileTypes;

internal sealed class UueConverter : ConverterBase2
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionFileLoader.CanLoad, new FileType[1] { CompressionFileType.Uue });

	protected override void WriteToStream(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		// Throws InvalidCastException for any document that is not a GzipArchiveSource.
		GzipArchiveSource source = (GzipArchiveSource)document;
		using UueArchive uueArchive = LoaderFactory2.CreateUueArchive();
		using MemoryStream memoryStream = new MemoryStream();
		source.brsy().Extract(memoryStream);
		// Rewinds the buffer after extraction, so the UUE archive reads from the start.
		memoryStream.Position = 0L;
		uueArchive.SetSource(memoryStream);
		uueArchive.Save(output);
	}
}
