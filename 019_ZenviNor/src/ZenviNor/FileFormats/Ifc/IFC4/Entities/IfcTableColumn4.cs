using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>IfcTableColumn is used as a perspective (also referred to as a view) of tabular data in order to identify both the meaning and representation of tabular cell data. In relation to each IfcTableColumn entity, IfcTableRow entities are created in sequence as represented by the Rows attribute of IfcTable.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcTableColumn4 : IfcEntityBase
	{
		private IfcIdentifier4 identifier;
		private IfcLabel4 name;
		private IfcText4 description;
		private IfcUnit4 unit;
		private IfcReference4 referencePath;
		///<summary>
		///<para>Identifier of column (within enclosing IfcTable).</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcIdentifier4 Identifier
		{
			get
			{
				return identifier;
			}
			set
			{
				identifier = value;
			}
		}
		///<summary>
		///<para>Name of column.</para>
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
		///<para>Description of column.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcText4 Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}
		///<summary>
		///<para>Unit assignment for the column.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcUnit4 Unit
		{
			get
			{
				return unit;
			}
			set
			{
				unit = value;
			}
		}
		///<summary>
		///<para>Reference path to enable exchange of cell data as IfcValue.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcReference4 ReferencePath
		{
			get
			{
				return referencePath;
			}
			set
			{
				referencePath = value;
			}
		}
	}
}
