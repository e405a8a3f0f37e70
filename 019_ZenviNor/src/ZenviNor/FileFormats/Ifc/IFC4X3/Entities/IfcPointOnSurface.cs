using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
// IfcPointOnSurface
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// A point on a surface defines a point on the surface. The position is constrained by the provided parameter values.
/// 
/// NOTE See curve evaluation for more detail on the parameter values.
/// 
/// HISTORY    The attributes `PointParameterU` and `PointParameterV` are redeclared with the basis type IfcParameterValue in IFC2x Edition 2, where they were of type REAL in IFC2x Edition 1.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPointOnSurface : IfcPoint
{

	#region IfcPointOnSurface.BasisSurface
	private IfcSurface _basisSurface;
	/// <summary>
	/// Surface on which the point is located.
	/// </summary>
	[IfcMember]
	public IfcSurface BasisSurface
	{
		get => _basisSurface;
		set => _basisSurface = value;
	}
	#endregion

	#region IfcPointOnSurface.PointParameterU
	private IfcParameterValue _pointParameterU;
	/// <summary>
	/// Parameter value resulting in a position on the surface in U direction.
	/// 
	/// HISTORY    The attribute is redeclared with type IfcParameterValue in IFC2x Edition 2, whereas it was REAL in IFC2x Edition 1.
	/// </summary>
	[IfcMember]
	public IfcParameterValue PointParameterU
	{
		get => _pointParameterU;
		set => _pointParameterU = value;
	}
	#endregion

	#region IfcPointOnSurface.PointParameterV
	private IfcParameterValue _pointParameterV;
	/// <summary>
	/// Parameter value resulting in a position on the surface in V direction.
	/// 
	/// HISTORY    The attribute is redeclared with type IfcParameterValue in IFC2x Edition 2, whereas it was REAL in IFC2x Edition 1.
	/// </summary>
	[IfcMember]
	public IfcParameterValue PointParameterV
	{
		get => _pointParameterV;
		set => _pointParameterV = value;
	}
	#endregion
}
