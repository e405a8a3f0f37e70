using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPolygonalBoundedHalfSpace4 : IfcHalfSpaceSolid4 , IBoundedHalfSpaceShape, IBoundedSpaceEntity, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity {
#region Properties

private IfcAxis2Placement3D4 position;
[EntityAttribute]
public IfcAxis2Placement3D4 Position {
	get {
		return this.position;
	}
	set {
		this.position = value;
	}
}

private IfcBoundedCurve4 polygonalBoundary;
[EntityAttribute]
public IfcBoundedCurve4 PolygonalBoundary {
	get {
		return this.polygonalBoundary;
	}
	set {
		this.polygonalBoundary = value;
	}
}
#endregion Properties
}
}
