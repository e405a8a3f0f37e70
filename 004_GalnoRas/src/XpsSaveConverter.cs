/*
 * Saves documents held as PdfPageStamper in XPS format, either whole or one page at a time.
 * CanSaveTo pairs the listed source types with XPS as the target.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DraneZo;
using GalnoRas.Conversion.FileTypes;
using FileType = GalnoRas.Conversion.FileTypes.FileType;

internal sealed class XpsSaveConverter : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
		new FileType[]
		{
			PdfFileType.Pdf,
			PageDescriptionLanguageFileType.Pcl,
			PageDescriptionLanguageFileType.Ps,
			PageDescriptionLanguageFileType.Cgm,
			PageDescriptionLanguageFileType.Xps,
			PageDescriptionLanguageFileType.Oxps,
			PageDescriptionLanguageFileType.Tex,
			EBookFileType.Epub
		},
		new FileType[]
		{
			PageDescriptionLanguageFileType.Xps
		});

	protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		PdfPageStamper source = (PdfPageStamper)document;
		XpsSaveOptions options = new XpsSaveOptions();
		source.GetDocument().Save(output, options);
	}

	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		PdfPageStamper source = (PdfPageStamper)document;
		XpsSaveOptions options = new XpsSaveOptions();
		// The chosen page is added to a new document, which is saved and then disposed, leaving
		// the source document's page list unchanged.
		using (Document page = LoaderFactory2.CreatePdfDocument())
		{
			page.Pages.Add(source.GetDocument().Pages[pageNumber]);
			page.Save(output, options);
		}
	}
}
