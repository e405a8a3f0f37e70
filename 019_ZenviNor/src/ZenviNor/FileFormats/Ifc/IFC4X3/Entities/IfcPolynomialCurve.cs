using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
// IfcPolynomialCurve
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// A polynomial curve is defined by polynomial equations for its coordinate values, given in a local placement.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPolynomialCurve : IfcCurve
{

	#region IfcPolynomialCurve.Position
	private IfcPlacement _position;
	/// <summary>
	/// Definition of the local coordinate system of the polynomial curve.
	/// </summary>
	[IfcMember]
	public IfcPlacement Position
	{
		get => _position;
		set => _position = value;
	}
	#endregion

	#region IfcPolynomialCurve.CoefficientsX
	private IfcCollection<IfcReal> _coefficientsX;
	[IfcMember]
	[IfcItemType(ItemType = typeof(IfcReal))]
	public IfcCollection<IfcReal> CoefficientsX
	{
		get => _coefficientsX;
		set => _coefficientsX = value;
	}
	#endregion

	#region IfcPolynomialCurve.CoefficientsY
	private IfcCollection<IfcReal> _coefficientsY;
	/// <summary>
	/// Coefficients of the polynomial for the Y coordinate.
	/// </summary>
	[IfcMember]
	[IfcItemType(ItemType = typeof(IfcReal))]
	public IfcCollection<IfcReal> CoefficientsY
	{
		get => _coefficientsY;
		set => _coefficientsY = value;
	}
	#endregion

	#region IfcPolynomialCurve.CoefficientsZ
	private IfcCollection<IfcReal> _coefficientsZ;
	/// <summary>
	/// Coefficients of the polynomial for the Z coordinate.
	/// </summary>
	[IfcMember]
	[IfcItemType(ItemType = typeof(IfcReal))]
	public IfcCollection<IfcReal> CoefficientsZ
	{
		get => _coefficientsZ;
		set => _coefficientsZ = value;
	}
	#endregion
}
