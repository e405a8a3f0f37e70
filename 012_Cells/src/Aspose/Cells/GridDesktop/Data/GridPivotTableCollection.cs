/*
 * Wraps a pivot table list. Adds either pass a source reference and destination through as given
 * or build the reference from a worksheet name and a cell area. Each index read returns a new
 * GridPivotTable over the stored core.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPivotTableCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PivotTableList pivotTableList;

		internal GridPivotTableCollection(PivotTableList list)
		{
			pivotTableList = list;
		}

		public int Add(string sourceData, string destCellName, string tableName)
		{
			return pivotTableList.Add(sourceData, destCellName, tableName);
		}

		/// <summary>
		/// Takes the sheet's name and goes through the name-based overload below.
		/// </summary>
		public int Add(Worksheet sourceSheet, GridCellArea sourceArea, string destCellName, string tableName)
		{
			return Add(sourceSheet.Name, sourceArea, destCellName, tableName);
		}

		/// <summary>
		/// Builds a reference of the form 'name'!start:end, where CellNameParser names the start
		/// and end cells from the area's corners; a sheet called Data gives 'Data'! followed by the
		/// two cell names. Here the destination is given by row and column.
		/// </summary>
		public int Add(string worksheetname, GridCellArea sourceArea, int destRow, int destCol, string tableName)
		{
			string text = "'" + worksheetname + "'!" + CellNameParser.GetCellName(sourceArea.StartRow, sourceArea.StartColumn) + ":" + CellNameParser.GetCellName(sourceArea.EndRow, sourceArea.EndColumn);
			return pivotTableList.Add(text, destRow, destCol, tableName);
		}

		/// <summary>
		/// Builds the same reference, but the destination is given as a cell name.
		/// </summary>
		public int Add(string worksheetname, GridCellArea sourceArea, string destCellName, string tableName)
		{
			string text = "'" + worksheetname + "'!" + CellNameParser.GetCellName(sourceArea.StartRow, sourceArea.StartColumn) + ":" + CellNameParser.GetCellName(sourceArea.EndRow, sourceArea.EndColumn);
			return pivotTableList.Add(text, destCellName, tableName);
		}

		public void Clear()
		{
			pivotTableList.Clear();
		}

		public void RemoveAt(int index)
		{
			pivotTableList.RemoveAt(index);
		}

		public void RemoveAt(int index, bool keepData)
		{
			pivotTableList.RemoveAt(index, keepData);
		}

		public GridPivotTable this[int index] => new GridPivotTable(pivotTableList[index]);

        public int Count => pivotTableList.Count;
    }
}
