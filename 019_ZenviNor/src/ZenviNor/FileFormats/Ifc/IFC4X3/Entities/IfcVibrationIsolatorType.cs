using IfcVibrationIsolatorTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcVibrationIsolatorTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVibrationIsolatorType : IfcElementComponentType
{
	private IfcVibrationIsolatorTypeEnum? predefinedType;

	[zkb]
	public IfcVibrationIsolatorTypeEnum? PredefinedType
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
