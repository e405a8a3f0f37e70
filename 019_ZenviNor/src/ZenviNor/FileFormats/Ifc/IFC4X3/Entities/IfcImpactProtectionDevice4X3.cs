using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcImpactProtectionDevice4X3 : IfcElementComponent4X3
{
	private IfcImpactProtectionDeviceTypeEnum4X3? predefinedType;

	[EntityAttribute]
	public IfcImpactProtectionDeviceTypeEnum4X3? PredefinedType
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
