namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRamp : IfcBuildingElement
{

	[significant]
	public IfcRampTypeEnum? PredefinedType { get; set; }
}
