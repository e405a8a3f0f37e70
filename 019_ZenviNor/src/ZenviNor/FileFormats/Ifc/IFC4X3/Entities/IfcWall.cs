using IfcWallTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWallTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcWall : IfcBuiltElement
{
	private IfcWallTypeEnum? predefinedType;

	[zkb]
	public IfcWallTypeEnum? PredefinedType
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
