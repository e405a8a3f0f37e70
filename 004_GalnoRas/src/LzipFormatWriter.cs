/*
 * Converts a UUE document to lzip. It extracts the document's content into memory, rewinds it,
 * sets it as the source of an lzip archive and saves the compressed result to the output stream.
 */
using System.Collections.Generic;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class LzipFormatWriter : ConverterBase2
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader5.CanLoad, new FileType[]
	{
		CompressionFileType.Lz
	});

	protected override void SaveAsLzip(IConvertibleDocument source, global::System.IO.Stream outputStream, CancellationToken cancellationToken = default(CancellationToken))
	{
		UueDocument document = (UueDocument)source;
		using (global::Aspose.Zip.Lzip.LzipArchive lzipArchive = LoaderFactory2.CreateLzipArchive())
		{
			using (global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream())
			{
				document.brsy().Extract(memoryStream);
				// Without rewinding, the archive would read from the end of the stream and get
				// nothing.
				memoryStream.Position = 0L;
				lzipArchive.SetSource(memoryStream);
				lzipArchive.Save(outputStream);
			}
		}
	}
}
