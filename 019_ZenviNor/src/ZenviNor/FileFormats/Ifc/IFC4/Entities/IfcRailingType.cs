namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRailingType : IfcBuildingElementType
{

	/// <summary>
	/// Identifies the predefined types of a railing element from which the type required may be set.
	/// </summary>
	[significant]
	public IfcRailingTypeEnum? PredefinedType { get; set; }
}
