using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip;
using Aspose.Zip.Cpio;
using Aspose.Zip.Iso;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Converts ISO archives to the CPIO file format.
/// </summary>
internal sealed class IsoToCpioConverter : ConverterBase2
{
	/// <summary>
	/// Contains all supported source and target format pairs.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(IsoCompressionLoader.CanLoad, new FileType[] { CompressionFileType.Cpio });

	/// <summary>
	/// Writes the entries of the source ISO archive to <paramref name="output" /> as a CPIO archive.
	/// </summary>
	/// <param name="source">The source document holding the ISO archive.</param>
	/// <param name="output">The target stream.</param>
	/// <param name="cancellationToken">(Optional) The cancellation token.</param>
	protected override void WriteArchive(IConvertibleDocument source, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		// The source must be an IsoArchiveHandler; any other type throws InvalidCastException.
		var iso = (IsoArchiveHandler)source;

		using (CpioArchive cpioArchive = LoaderFactory2.CreateCpioArchive())
		{
			foreach (IsoEntry isoEntry in iso.GetArchive().Entries)
			{
				// Directories are written first, as empty entries whose names end in a slash.
				if (isoEntry.IsDirectory)
					cpioArchive.CreateEntry(isoEntry.Name + "/", Stream.Null);
			}

			foreach (IArchiveFileEntry isoEntry in iso.GetArchive().FileEntries)
			{
				// Each file is extracted whole into memory before it is added.
				var stream = new MemoryStream();
				isoEntry.Extract(stream);
				stream.Position = 0;
				cpioArchive.CreateEntry(isoEntry.Name, stream);
			}

			// The archive is written with the old ASCII CPIO header format.
			cpioArchive.Save(output, CpioFormat.OldAscii);
		}
	}
}
