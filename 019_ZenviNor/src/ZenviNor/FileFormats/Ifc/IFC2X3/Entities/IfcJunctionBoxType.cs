using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.EntityAttributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SPFReader;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcJunctionBoxType : IfcFlowFittingType
	{
		
		private IfcJunctionBoxTypeEnum? _predefinedType;
		
		[EntityAttributeAttribute]
		public IfcJunctionBoxTypeEnum? PredefinedType
		{
			get
			{
				return _predefinedType;
			}
			set
			{
				_predefinedType = value;
			}
		}
	}
} 
