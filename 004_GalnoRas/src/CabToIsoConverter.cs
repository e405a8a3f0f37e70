/*
 * Copies every entry of a loaded CAB archive into a new ISO archive and saves that archive to the
 * output stream, checking for cancellation before each entry.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Cab;
using Aspose.Zip.Iso;
using GalnoRas.Conversion.FileTypes;

internal sealed class CabToIsoConverter : ConverterBase2
{
	/// <summary>
	/// Pairs each type CabFileLoader can load with ISO as its only target.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CabFileLoader.CanLoad, new FileType[1] { CompressionFileType.Iso });

	protected override void WriteContent(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		CabDocument cabDocument = (CabDocument)document;
		using (IsoArchive isoArchive = LoaderFactory2.CreateIsoArchive())
		{
			foreach (CabEntry entry in cabDocument.brsy().Entries)
			{
				cancellationToken.ThrowIfCancellationRequested();
				MemoryStream memoryStream = new MemoryStream();
				entry.Extract(memoryStream);
				// Rewinds the buffer so the ISO entry reads the extracted bytes from the start.
				memoryStream.Position = 0;
				isoArchive.CreateEntry(entry.Name, memoryStream);
			}
			isoArchive.Save(output);
		}
	}
}
