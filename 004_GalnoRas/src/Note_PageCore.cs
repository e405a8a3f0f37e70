/*
 * Contains a converter that writes extracted document content into a gzip archive, plus helpers
 * that save a OneNote document to a rewound in-memory stream and trim its pages. GzipConverter
 * writes the extracted content to memory, rewinds it and hands it to the archive as its source.
 * SaveToStream calls SaveToStreamWithOptions with a null option string.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using Aspose.Note;
using Aspose.Note.Saving;
using System.IO;

internal sealed class GzipConverter : ConverterBase2
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader5.CanLoad, new FileType[]
	{
	   CompressionFileType.Gz,
	   CompressionFileType.Gzip
	});

	protected override void WriteGzipCore(IConvertibleDocument sourl, Stream deststream, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		UueDocument uueDocument = (UueDocument)sourl;
		using (var gzipArchive = LoaderFactory2.CreateGzipArchive())
		{
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			try
			{
				uueDocument.brsy().Extract(memoryStream);
				// Rewinding lets the archive read the extracted bytes from the start instead of
				// from the end of what was just written.
				memoryStream.Position = 0L;

				gzipArchive.SetSource(memoryStream);
				gzipArchive.Save(deststream);
			}
			finally
			{
				memoryStream.Dispose();
			}
		}
	}
}

internal abstract class NoteSaveHelper
{
	internal static Stream SaveToStream(Document doc, DocumentFormat filedescription)
	{
		return SaveToStreamWithOptions(doc, filedescription, null);
	}

	internal static Stream SaveToStreamWithOptions(Document doc, DocumentFormat filedescription, string filedesctiption)
	{
		SaveOptions saveOptions = SaveOptionsFactory.CreateOneNoteOptions(filedescription, filedesctiption);
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();

		doc.Save(memoryStream, saveOptions);
		try
		{
			var memoryStream2 = memoryStream;

			StreamUtilities2.SeekToStart(memoryStream2);
			StreamUtilities2.ResetPosition(memoryStream);
		}
		catch (System.ObjectDisposedException)
		{
			// If repositioning finds the stream disposed, a new stream is built over its
			// written bytes. ToArray stays usable after a MemoryStream is disposed.
			memoryStream = new System.IO.MemoryStream(memoryStream.ToArray());
		}

		return memoryStream;
	}

	/// <summary>
	/// When the merger is not licensed, pages past the third are removed, starting from the last.
	/// With 5 pages, the entries at indices 4 and then 3 are removed, leaving 3. The index counts
	/// down through the list fetched at the start.
	/// </summary>
	internal static void TrimPages(Document model)
	{
		System.Collections.Generic.List<Page> childNodes = model.GetChildNodes<Page>();
		if (!GalnoRas.Merger.License.IsLicensed)
		{
			if (childNodes.Count > 3)
			{
				int i = childNodes.Count;
				while (i > 3)
				{
					Page page = childNodes[i - 1];
					model.RemoveChild(page);
					i -= 1;
				}
			}
		}
	}
}
