/*
 * Compresses one archive entry to Zstandard: the entry is extracted into memory, rewound, set as
 * the source of a ZstandardArchive and saved to the output stream. CanSaveTo pairs the loadable
 * types with Zst as the target.
 */
using Aspose.Zip.Zstandard;
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class ZstdConverter : ConverterBase2
{
	/// <summary>Gets the supported target formats which can be achieved for particular source format.</summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(LoadableTypes.CanLoad, new FileType[] { CompressionFileType.Zst });

	protected override void ConvertCore(IConvertibleDocument document, Stream outputStream, CancellationToken cancellationToken = default(CancellationToken))
	{
		// The cast assumes a ZipDocument; any other document type throws InvalidCastException.
		ZipDocument zipDocument = (ZipDocument)document;
		using (ZstandardArchive zstandardArchive = LoaderFactory2.CreateZstandardArchive())
		{
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				zipDocument.GetEntry().Extract(memoryStream);
				// Extract leaves the position at the end of the written data, so without this
				// rewind the archive would read nothing.
				memoryStream.Position = 0L;
				zstandardArchive.SetSource(memoryStream);
				zstandardArchive.Save(outputStream);
			}
			finally
			{
				if (memoryStream != null)
				{
					((IDisposable)memoryStream).Dispose();
				}
			}
		}
	}
}
