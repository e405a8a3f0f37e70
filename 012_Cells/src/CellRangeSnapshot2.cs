/*
 * Saves the values and styles of a target range so that a paste between two ranges can be replayed
 * or undone. The constructor reads the target cells row by row, left to right, and then calls
 * Capture on the grid. Begin restores the view, calls PasteRange on the source with the target and
 * resets merges. End pastes the target back over the source range and then writes the saved styles
 * and values back cell by cell.
 */
using System.Collections;
using Aspose.Cells.GridDesktop;

internal sealed class CellRangeSnapshot2 : WorksheetViewState
{
	private Worksheet worksheet;
	private CellRange sourceRange;
	private CellRange targetRange;
	private ArrayList values = new ArrayList();
	private ArrayList styles = new ArrayList();

	private CellRangeSnapshot2(Worksheet worksheet, CellRange sourceRange, CellRange targetRange)
	{
		this.worksheet = worksheet;
		this.sourceRange = sourceRange;
		this.targetRange = targetRange;
		for (int row = this.targetRange.StartRow; row <= this.targetRange.EndRow; row++)
		{
			for (int column = this.targetRange.StartColumn; column <= this.targetRange.EndColumn; column++)
			{
				values.Add(this.worksheet.Cells[row, column].Value);
				styles.Add(this.worksheet.Cells[row, column].GetStyle());
			}
		}
		Capture(this.worksheet.GridDesktop, this.worksheet);
	}

	internal static CellRangeSnapshot2 Create(Worksheet worksheet, CellRange sourceRange, CellRange targetRange)
	{
		// Returns null for a null worksheet instead of throwing.
		if (worksheet == null)
			return null;
		return new CellRangeSnapshot2(worksheet, sourceRange, targetRange);
	}

	internal override void Begin()
	{
		Restore();
		sourceRange.PasteRange(worksheet, targetRange);
		worksheet.ResetMerges();
		RefreshGrid();
	}

	internal override void End()
	{
		Restore();
		targetRange.PasteRange(sourceRange.Worksheet, sourceRange);
		// The index follows the same row-major order as the constructor, so styles[index] and
		// values[index] belong to this cell. Changing either loop's order breaks that pairing.
		int index = 0;
		for (int row = targetRange.StartRow; row <= targetRange.EndRow; row++)
		{
			for (int column = targetRange.StartColumn; column <= targetRange.EndColumn; column++)
			{
				worksheet.Cells[row, column].SetStyle((Style)styles[index]);
				worksheet.SetCellValue2(row, column, values[index]);
				index++;
			}
		}
		worksheet.ResetMerges();
		RefreshGrid();
	}

	internal override bool TryBegin(Worksheet sheet, int row, int column)
	{
		if (worksheet != sheet)
			return false;
		// Matches only this snapshot's worksheet with the sentinel position row -1, column -1.
		return row == -1 && column == -1;
	}
}
