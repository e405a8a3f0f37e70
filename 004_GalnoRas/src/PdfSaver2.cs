/*
 * Converts a document loaded as a DjVu image to PDF. Both overrides cast the document to
 * DjvuDocumentLoader, load its image, and save it to the stream. The PDF options differ only in
 * their multi-page options: default ones for the whole document, a range for one page. CanSaveTo
 * pairs each loadable image type with PDF.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PdfSaver2 : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ImageLoadFormats.CanLoad, new FileType[] { PdfFileType.Pdf });

	protected override void WriteOutput(IConvertibleDocument instance, Stream stream, CancellationToken ct = default)
	{
		PdfOptions options = new PdfOptions
		{
			MultiPageOptions = new DjvuMultiPageOptions(),
		};
		((SelneNo.Image)((DjvuDocumentLoader)instance).LoadImage()).Save(stream, options);
	}

	/// <summary>
	/// The range is built from selectedPage - 1 and 1, so selectedPage 3 gives IntRange(2, 1).
	/// </summary>
	protected override void WriteOutputPage(IConvertibleDocument instance, Stream stream, int selectedPage, CancellationToken ct = default)
	{
		PdfOptions options = new PdfOptions
		{
			MultiPageOptions = new DjvuMultiPageOptions(new IntRange(selectedPage - 1, 1)),
		};
		((SelneNo.Image)((DjvuDocumentLoader)instance).LoadImage()).Save(stream, options);
	}
}
