using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
// IfcPointByDistanceExpression
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// A point defined by a distance along a basis curve and optional offsets from it.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPointByDistanceExpression : IfcPoint
{

	#region IfcPointByDistanceExpression.DistanceAlong
	private IfcCurveMeasureSelect _distanceAlong;
	/// <summary>
	/// Distance measured along the basis curve from its origin.
	/// </summary>
	[IfcMember]
	public IfcCurveMeasureSelect DistanceAlong
	{
		get => _distanceAlong;
		set => _distanceAlong = value;
	}
	#endregion

	#region IfcPointByDistanceExpression.OffsetLateral
	private IfcLengthMeasure _offsetLateral;
	/// <summary>
	/// The amount by which the point is offset from the curve in the lateral component.
	/// </summary>
	[IfcMember]
	public IfcLengthMeasure OffsetLateral
	{
		get => _offsetLateral;
		set => _offsetLateral = value;
	}
	#endregion

	#region IfcPointByDistanceExpression.OffsetVertical
	private IfcLengthMeasure _offsetVertical;
	/// <summary>
	/// The amount by which the point is offset from the curve in the vertical component.
	/// </summary>
	[IfcMember]
	public IfcLengthMeasure OffsetVertical
	{
		get => _offsetVertical;
		set => _offsetVertical = value;
	}
	#endregion

	#region IfcPointByDistanceExpression.OffsetLongitudinal
	private IfcLengthMeasure _offsetLongitudinal;
	/// <summary>
	/// The amount by which the point is offset from the curve in the tangential component.
	/// </summary>
	[IfcMember]
	public IfcLengthMeasure OffsetLongitudinal
	{
		get => _offsetLongitudinal;
		set => _offsetLongitudinal = value;
	}
	#endregion

	#region IfcPointByDistanceExpression.BasisCurve
	private IfcCurve _basisCurve;
	/// <summary>
	/// Curve along which the distance is measured.
	/// </summary>
	[IfcMember]
	public IfcCurve BasisCurve
	{
		get => _basisCurve;
		set => _basisCurve = value;
	}
	#endregion
}
