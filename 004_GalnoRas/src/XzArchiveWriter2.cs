/*
 * Writes a single archive entry out as an XZ stream. CanSaveTo pairs each type that
 * CompressionLoader2 can load with Xz as the target.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using Aspose.Zip.Xz;

internal sealed class XzArchiveWriter2 : ConverterBase2
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader2.CanLoad, new FileType[1]
	{
		CompressionFileType.Xz,
	});

	protected override void WriteArchive(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		// The document must be a ZstandardDocument. Its entry is extracted into memory and rewound
		// so the archive reads it from the start. The archive is then saved to output, and the
		// buffer is disposed afterwards.
		ZstandardDocument archiveDocument = (ZstandardDocument)document;
		using XzArchive xzArchive = LoaderFactory2.CreateXzArchive();
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			archiveDocument.GetEntry().Extract(memoryStream);
			memoryStream.Position = 0L;
			xzArchive.SetSource(memoryStream);
			xzArchive.Save(output);
		}
		finally
		{
			memoryStream.Dispose();
		}
	}
}
