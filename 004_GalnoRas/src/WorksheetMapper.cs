using Aspose.Cells;
using GalnoRas.Metadata.Formats.Document;

/// <summary>Service for converting native Excel metadata into the unified Sheet metadata format.</summary>
internal sealed class WorksheetMapper
{
	public SpreadsheetSheet ToSheet(Worksheet s)
	{
		SpreadsheetSheet result = new SpreadsheetSheet();
		result.SetName(s.Name);
		// Worksheet indexes start at 0 and sheet numbers start at 1, so index 0 becomes sheet 1.
		result.SetNumber(s.Index + 1);
		return result;
	}
}
