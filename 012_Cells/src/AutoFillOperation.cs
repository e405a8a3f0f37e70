/*
 * Records an auto-fill on one worksheet so that the fill can be applied and then reverted. The
 * constructor saves every target cell's value and style before anything changes. Begin calls
 * Restore and fills the target from the source range with the stored fill type. End calls Restore
 * and writes the saved values and styles back into the target. Both then reset merges and refresh
 * the grid.
 */
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;
using System.Collections;

internal sealed class AutoFillOperation : WorksheetViewState
{
	private Worksheet worksheet;

	private CellRange sourceRange;

	private CellRange targetRange;

	private ArrayList oldValues;

	private ArrayList oldStyles;

	private GridAutoFillType fillType;

	private AutoFillOperation(Worksheet a, CellRange b, CellRange e, GridAutoFillType g)
	{
		this.oldValues = new ArrayList();
		this.oldStyles = new ArrayList();
		this.worksheet = a;
		this.sourceRange = b;
		this.targetRange = e;
		this.fillType = g;
		// The lists are built in row-major order, which must match the order in which ApplyStyles
		// reads them back in End.
		for (int i = this.targetRange.StartRow; i <= this.targetRange.EndRow; i++)
		{
			for (int j = this.targetRange.StartColumn; j <= this.targetRange.EndColumn; j++)
			{
				this.oldValues.Add(this.worksheet.Cells[i, j].Value);
				this.oldStyles.Add(this.worksheet.Cells[i, j].GetStyle());
			}
		}
		Capture(this.worksheet.GridDesktop, this.worksheet);
	}

	internal static AutoFillOperation Create(Worksheet a, CellRange b, CellRange e, GridAutoFillType g)
	{
		if (a == null)
		{
			return null;
		}
		return new AutoFillOperation(a, b, e, g);
	}

	internal override void Begin()
	{
		this.Restore();
		this.sourceRange.AutoFill(this.targetRange, this.fillType);
		this.worksheet.ResetMerges();
		this.RefreshGrid();
	}

	internal override void End()
	{
		this.Restore();
		this.targetRange.ApplyStyles(this.oldStyles, this.oldValues);
		this.worksheet.ResetMerges();
		this.RefreshGrid();
	}

	internal override bool TryBegin(Worksheet a, int b, int e)
	{
		if (this.worksheet != a)
		{
			return false;
		}
		return b == -1 && e == -1;
	}
}
