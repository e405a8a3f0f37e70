// IfcPolyLoop
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// The polygon loop is made up of points.
/// The last point and the first point are implicitly connected.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPolyLoop : IfcLoop, IPolyLoop, ILoop, ITopologicalItem, IRepresentationItem, IIfcEntity, IDrawingEntity
{
	#region IfcPolyLoop.GetPolygonPoints
	IfcCollection<IPoint> IPolyLoop.GetPolygonPoints()
	{
		return Polygon.Select<IPoint>(point => point);
	}
	#endregion

	#region IfcPolyLoop.Polygon
	private IfcCollection<IfcCartesianPoint> _polygon;
	[IfcMember]
	[IfcItemType(ItemType = typeof(IfcCartesianPoint))]
	public IfcCollection<IfcCartesianPoint> Polygon
	{
		get => _polygon;
		set => _polygon = value;
	}
	#endregion

}
