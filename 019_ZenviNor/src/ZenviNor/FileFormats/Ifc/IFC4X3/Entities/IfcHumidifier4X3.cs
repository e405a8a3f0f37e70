using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcHumidifier4X3 : IfcEnergyConversionDevice4X3
{
	private IfcHumidifierTypeEnum4X3? predefinedType;

	[EntityAttribute]
	public IfcHumidifierTypeEnum4X3? PredefinedType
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
