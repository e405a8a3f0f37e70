using IfcVirtualElementTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcVirtualElementTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVirtualElement : IfcElement
{
	private IfcVirtualElementTypeEnum? predefinedType;

	[zkb]
	public IfcVirtualElementTypeEnum? PredefinedType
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
