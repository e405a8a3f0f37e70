using IfcVoidingFeatureTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcVoidingFeatureTypeEnum;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVoidingFeature : IfcFeatureElementSubtraction
{
	private IfcVoidingFeatureTypeEnum? predefinedType;

	[zkb]
	public IfcVoidingFeatureTypeEnum? PredefinedType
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
