internal sealed partial class TxtSpreadsheetSaver : ConversionJob
{
	/// <summary>
	/// Built by ConversionJob.PairFileTypes from the types that TxtLoadConverter.CanLoad lists and
	/// the ten spreadsheet targets below.
	/// </summary>
	public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(TxtLoadConverter.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[10]
	{
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xls,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsx,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsm,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsb,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Csv,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Ods,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xltx,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xltm,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Garvira,
		GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlam
	});

	/// <summary>
	/// Loads the text content as a space-separated CSV workbook, then saves it to the output with
	/// the options that GetSaveOptions picks for that workbook. The using block disposes the
	/// workbook once the save returns.
	/// </summary>
	protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		Aspose.Cells.TxtLoadOptions options = new Aspose.Cells.TxtLoadOptions(Aspose.Cells.LoadFormat.Csv);
		// A space is the field separator, so each space-separated token on a line is read into its
		// own cell.
		options.Separator = ' ';
		using (Aspose.Cells.Workbook workbook = LoaderFactory2.LoadCadWithOptions((System.IO.Stream)document.Content(), options))
		{
			workbook.Save(output, GetSaveOptions(workbook));
		}
	}

	/// <summary>
	/// Page-by-page output always throws NotSupportedException, so only whole-document conversion
	/// through WriteOutput works for text input.
	/// </summary>
	protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int page, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		throw new System.NotSupportedException("Saving txt page by page is not supported");
	}
}
