using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcHumidifierType2X3 : IfcEnergyConversionDeviceType2X3
{
	private IfcHumidifierTypeEnum2X3? predefinedType;

	[EntityAttribute]
	public IfcHumidifierTypeEnum2X3? PredefinedType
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
