/*
 * Computes document statistics for a workbook. Word and character counts are read from its
 * built-in document properties.
 */
using Aspose.Cells;
using GalnoRas.Metadata.Formats.Document;

internal sealed class WorkbookStatistics : DocumentStatisticsProvider2
{
	private readonly WorkbookDocument2 document;

	public WorkbookStatistics(WorkbookDocument2 document)
	{
		this.document = document;
	}

	protected override DocumentStatistics ComputeStatistics()
	{
		Workbook workbook = document.GetValue();
		int words = workbook.BuiltInDocumentProperties.Words;
		// The page count is the number of worksheets, so a workbook with three sheets reports
		// three pages, however much each sheet holds.
		int count = workbook.Worksheets.Count;
		int characters = workbook.BuiltInDocumentProperties.Characters;
		DocumentStatistics statistics = new DocumentStatistics();
		statistics.SetWordCount(words);
		statistics.SetPageCount(count);
		statistics.SetCharacterCount(characters);
		return statistics;
	}
}
