/*
 * Saves a document as a Zstandard file. The document's content is extracted into a memory stream,
 * which is rewound to the start so the archive reads it from the beginning, then compressed into
 * the output stream. CanSaveTo is built by pairing CompressionLoader5.CanLoad with the Zst type.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Zstandard;
using GalnoRas.Conversion.FileTypes;

internal sealed class ZstandardSaver2 : ConverterBase2
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader5.CanLoad, new FileType[] { CompressionFileType.Zst });

	protected override void SaveArchive(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		using (ZstandardArchive zstandardArchive = LoaderFactory2.CreateZstandardArchive())
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				((UueDocument)document).brsy().Extract(memoryStream);
				memoryStream.Position = 0L;
				zstandardArchive.SetSource(memoryStream);
				zstandardArchive.Save(output, null);
			}
		}
	}
}
