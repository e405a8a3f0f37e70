/*
 * Builds a read-only list with one SpreadsheetWorksheet per native worksheet, in native index
 * order. Every entry shares the same content and strategy registry, and the list is filled once at
 * construction.
 */
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
	/// <summary>
	/// Worksheets collection
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class SpreadsheetWorksheetCollection : ReadOnlyListBase<SpreadsheetWorksheet>
	{
		internal SpreadsheetWorksheetCollection(SpreadsheetContent content, Aspose.Cells.WorksheetCollection worksheets, WatermarkStrategyRegistry<WatermarkKind> registry)
		{
			for (int i = 0; i < worksheets.Count; i++)
			{
				GetItems().Add(new SpreadsheetWorksheet(content, registry, worksheets[i]));
			}
		}
	}
}
