using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPointOnSurface4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPoint4X3
{
	/// <summary>surface for locating the point</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSurface4X3 basisSurface;
	/// <summary>surface for locating the point</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSurface4X3 BasisSurface { get { return basisSurface; } set { basisSurface = value; } }

	/// <summary>parameter in u direction defining the position&#xA;</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3 pointParameterU;
	/// <summary>parameter in u direction defining the position&#xA;</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3 PointParameterU { get { return pointParameterU; } set { pointParameterU = value; } }

	/// <summary>parameter in v direction defining the position&#xA;</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3 pointParameterV;
	/// <summary>parameter in v direction defining the position&#xA;</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3 PointParameterV { get { return pointParameterV; } set { pointParameterV = value; } }

}

}
