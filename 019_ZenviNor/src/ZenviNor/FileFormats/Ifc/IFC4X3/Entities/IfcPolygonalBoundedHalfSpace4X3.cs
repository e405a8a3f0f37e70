using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPolygonalBoundedHalfSpace4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcHalfSpaceSolid4X3, IBoundedHalfSpaceShape, IBoundedSpaceEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	/// <summary>position of defining boundary</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAxis2Placement3D4X3 position;
	/// <summary>position of defining boundary</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAxis2Placement3D4X3 Position { get { return position; } set { position = value; } }

	/// <summary>the 2D polygonal bounded surface defining the boundary</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBoundedCurve4X3 polygonalBoundary;
	/// <summary>the 2D polygonal bounded surface defining the boundary</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBoundedCurve4X3 PolygonalBoundary { get { return polygonalBoundary; } set { polygonalBoundary = value; } }

}

}
