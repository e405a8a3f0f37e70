using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.EntityBase;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Utils;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTable : IfcEntityBase
	{
		private IfcLabel name;

		private IfcCollection<IfcTableRow> rows;

		private IfcCollection<IfcTableColumn> columns;

		[IfcProperty]
		public IfcLabel Name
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

		[IfcProperty]
		[IfcCollectionItem(ItemType = typeof(IfcTableRow))]
		public IfcCollection<IfcTableRow> Rows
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

		[IfcProperty]
		[IfcCollectionItem(ItemType = typeof(IfcTableColumn))]
		public IfcCollection<IfcTableColumn> Columns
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
