/*
 * Wraps a native RangeItemCollection of pivot tables. The Add overloads build a source-range
 * reference from StringPool pieces, the sheet name, and the start and end corners formatted by
 * DateConverter3.bbyy. They pass it to AddByAddress with a destination cell name, or to AddToSheet
 * with a destination row and column. The indexer creates a new GridPivotTable on each read.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data;

public class GridPivotTableCollection
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RangeItemCollection pivotTables;

	internal GridPivotTableCollection(RangeItemCollection pivotTables)
	{
		this.pivotTables = pivotTables;
	}

	public int Add(string sourceData, string destCellName, string tableName)
	{
		return pivotTables.AddByAddress(sourceData, destCellName, tableName);
	}

	/// <summary>
	/// Uses only the sheet's Name, so it shares the string-building path of the cell-name overload.
	/// </summary>
	public int Add(Worksheet sourceSheet, GridCellArea sourceArea, string destCellName, string tableName)
	{
		return Add(sourceSheet.Name, sourceArea, destCellName, tableName);
	}

	public int Add(string worksheetname, GridCellArea sourceArea, int destRow, int destCol, string tableName)
	{
		string text = StringPool.Lookup(-187750150) + worksheetname + StringPool.Lookup(-187720210) + DateConverter3.bbyy(sourceArea.StartRow, sourceArea.StartColumn) + StringPool.Lookup(-187745934) + DateConverter3.bbyy(sourceArea.EndRow, sourceArea.EndColumn);
		return pivotTables.AddToSheet(text, destRow, destCol, tableName);
	}

	public int Add(string worksheetname, GridCellArea sourceArea, string destCellName, string tableName)
	{
		string text = StringPool.Lookup(-187750150) + worksheetname + StringPool.Lookup(-187720210) + DateConverter3.bbyy(sourceArea.StartRow, sourceArea.StartColumn) + StringPool.Lookup(-187745934) + DateConverter3.bbyy(sourceArea.EndRow, sourceArea.EndColumn);
		return pivotTables.AddByAddress(text, destCellName, tableName);
	}

	public void Clear()
	{
		pivotTables.RemoveAll();
	}

	public void RemoveAt(int index)
	{
		pivotTables.RemoveItemAt(index);
	}

	/// <summary>
	/// keepData is forwarded to RemoveItemAtWithDispose, while the one-argument RemoveAt calls
	/// RemoveItemAt instead.
	/// </summary>
	public void RemoveAt(int index, bool keepData)
	{
		pivotTables.RemoveItemAtWithDispose(index, keepData);
	}

	public GridPivotTable this[int index] => new GridPivotTable(pivotTables[index]);

	public int Count => pivotTables.Count;
}
