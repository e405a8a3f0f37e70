/*
 * Wraps a HeaderOptions engine and a grid control, and builds a WorksheetCollection from the
 * engine's worksheets in the constructor. The Worksheets property and GetWorksheetCollection both
 * return that same stored instance, and CalculateFormula passes straight through to the engine.
 */
using Aspose.Cells;
using System.Collections;

namespace Aspose.Cells.GridDesktop.Data
{
    // 
    // Grid workbook represents one spreadsheet workbook shown in the grid control
    //
    public class GridWorkbook
    {
        private HeaderOptions engine;

        private WorksheetCollection worksheets;

        private GridDesktop grid;

        internal Hashtable bindings = new Hashtable();

        internal Hashtable attachments = new Hashtable();

        internal Hashtable cache = new Hashtable();

        internal Hashtable tags = new Hashtable();

        internal GridWorkbook(GridDesktop gridDesktop, HeaderOptions field)
        {
            this.engine = field;
            this.grid = gridDesktop;
            // Must run after engine is assigned because it reads engine.GetWorksheets(); a null
            // field argument would throw a NullReferenceException here.
            this.worksheets = new WorksheetCollection(grid, engine.GetWorksheets());
        }

        internal WorksheetCollection GetWorksheetCollection()
        {
            WorksheetCollection result = worksheets;
            return result;
        }

        internal HeaderOptions GetEngine()
        {
            HeaderOptions result = engine;
            return result;
        }

        //
        // Gets worksheets collection in workbook.
        //
        public WorksheetCollection Worksheets
        {
            get
            {
                WorksheetCollection result = worksheets;
                return result;
            }
        }

        //
        // This function will calculate all the formulas in the workbook
        //
        public void CalculateFormula()
        {
            // Hands the whole recalculation to the engine; this method does nothing with the grid
            // or the worksheet collection.
            engine.CalculateFormula();
        }
    }
}
