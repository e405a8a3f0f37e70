using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using ZenviNor.FileFormats.IFC.IFC2X3;
	using ZenviNor;
	using ZenviNor.FileFormats.Ifc;
	using ZenviNor.FileFormats.Ifc.IFC2X3;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;

	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTableRow : IfcEntityBase
	{
		private IfcCollection<IfcValue> rowCells;
		private bool isHeading;
		[CustomAttribute]
		[CollectionItemTypeAttribute(ItemType = typeof(IfcValue))]
		public IfcCollection<IfcValue> RowCells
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
		[CustomAttribute]
		public bool IsHeading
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
		private bool IsRowOf(IfcTable table)
		{
			return table.Rows.Equals(this);
		}
	} // IfcTableRow
}
