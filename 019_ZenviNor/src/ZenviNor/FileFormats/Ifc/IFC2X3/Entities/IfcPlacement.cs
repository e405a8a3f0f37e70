using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcPlacement : IfcGeometricRepresentationItem, zug, bzb, uui, IIfcEntity, IDrawingEntity
{
	private IfcCartesianPoint location;

	wbz zug.__n9d0a0a5e3355c880ef40084c()
	{
		return Location;
	}

	[zkb]
	public IfcCartesianPoint Location
	{
		get
		{
			return location;
		}
		set
		{
			location = value;
		}
	}
}
