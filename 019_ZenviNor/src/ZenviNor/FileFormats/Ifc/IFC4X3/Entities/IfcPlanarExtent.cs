using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
// IfcPlanarExtent
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// Extent of a planar area along the two axes of a two-dimensional coordinate system, independently of its position.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPlanarExtent : IfcGeometricRepresentationItem, IPlanarExtent, IGeometricItem, IRepresentationItem, IIfcEntity, IDrawingEntity
{
	#region IfcPlanarExtent.GetSizeInX
	double IPlanarExtent.GetSizeInX()
	{
		return SizeInX.Value;
	}
	#endregion

	#region IfcPlanarExtent.GetSizeInY
	double IPlanarExtent.GetSizeInY()
	{
		return SizeInY.Value;
	}
	#endregion

	#region IfcPlanarExtent.SizeInX
	private IfcLengthMeasure _sizeInX;
	/// <summary>
	/// Size in x direction in the local object coordinate system.
	/// </summary>
	[IfcMember]
	public IfcLengthMeasure SizeInX
	{
		get => _sizeInX;
		set => _sizeInX = value;
	}
	#endregion

	#region IfcPlanarExtent.SizeInY
	private IfcLengthMeasure _sizeInY;
	/// <summary>
	/// Size in y direction in the local object coordinate system.
	/// </summary>
	[IfcMember]
	public IfcLengthMeasure SizeInY
	{
		get => _sizeInY;
		set => _sizeInY = value;
	}
	#endregion
}
