using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPolyLoop : IfcLoop, ymd, mcv, mse, uui, IIfcEntity, IDrawingEntity
{
	private IfcCollection<IfcCartesianPoint> polygon;

	IfcCollection<wbz> ymd.__na7d224642ef99338afdbcb1f()
	{
		IfcCollection<IfcCartesianPoint> ifcCollection = Polygon;
		return ifcCollection.Select<wbz>(point => point);
	}

	[zkb]
	[yzj(fsyq = typeof(IfcCartesianPoint))]
	public IfcCollection<IfcCartesianPoint> Polygon
	{
		get
		{
			return polygon;
		}
		set
		{
			polygon = value;
		}
	}
}
