using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPolyline : IfcBoundedCurve, wbi, khh, vpf, bzb, uui, IIfcEntity, IDrawingEntity
{
	private IfcCollection<IfcCartesianPoint> points;

	IfcCollection<wbz> wbi.__nc9868b42bb949a3322ea9a5c()
	{
		IfcCollection<IfcCartesianPoint> ifcCollection = Points;
		return ifcCollection.Select<wbz>(point => point);
	}

	[zkb]
	[yzj(fsyq = typeof(IfcCartesianPoint))]
	public IfcCollection<IfcCartesianPoint> Points
	{
		get
		{
			return points;
		}
		set
		{
			points = value;
		}
	}
}
