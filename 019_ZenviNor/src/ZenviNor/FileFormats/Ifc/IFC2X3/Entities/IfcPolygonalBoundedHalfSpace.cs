using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid, mvq, tey, bzb, uui, IIfcEntity, IDrawingEntity
{
	private IfcAxis2Placement3D position;

	private IfcBoundedCurve polygonalBoundary;

	[zkb]
	public IfcAxis2Placement3D Position
	{
		get
		{
			return position;
		}
		set
		{
			position = value;
		}
	}

	[zkb]
	public IfcBoundedCurve PolygonalBoundary
	{
		get
		{
			return polygonalBoundary;
		}
		set
		{
			polygonalBoundary = value;
		}
	}
}
