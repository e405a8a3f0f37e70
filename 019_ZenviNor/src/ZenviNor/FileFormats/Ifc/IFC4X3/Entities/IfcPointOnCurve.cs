using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
// IfcPointOnCurve
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// A point on a curve defines a point on the curve. The position is constrained by the provided parameter value. This is different from IfcPointByDistanceExpression, which has a **DistanceAlong** attribute.
/// NOTE See curve evaluation for more detail on the parameter value.
/// HISTORY The attribute `PointParameter` is redeclared with the basis type of IfcParameterValue in IFC2x Edition 2, whereas it was REAL in IFC2x Edition 1.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPointOnCurve : IfcPoint
{

	#region IfcPointOnCurve.BasisCurve
	private IfcCurve _basisCurve;
	/// <summary>
	/// Curve on which the point is located.
	/// </summary>
	[IfcMember]
	public IfcCurve BasisCurve
	{
		get => _basisCurve;
		set => _basisCurve = value;
	}
	#endregion

	#region IfcPointOnCurve.PointParameter
	private IfcParameterValue _pointParameter;
	/// <summary>
	/// Parameter value resulting in a position on the curve.
	/// 
	/// HISTORY The attribute is redeclared with type IfcParameterValue in IFC2x Edition 2, whereas it was REAL in IFC2x Edition 1.
	/// </summary>
	[IfcMember]
	public IfcParameterValue PointParameter
	{
		get => _pointParameter;
		set => _pointParameter = value;
	}
	#endregion
}
