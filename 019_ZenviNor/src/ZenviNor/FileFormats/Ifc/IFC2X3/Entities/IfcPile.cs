using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPile : IfcBuildingElement
{
	private IfcPileTypeEnum? predefinedType;

	private IfcPileConstructionEnum? constructionType;

	[zkb]
	public IfcPileTypeEnum? PredefinedType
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

	[zkb]
	public IfcPileConstructionEnum? ConstructionType
	{
		get
		{
			return constructionType;
		}
		set
		{
			constructionType = value;
		}
	}
}
