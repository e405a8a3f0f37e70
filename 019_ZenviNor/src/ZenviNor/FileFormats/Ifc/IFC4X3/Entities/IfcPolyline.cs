// IfcPolyline
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// A bounded curve of straight line segments between consecutive points.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPolyline : IfcBoundedCurve, IPolyline, IBoundedCurve, ICurve, IGeometricItem, IRepresentationItem, IIfcEntity, IDrawingEntity
{
	#region IfcPolyline.GetPoints
	IfcCollection<IPoint> IPolyline.GetPoints()
	{
		return Points.Select<IPoint>(point => point);
	}
	#endregion

	#region IfcPolyline.Points
	private IfcCollection<IfcCartesianPoint> _points;
	/// <summary>
	/// Collection of 2 or more points defining the polyline. Each point must have the same number of dimensions.
	/// </summary>
	[IfcMember]
	[IfcItemType(ItemType = typeof(IfcCartesianPoint))]
	public IfcCollection<IfcCartesianPoint> Points
	{
		get => _points;
		set => _points = value;
	}
	#endregion

}
