using IfcUnitaryControlElementTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnitaryControlElementTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcUnitaryControlElement : IfcDistributionControlElement
{
	private IfcUnitaryControlElementTypeEnum? predefinedType;

	[zkb]
	public IfcUnitaryControlElementTypeEnum? PredefinedType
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
