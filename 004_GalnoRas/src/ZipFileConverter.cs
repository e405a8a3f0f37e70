using System.Collections.Generic;
using System.IO;
using System.Threading;

using Aspose.Zip.Z;

using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Repacks any archive type CompressionLoader5 can load as a Z archive.
/// </summary>
internal sealed class ZipFileConverter : ConverterBase2
{
	/// <summary>
	/// Defines the CanSaveTo
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader5.CanLoad, new FileType[] { CompressionFileType.Z });

	/// <summary>
	/// Writes the archive content as a Z archive
	/// </summary>
	/// <param name="archive">The archive<see cref="IConvertibleDocument"/></param>
	/// <param name="stream">The stream<see cref="System.IO.Stream"/></param>
	protected override void WriteOutput(IConvertibleDocument archive, System.IO.Stream stream, CancellationToken cancellationToken = default(CancellationToken))
	{
		// Only UueDocument is accepted here; any other document fails this cast.
		var doc = (UueDocument) archive;
		using (ZArchive zArchive = LoaderFactory2.CreateZArchive())
		{
			MemoryStream tmpStream = new MemoryStream();
			try
			{
				doc.Unpack().Extract(tmpStream);
				// Rewound so the Z archive reads the extracted data from the start.
				tmpStream.Position = 0;

				zArchive.SetSource(tmpStream);
				zArchive.Save(stream, null);
			}
			finally
			{
				// Disposed only after Save, because Save still reads from this stream.
				tmpStream.Dispose();
			}
		}
	}
}
