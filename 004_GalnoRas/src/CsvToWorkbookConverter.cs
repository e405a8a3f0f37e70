/*
 * Loads a CSV stream into a workbook through the shared loader, using text load options copied
 * from the CSV options, then auto-fits the rows and columns of the first worksheet. Document info
 * is built from three inherited values.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class CsvToWorkbookConverter : WorkbookProcessor
{
	public override void LoadWorkbook()
	{
		Aspose.Cells.LoadOptions options = CreateLoadOptions((GalnoRas.Conversion.Options.Load.CsvLoadOptions)__n4f9809ebf324683e820f2fc2());
		brsu = LoaderFactory2.LoadCadWithOptions((Stream)__nf535f5d83734048b6c50da68(), options);
		// Only worksheet 0 is auto-fitted, rows before columns.
		brsu.Worksheets[0].AutoFitRows();
		brsu.Worksheets[0].AutoFitColumns();
	}

	[SpecialName]
	public override GalnoRas.Conversion.Contracts.IDocumentInfo GetDocumentInfo()
	{
		return new GalnoRas.Conversion.Contracts.CsvDocumentInfo(brsy(), __nb889c596640aff37eda92552(), __nec4a2e58203853ced1825109());
	}

	private static Aspose.Cells.LoadOptions CreateLoadOptions(GalnoRas.Conversion.Options.Load.CsvLoadOptions csvOptions)
	{
		Aspose.Cells.TxtLoadOptions txtLoadOptions = new Aspose.Cells.TxtLoadOptions(Aspose.Cells.LoadFormat.Csv);
		// A separator of character zero means none was given, so the TxtLoadOptions default
		// separator is kept rather than overwritten.
		if (((int)csvOptions.Separator != 0) ? true : false)
		{
			txtLoadOptions.Separator = csvOptions.Separator;
		}
		txtLoadOptions.IsMultiEncoded = csvOptions.IsMultiEncoded;
		txtLoadOptions.HasFormula = csvOptions.HasFormula;
		txtLoadOptions.ConvertDateTimeData = csvOptions.ConvertDateTimeData;
		txtLoadOptions.ConvertNumericData = csvOptions.ConvertNumericData;
		txtLoadOptions.Encoding = csvOptions.Encoding;
		txtLoadOptions.CheckExcelRestriction = csvOptions.CheckExcelRestriction;
		return txtLoadOptions;
	}
}
