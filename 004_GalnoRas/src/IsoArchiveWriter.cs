/*
 * Rebuilds a loaded ISO archive as a new one and writes it to the output. Directory entries are
 * created first. Each file entry is then extracted into its own memory stream, so the content of
 * every file is held in memory until the archive is saved and disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip;
using Aspose.Zip.Iso;
using GalnoRas.Conversion.FileTypes;

internal sealed class IsoArchiveWriter : ConverterBase2
{
	/// <summary>
	/// Pairs each type IsoCompressionLoader can load with ISO as the target.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(IsoCompressionLoader.CanLoad, new FileType[1] { CompressionFileType.Iso });

	protected override void Save(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		IsoArchiveHandler handler = (IsoArchiveHandler)(object)document;
		IsoArchive isoArchive = LoaderFactory2.CreateIsoArchive();
		try
		{
			foreach (IsoEntry entry in handler.brsy().Entries)
			{
				if (entry.IsDirectory)
				{
					isoArchive.CreateEntry(entry.Name);
				}
			}
			foreach (IArchiveFileEntry fileEntry in handler.brsy().FileEntries)
			{
				MemoryStream memoryStream = new MemoryStream();
				fileEntry.Extract(memoryStream);
				// Rewinds the stream so the entry reads the extracted bytes from the start.
				memoryStream.Position = 0;
				isoArchive.CreateEntry(fileEntry.Name, memoryStream);
			}
			isoArchive.Save(output, null);
		}
		finally
		{
			((IDisposable)isoArchive)?.Dispose();
		}
	}
}
