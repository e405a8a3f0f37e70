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
	public class IfcTable : IfcEntityBase
	{
		private string name;
		private IfcCollection<IfcTableRow> rows;
		[CustomAttribute]
		public string Name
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
		[CustomAttribute]
		[CollectionItemTypeAttribute(ItemType = typeof(IfcTableRow))]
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
	} // IfcTable
}
