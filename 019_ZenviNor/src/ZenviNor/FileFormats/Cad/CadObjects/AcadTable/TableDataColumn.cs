/*
 * Holds the settings of one table column: a name, custom data entries, a style cell, a style id
 * and a width, all kept as unchecked get/set pairs.
 */
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
    [ComVisible(false)]
    public class TableDataColumn
    {
        private string columnName;
        private int customData;
        private List<TableCustomData> customDataCollection;
        private CadTableStyleCell cellStyle;
        private int styleId;
        private double width;
        /// <summary>
        /// Each column gets its own CellStyle and list, so neither starts null or is shared with
        /// another column. ColumnName stays null until it is set.
        /// </summary>
        public TableDataColumn()
        {
            CellStyle = new CadTableStyleCell();
            CustomDataCollection = new List<TableCustomData>();
        }
        public string ColumnName { get { return this.columnName; } set { this.columnName = value; } }
        public int CustomData { get { return this.customData; } set { this.customData = value; } }
        public List<TableCustomData> CustomDataCollection { get { return this.customDataCollection; } set { this.customDataCollection = value; } }
        public CadTableStyleCell CellStyle { get { return this.cellStyle; } set { this.cellStyle = value; } }
        public int StyleId { get { return this.styleId; } set { this.styleId = value; } }
        /// <summary>
        /// Width is stored as given, and zero or negative values are not rejected.
        /// </summary>
        public double Width { get { return this.width; } set { this.width = value; } }
    }
}
