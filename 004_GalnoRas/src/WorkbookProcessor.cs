/*
 * Whole-workbook operations on the Aspose.Cells Workbook returned by brsy(): counting worksheets,
 * unhiding every sheet, and drawing thin borders around every sheet's display range.
 */
using System.Linq;
using Aspose.Cells;

abstract class WorkbookProcessor : ArchiveDocumentBase<Workbook>
{
	[System.Runtime.CompilerServices.SpecialName]
	public override int GetWorksheetCount()
	{
		// The predicate accepts every sheet, so this equals Worksheets.Count.
		var count = brsy().Worksheets.Count(z =>
		{
			return true;
		});
		return count;
	}

	public void MakeAllSheetsVisible()
	{
		var collection = brsy().Worksheets;
		foreach (var worksheet in collection)
		{
			worksheet.IsVisible = true;
		}
	}

	public void ApplyBordersToAllSheets()
	{
		var workbook = brsy();

		// One style object with thin lines on all four sides is shared by every sheet.
		var ng = workbook.CreateStyle();
		ng.Borders[BorderType.BottomBorder].LineStyle = CellBorderType.Thin;
		ng.Borders[BorderType.LeftBorder].LineStyle = CellBorderType.Thin;
		ng.Borders[BorderType.RightBorder].LineStyle = CellBorderType.Thin;
		ng.Borders[BorderType.TopBorder].LineStyle = CellBorderType.Thin;

		foreach (var item in workbook.Worksheets)
		{
			var range = item.Cells.MaxDisplayRange;
			// Only the Borders flag is set, so the cells' other style settings stay as they are.
			var flags = new StyleFlag
			{
				Borders = true
			};
			// Sheets whose MaxDisplayRange is null are skipped.
			range?.ApplyStyle(ng, flags);
		}
	}
}
