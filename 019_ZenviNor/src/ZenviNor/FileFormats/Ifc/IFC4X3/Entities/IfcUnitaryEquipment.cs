using IfcUnitaryEquipmentTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnitaryEquipmentTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcUnitaryEquipment : IfcEnergyConversionDevice
{
	private IfcUnitaryEquipmentTypeEnum? predefinedType;

	[zkb]
	public IfcUnitaryEquipmentTypeEnum? PredefinedType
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
