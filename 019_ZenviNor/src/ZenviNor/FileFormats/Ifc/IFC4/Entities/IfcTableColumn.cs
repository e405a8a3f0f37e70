using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.EntityBase;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Utils;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTableColumn : IfcEntityBase
	{
		private IfcIdentifier identifier;

		private IfcLabel name;

		private IfcText description;

		private IfcUnit unit;

		private IfcReference referencePath;

		[IfcProperty]
		public IfcIdentifier Identifier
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
		public IfcText Description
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

		[IfcProperty]
		public IfcUnit Unit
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

		[IfcProperty]
		public IfcReference ReferencePath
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
