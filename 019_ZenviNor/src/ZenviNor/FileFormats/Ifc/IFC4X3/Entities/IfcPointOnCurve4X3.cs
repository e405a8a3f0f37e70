using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPointOnCurve4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPoint4X3
{
	/// <summary>curve to locate the point</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCurve4X3 basisCurve;
	/// <summary>curve to locate the point</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCurve4X3 BasisCurve { get { return basisCurve; } set { basisCurve = value; } }

	/// <summary>parameter value defining the position&#xA;</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3 pointParameter;
	/// <summary>parameter value defining the position&#xA;</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3 PointParameter { get { return pointParameter; } set { pointParameter = value; } }

}

}
