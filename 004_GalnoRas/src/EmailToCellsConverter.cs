/*
 * Converts an email into a spreadsheet. The message is first written into an in-memory buffer,
 * which is then loaded as MHTML into a workbook that is saved to the destination. CanSaveTo pairs
 * every loadable source type with the listed spreadsheet formats, and page-by-page output is
 * rejected.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Cells;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class EmailToCellsConverter : ConversionJob
{
	/// <summary>
	/// Pairs each type the catalog can load with each spreadsheet format listed below.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileTypeCatalog.CanLoad, new List<FileType>
	{
		SpreadsheetFileType.Xls,
		SpreadsheetFileType.Xlsx,
		SpreadsheetFileType.Xlsm,
		SpreadsheetFileType.Xlsb,
		SpreadsheetFileType.Csv,
		SpreadsheetFileType.Ods,
		SpreadsheetFileType.Xltx,
		SpreadsheetFileType.Xltm,
		SpreadsheetFileType.Garvira,
		SpreadsheetFileType.Xlam
	});

	protected override void WriteOutput(IConvertibleDocument source, Stream destination, CancellationToken cancellationToken = default(CancellationToken))
	{
		// The cast assumes a mail source, so any other document type throws InvalidCastException
		// here.
		MailMessageSourceBase emailSource = (MailMessageSourceBase)source;
		// The buffer stays open until the workbook has been saved because loading reads from it.
		using (Stream stream = new MemoryStream())
		{
			WriteEmail(emailSource, stream);
			LoadOptions loadOptions = new LoadOptions(LoadFormat.MHtml);
			using (Workbook workbook = LoaderFactory2.LoadCadWithOptions(stream, loadOptions))
			{
				workbook.Save(destination, SaveFormat.Xlsx);
			}
		}
	}

	protected override void WriteOutputPage(IConvertibleDocument source, Stream destination, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		// Only whole-document conversion is handled, so every page request throws
		// NotSupportedException.
		throw new System.NotSupportedException("Saving email to cells by page is not supported");
	}
}
