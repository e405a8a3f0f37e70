/*
 * Holds one row of table data as plain mutable state: its cells, a cell style, a style id, a
 * height and custom data. The constructor fills the three reference-typed members with fresh empty
 * objects, so a new row can be filled by adding to Cells and CustomDataCollection without null
 * checks. The integer and double members start at zero.
 */
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
    [ComVisible(false)]
    public class TableDataRow
    {
        private int customData;
        private List<TableCustomData> customDataCollection;
        private CadTableStyleCell cellStyle;
        private int styleId;
        private double height;
        private List<TableDataCell> cells;

        /// <summary>
        /// Each new row gets its own list and style instances, so rows never share them unless a
        /// caller assigns the same object through a setter.
        /// </summary>
        public TableDataRow()
        {
            CustomDataCollection = new List<TableCustomData>();
            CellStyle = new CadTableStyleCell();
            Cells = new List<TableDataCell>();
        }

        public int CustomData
        {
            get
            {
                return this.customData;
            }
            set
            {
                customData = value;
            }
        }
        public List<TableCustomData> CustomDataCollection
        {
            get
            {
                return this.customDataCollection;
            }
            set
            {
                customDataCollection = value;
            }
        }
        public CadTableStyleCell CellStyle
        {
            get
            {
                return this.cellStyle;
            }
            set
            {
                cellStyle = value;
            }
        }
        public int StyleId
        {
            get
            {
                return this.styleId;
            }
            set
            {
                styleId = value;
            }
        }
        /// <summary>
        /// There is no range check, so a zero or negative height is stored as given.
        /// </summary>
        public double Height
        {
            get
            {
                return this.height;
            }
            set
            {
                height = value;
            }
        }
        public List<TableDataCell> Cells
        {
            get
            {
                return this.cells;
            }
            set
            {
                cells = value;
            }
        }

    }
}
