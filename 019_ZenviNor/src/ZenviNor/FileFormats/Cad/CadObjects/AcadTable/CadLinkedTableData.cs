/*
 * Holds a table's content as lists of columns and rows, plus a count of cells that hold field
 * references. The lists start empty and the count starts at zero, the default for an int field.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable.TableSubObjects;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
	[ComVisible(false)]
	public class CadLinkedTableData
	{
		private List<TableDataColumn> columns;
		private List<TableDataRow> rows;
		/// <summary>
		/// Set only through its property and never computed from Rows, so its value is whatever the
		/// caller assigns.
		/// </summary>
		private int numberOfCellThatContainsFieldRefs;
		public CadLinkedTableData()
		{
			Columns = new List<TableDataColumn>();
			Rows = new List<TableDataRow>();
		}
		public List<TableDataColumn> Columns
		{
			get
			{
				return columns;
			}
			set
			{
				columns = value;
			}
		}
		public List<TableDataRow> Rows
		{
			get
			{
				return rows;
			}
			set
			{
				rows = value;
			}
		}
		public int NumberOfCellThatContainsFieldRefs
		{
			get
			{
				return numberOfCellThatContainsFieldRefs;
			}
			set
			{
				numberOfCellThatContainsFieldRefs = value;
			}
		}
	}
}
