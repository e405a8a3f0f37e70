/*
 * Steps through the row indexes produced by a cursor from an IMatrixSource and yields the matching
 * Row from the worksheet's row collection. IsReady advances the cursor and must come before
 * GetResult. GetResult fetches the row lazily and caches it for the current step.
 */
using System.Runtime.CompilerServices;

internal sealed class CursorEnumerator : StepBase
{
	[TrackedAttribute]
	private Worksheet2 worksheet;

	[TrackedAttribute]
	private RowCollection2 rows;

	private Cursor cursor;

	private int rowIndex;

	private Row currentRow;

	public CursorEnumerator(Worksheet2 sheet, IMatrixSource source)
	{
		worksheet = sheet;
		rows = sheet.aify();
		cursor = source.mwt(-1, -1, false);
	}

	public CursorEnumerator(Worksheet2 sheet, IMatrixSource source, int startRow, int endRow)
	{
		worksheet = sheet;
		rows = sheet.aify();
		cursor = source.mwu(startRow, endRow, false);
	}

	/// <summary>
	/// With no cursor there are no rows. Otherwise a negative index from ackx ends the walk.
	/// </summary>
	public override bool IsReady()
	{
		if (cursor == null)
		{
			return false;
		}
		// Clearing the cache forces the next GetResult to fetch the row for the new index.
		currentRow = null;
		rowIndex = cursor.ackx();
		return rowIndex > -1;
	}

	[SpecialName]
	public override object GetResult()
	{
		if (currentRow != null)
		{
			return currentRow;
		}
		currentRow = rows.GetCell(rowIndex, true);
		return currentRow;
	}

	public override void Reset()
	{
		if (cursor != null)
		{
			cursor.acky();
		}
	}
}
