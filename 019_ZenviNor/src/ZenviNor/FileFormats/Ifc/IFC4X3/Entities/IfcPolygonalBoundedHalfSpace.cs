// IfcPolygonalBoundedHalfSpace
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// Defines a special kind of IfcHalfSpaceSolid that is bounded by a polygonal boundary.
/// NOTE The polygon curve bounding shall form a closed polygon. If the first point of the boundary curve is different from the last point of the boundary curve, then any downstream usage that closes the curve (e.g. for area calculation) will produce erroneous results.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid, IHalfSpaceSolid, ISolidModel, IGeometricItem, IRepresentationItem, IIfcEntity, IDrawingEntity
{

	#region IfcPolygonalBoundedHalfSpace.Position
	private IfcAxis2Placement3D _position;
	/// <summary>
	/// Position of the polygonal boundary.
	/// </summary>
	[IfcMember]
	public IfcAxis2Placement3D Position
	{
		get => _position;
		set => _position = value;
	}
	#endregion

	#region IfcPolygonalBoundedHalfSpace.PolygonalBoundary
	private IfcBoundedCurve _polygonalBoundary;
	/// <summary>
	/// Closed bounded curve that defines the boundary of the polygon. If the first point of the boundary curve is different from the last point of the boundary curve, then any downstream usage that closes the curve (e.g. for area calculation) will produce erroneous results.
	/// </summary>
	[IfcMember]
	public IfcBoundedCurve PolygonalBoundary
	{
		get => _polygonalBoundary;
		set => _polygonalBoundary = value;
	}
	#endregion
}
