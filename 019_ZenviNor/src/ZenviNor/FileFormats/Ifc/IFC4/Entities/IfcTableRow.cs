using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.EntityBase;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Utils;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTableRow : IfcEntityBase
	{
		private IfcCollection<IfcValue> rowCells;

		private IfcBoolean isHeading;

		[IfcProperty]
		[IfcCollectionItem(ItemType = typeof(IfcValue))]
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

		[IfcProperty]
		public IfcBoolean IsHeading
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
