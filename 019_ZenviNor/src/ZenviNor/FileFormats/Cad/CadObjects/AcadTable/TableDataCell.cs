/*
 * Groups the data for one table cell: flags, a tooltip, custom data entries, a list of content
 * items, a style cell and content geometry. Every member is a plain get/set pair with no
 * validation. Counts such as RowCount and ColumnCount are stored as given and are not derived from
 * the lists. The constructor fills both lists and both nested objects with fresh empty instances,
 * so callers can add to them without null checks.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
    [ComVisible(false)]
    public class TableDataCell
    {
        private int stateFlag;
        private string tooltip;
        private int customData;
        private List<TableCustomData> customDataCollection;
        private int hasLinkedFlags;
        private int rowCount;
        private int columnCount;
        private int unknownLinkedValue;
        private List<TableDataCellContent> cellContents;
        private CadTableStyleCell cellStyle;
        private int styleId;
        private int unknownFlag;
        private int unknown1;
        private double unknown2;
        private double unknown3;
        private int geometryDataFlags;
        private CellContentGeometry contentGeometry;
        /// <summary>
        /// Each cell gets its own lists and nested objects. If one instance were shared, an edit
        /// made through one cell would also appear in another.
        /// </summary>
        public TableDataCell()
        {
            CustomDataCollection = new List<TableCustomData>();
            CellContents = new List<TableDataCellContent>();
            CellStyle = new CadTableStyleCell();
            ContentGeometry = new CellContentGeometry();
        }
        public int StateFlag { get { return this.stateFlag; } set { this.stateFlag = value; } }
        public string Tooltip { get { return this.tooltip; } set { this.tooltip = value; } }
        public int CustomData { get { return this.customData; } set { this.customData = value; } }
        /// <summary>
        /// The getter returns the live list, not a copy, so changes made through it alter this
        /// cell. The setter replaces the reference outright, so assigning null undoes the non-null
        /// start the constructor gives.
        /// </summary>
        public List<TableCustomData> CustomDataCollection { get { return this.customDataCollection; } set { this.customDataCollection = value; } }
        public int HasLinkedFlags { get { return this.hasLinkedFlags; } set { this.hasLinkedFlags = value; } }
        public int RowCount { get { return this.rowCount; } set { this.rowCount = value; } }
        public int ColumnCount { get { return this.columnCount; } set { this.columnCount = value; } }
        public int UnknownLinkedValue { get { return this.unknownLinkedValue; } set { this.unknownLinkedValue = value; } }
        /// <summary>
        /// Content items are kept in list order. Nothing ties the number of items to RowCount,
        /// ColumnCount or any flag.
        /// </summary>
        public List<TableDataCellContent> CellContents { get { return this.cellContents; } set { this.cellContents = value; } }
        public CadTableStyleCell CellStyle { get { return this.cellStyle; } set { this.cellStyle = value; } }
        public int StyleId { get { return this.styleId; } set { this.styleId = value; } }
        public int UnknownFlag { get { return this.unknownFlag; } set { this.unknownFlag = value; } }
        /// <summary>
        /// The Unknown members carry their values through unchanged, and this class gives them no
        /// meaning.
        /// </summary>
        public int Unknown1 { get { return this.unknown1; } set { this.unknown1 = value; } }
        public double Unknown2 { get { return this.unknown2; } set { this.unknown2 = value; } }
        public double Unknown3 { get { return this.unknown3; } set { this.unknown3 = value; } }
        public int GeometryDataFlags { get { return this.geometryDataFlags; } set { this.geometryDataFlags = value; } }
        public CellContentGeometry ContentGeometry { get { return this.contentGeometry; } set { this.contentGeometry = value; } }
    }
}
