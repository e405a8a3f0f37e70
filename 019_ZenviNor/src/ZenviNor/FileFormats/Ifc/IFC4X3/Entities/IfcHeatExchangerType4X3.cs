using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcHeatExchangerType4X3 : IfcEnergyConversionDeviceType4X3
{
	private IfcHeatExchangerTypeEnum4X3? predefinedType;

	[EntityAttribute]
	public IfcHeatExchangerTypeEnum4X3? PredefinedType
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
