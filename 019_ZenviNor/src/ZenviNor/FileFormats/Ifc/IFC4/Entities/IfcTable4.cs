using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>An IfcTable is an abstraction of any tabular data. Data is represented within the table entity within collections of each column (IfcTableColumn) and within collections of each row (IfcTableRow). Accordingly, each table cell is represented by an intersection of IfcTableColumn and IfcTableRow. This allows tabular data to be referenced from either a column or row level.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcTable4 : IfcEntityBase
	{
		private IfcLabel4 name;
		private IfcCollection<IfcTableRow4> rows;
		private IfcCollection<IfcTableColumn4> columns;
		///<summary>
		///<para>Name of the table, may be used as the name of a schedule in specification documents.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcLabel4 Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		///<summary>
		///<para>Collection of rows for the table.</para>
		///</summary>
		[EntityAttributeAttribute()]
		[TypeReference(TargetType = typeof(IfcTableRow4))]
		public IfcCollection<IfcTableRow4> Rows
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
		///<summary>
		///<para>Collection of columns for the table. Note that columns are created in sequence as represented by each IfcTableColumn within this collection.</para>
		///</summary>
		[EntityAttributeAttribute()]
		[TypeReference(TargetType = typeof(IfcTableColumn4))]
		public IfcCollection<IfcTableColumn4> Columns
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
	}
}
