using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPolyLoop4 : IfcLoop4 , IPolyLoopPoints, GeometryData3, ITopologicalItem, IIfcRepresentable, IIfcEntity, IDrawingEntity {
#region IPolyLoopPoints Interface Impl

IfcCollection<IValueSeries> IPolyLoopPoints.GetEntities() => Polygon.Select<IValueSeries>(a => a); 
#endregion
#region Properties

private IfcCollection<IfcCartesianPoint4> polygon;
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcCartesianPoint4))]
public IfcCollection<IfcCartesianPoint4> Polygon {
	get {
		return this.polygon;
	}
	set {
		this.polygon = value;
	}
}
#endregion Properties
}
}
