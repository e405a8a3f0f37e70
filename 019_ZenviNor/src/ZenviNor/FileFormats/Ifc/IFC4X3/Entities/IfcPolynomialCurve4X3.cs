using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPolynomialCurve4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCurve4X3
{
	/// <summary>defines the parameter origin of the polynomial curve</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPlacement4X3 position;
	/// <summary>defines the par1 coefficients of the polynomial in x</summary>
	private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3> coefficientsX;
	/// <summary>defines the par1 coefficients of the polynomial in y</summary>
	private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3> coefficientsY;
	/// <summary>defines the par1 coefficients of the polynomial in z</summary>
	private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3> coefficientsZ;
	/// <summary>defines the parameter origin of the polynomial curve</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPlacement4X3 Position { get { return position; } set { position = value; } }

	/// <summary>defines the par1 coefficients of the polynomial in x</summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3))]
	public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3> CoefficientsX { get { return coefficientsX; } set { coefficientsX = value; } }

	/// <summary>defines the par1 coefficients of the polynomial in y</summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3))]
	public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3> CoefficientsY { get { return coefficientsY; } set { coefficientsY = value; } }

	/// <summary>defines the par1 coefficients of the polynomial in z</summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3))]
	public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3> CoefficientsZ { get { return coefficientsZ; } set { coefficientsZ = value; } }

}

}
