namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRampFlight : IfcBuildingElement
{

	/// <summary>
	/// Identifies predefined types of a ramp flight element from which the type required may be set.
	/// </summary>
	[significant]
	public IfcRampFlightTypeEnum? PredefinedType { get; set; }
}
