using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>IfcTableRow is a perspective (also known as a view) of tabular data in order to distinguish between row data that is informative of cell content and row data that is identified as a heading.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcTableRow4 : IfcEntityBase
	{
		private IfcCollection<IfcValue4> rowCells;
		private IfcBoolean4 isHeading;
		///<summary>
		///<para>Row cell content that, when representing a grouping of heading content, describes the label with which to reference a collection of IfcTableColumn entities. Conversely, when representing informative content, represents cell content of which is indexed using the row index of table and IfcTableColumn entities themselves. The IsHeading attribute is used as the method to distinguish between row levels.</para>
		///</summary>
		[EntityAttributeAttribute()]
		[TypeReference(TargetType = typeof(IfcValue4))]
		public IfcCollection<IfcValue4> RowCells
		{
			get
			{
				return rowCells;
			}
			set
			{
				rowCells = value;
			}
		}
		///<summary>
		///<para>Flag to indicate whether or not row is considered as a heading (TRUE) or as a totalization row (FALSE).</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcBoolean4 IsHeading
		{
			get
			{
				return isHeading;
			}
			set
			{
				isHeading = value;
			}
		}
	}
}
