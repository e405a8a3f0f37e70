using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPipeSegmentType : IfcFlowSegmentType
{
	private IfcPipeSegmentTypeEnum? predefinedType;

	[zkb]
	public IfcPipeSegmentTypeEnum? PredefinedType
	{
		get
		{
			return predefinedType;
		}
		set
		{
			predefinedType = value;
		}
	}
}
