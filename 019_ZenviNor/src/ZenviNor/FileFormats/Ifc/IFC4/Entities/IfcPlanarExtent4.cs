using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPlanarExtent4 : IfcGeometricRepresentationItem4 , IIfcSizedEntity, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity {
#region IIfcSizedEntity Interface Impl

double IIfcSizedEntity.GetWidth() => SizeInX.Value;

double IIfcSizedEntity.GetHeight() => SizeInY.Value; 
#endregion
#region Properties

private IfcLengthMeasure4 sizeInX;
[EntityAttribute]
public IfcLengthMeasure4 SizeInX {
	get {
		return this.sizeInX;
	}
	set {
		this.sizeInX = value;
	}
}

private IfcLengthMeasure4 sizeInY;
[EntityAttribute]
public IfcLengthMeasure4 SizeInY {
	get {
		return this.sizeInY;
	}
	set {
		this.sizeInY = value;
	}
}
#endregion Properties
}
}
