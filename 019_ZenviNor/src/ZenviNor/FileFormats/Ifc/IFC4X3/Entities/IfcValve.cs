using IfcValveTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValveTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcValve : IfcFlowController
{
	private IfcValveTypeEnum? predefinedType;

	[zkb]
	public IfcValveTypeEnum? PredefinedType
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
