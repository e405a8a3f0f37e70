using IfcVehicleTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcVehicleTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVehicle : IfcTransportationDevice
{
	private IfcVehicleTypeEnum? predefinedType;

	[zkb]
	public IfcVehicleTypeEnum? PredefinedType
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
