using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPolyline4 : IfcBoundedCurve4 , IIfcCollectionHolder3, ICurveEntity, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity {
#region IIfcCollectionHolder3 Interface Impl

IfcCollection<IValueSeries> IIfcCollectionHolder3.GetItems() => Points.Select<IValueSeries>(a => a); 
#endregion
#region Properties

private IfcCollection<IfcCartesianPoint4> points;
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcCartesianPoint4))]
public IfcCollection<IfcCartesianPoint4> Points {
	get {
		return this.points;
	}
	set {
		this.points = value;
	}
}
#endregion Properties
}
}
