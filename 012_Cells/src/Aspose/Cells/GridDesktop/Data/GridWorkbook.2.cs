/*
 * Pairs a grid control with a calculation-engine workbook and exposes a single worksheet
 * collection built over the engine's worksheets. Formula recalculation is passed straight through
 * to the engine.
 */
using System.Collections;
using Aspose.Cells.GridDesktop.Data;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridWorkbook
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Workbook workbook;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WorksheetCollection worksheets;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GridDesktop grid;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Hashtable ObjectTable = new Hashtable();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Hashtable ValueTable = new Hashtable();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Hashtable KeyTable = new Hashtable();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Hashtable LinkTable = new Hashtable();

		public WorksheetCollection Worksheets
		{
			get
			{
				return worksheets;
			}
		}

		internal GridWorkbook(GridDesktop gridDesktop, Workbook engine)
		{
			workbook = engine;
			grid = gridDesktop;
			// This is built once here, so Worksheets and GetWorksheets both return this same
			// instance for the object's lifetime.
			worksheets = new WorksheetCollection(grid, workbook.GetWorksheets());
		}

		internal WorksheetCollection GetWorksheets()
		{
			return worksheets;
		}

		internal Workbook GetWorkbookEngine()
		{
			return workbook;
		}

		public void CalculateFormula()
		{
			// Recalculation runs entirely in the engine workbook, and the grid and worksheet
			// wrappers are not touched here.
			workbook.CalculateWithoutChain();
		}
	}
}
