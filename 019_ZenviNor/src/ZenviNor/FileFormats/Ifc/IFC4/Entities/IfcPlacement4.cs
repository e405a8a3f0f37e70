using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public abstract class IfcPlacement4 : IfcGeometricRepresentationItem4 , IUnitEntity, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity {
#region IUnitEntity Interface Impl

IValueSeries IUnitEntity.GetUnit() => Location; 
#endregion
#region Properties

private IfcCartesianPoint4 location;
[EntityAttribute]
public IfcCartesianPoint4 Location {
	get {
		return this.location;
	}
	set {
		this.location = value;
	}
}
#endregion Properties
}
}
