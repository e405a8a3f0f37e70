using IfcVibrationDamperTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcVibrationDamperTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVibrationDamperType : IfcElementComponentType
{
	private IfcVibrationDamperTypeEnum? predefinedType;

	[zkb]
	public IfcVibrationDamperTypeEnum? PredefinedType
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
