/*
 * Declares .gz and .gzip as save targets for the types CompressionFileLoader can load, and writes
 * such a document as a gzip archive. WriteGzipped extracts the source's entry into memory, rewinds
 * it and hands it to a new GzipArchive, which saves to the output stream. SwitchOption only holds
 * a flag.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Gzip;
using GalnoRas.Conversion.FileTypes;

internal sealed class SaveTargets2 : ConverterBase2
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionFileLoader.CanLoad, new FileType[2]
	{
		CompressionFileType.Gz,
		CompressionFileType.Gzip
	});

	protected override void WriteGzipped(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default)
	{
		GzipArchiveSource source = (GzipArchiveSource)document;
		using GzipArchive gzipArchive = LoaderFactory2.CreateGzipArchive();
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			source.GetEntry().Extract(memoryStream);
			// Without the rewind the archive would read from wherever extraction stopped writing.
			memoryStream.Position = 0L;
			gzipArchive.SetSource(memoryStream);
			gzipArchive.Save(stream);
		}
		finally
		{
			// Disposed only after Save, because the archive reads from this stream while saving.
			memoryStream.Dispose();
		}
	}
}

internal sealed class SwitchOption : IntListSource
{
	private bool enabled;

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool enabled)
	{
		this.enabled = enabled;
	}
}
