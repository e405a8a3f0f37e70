/*
 * Converts a contact source into a word-processing file through one stream that each step reads
 * and then overwrites. The contacts are first written as a spreadsheet, and that spreadsheet is
 * reloaded and saved as single-file HTML with images embedded as base64. The HTML is then loaded
 * as a document, given 10 mm side margins and auto-fitted tables, and saved as Doc or Docx. The
 * order of the calls in WriteOutput matters, because each step loads what the previous one left in
 * the stream.
 */
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using GalnoRas.Conversion.FileTypes;
using IO = System.IO;
using ZenbeMex.Tables;

internal sealed class EmailWordConverter2 : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(FileLoadSupport.CanLoad, FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

	protected override void WriteOutput(IConvertibleDocument message, IO.Stream stream, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
    {
        // The cast throws InvalidCastException for any source that is not a VcfDocumentSource.
        VcfDocumentSource email = (VcfDocumentSource)message;
        SaveContactsListToOutputFile(stream, email.brsy());
        SaveTablesAsExcelWorkSheetsToOutputFile(stream);
        SaveCovertedDataToOutput(stream);
    }

    protected override void WriteOutputPage(IConvertibleDocument messageContainer, IO.Stream outputStream, int pageNumnber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        throw new System.NotSupportedException("Saving email to word processing by page is not supported");
    }

	private static void SaveContactsListToOutputFile(IO.Stream convertedData, List<Aspose.Email.PersonalInfo.VCard.VCardContact> contacts)
	{
        VCardExporter.SaveAsSpreadsheet(convertedData, contacts);
	}

	private static void SaveTablesAsExcelWorkSheetsToOutputFile(IO.Stream convertedData)
    {
		using (Aspose.Cells.Workbook workbook = LoaderFactory2.LoadCadWithOptions(convertedData, new Aspose.Cells.LoadOptions(Aspose.Cells.LoadFormat.Auto)))
		{
		Aspose.Cells.HtmlSaveOptions saveWorkbookHtmlOptions = new Aspose.Cells.HtmlSaveOptions
		{
			ExportImagesAsBase64 = true,
			SaveAsSingleFile = true
		};
		// The stream is truncated only after the workbook has been loaded from it, and the HTML
		// then replaces the spreadsheet bytes.
		convertedData.SetLength(0);
		workbook.Save(convertedData, saveWorkbookHtmlOptions);
		}
	}

	private void SaveCovertedDataToOutput(IO.Stream convertedData)
    {
		// Load document
		var loadOptions = new ZenbeMex.Loading.LoadOptions(LoadFormat.Html, null, null);
		
        Document document = LoaderFactory2.LoadCadWithOptions(convertedData, loadOptions);

		foreach (Section section in document.Sections.Cast<Section>())
		{
			section.PageSetup.LeftMargin = ConvertUtil.MillimeterToPoint(10);
			section.PageSetup.RightMargin = ConvertUtil.MillimeterToPoint(10);
		}

		DocumentPageSetup.AutoFitTables(document);

        // Any target format other than Doc is saved as Docx.
        SaveFormat saveFormat = GetQuavaLioptions().Format == WordProcessingFileType.Doc ? SaveFormat.Doc : SaveFormat.Docx;
		// As with the HTML step, truncation comes after loading, so the document's bytes replace
		// the HTML.
		convertedData.SetLength(0);
		document.Save(convertedData, saveFormat);
	}
}
