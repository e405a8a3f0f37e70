using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPolygonalFaceSet4 : IfcTessellatedFaceSet4 , IIfcAggregate, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity {
#region IIfcAggregate Interface Impl

IfcCollection<IEntityIdProvider> IIfcAggregate.GetParts() => Faces.Select<IEntityIdProvider>(a => a); 

IfcCollection<IfcCollection<IScalarValue2>> IIfcAggregate.GetPartGroups() => Coordinates.CoordList.Select<IfcCollection<IScalarValue2>>(a => a.Select<IScalarValue2>(b => b)); 

bool IIfcAggregate.IsComposite() => Closed.Value; 
#endregion
#region Properties

private IfcBoolean4 closed;
[EntityAttribute]
public IfcBoolean4 Closed {
	get {
		return this.closed;
	}
	set {
		this.closed = value;
	}
}

private IfcCollection<IfcIndexedPolygonalFace4> faces;
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcIndexedPolygonalFace4))]
public IfcCollection<IfcIndexedPolygonalFace4> Faces {
	get {
		return this.faces;
	}
	set {
		this.faces = value;
	}
}

private IfcCollection<IfcPositiveInteger4> pnIndex;
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcPositiveInteger4))]
public IfcCollection<IfcPositiveInteger4> PnIndex {
	get {
		return this.pnIndex;
	}
	set {
		this.pnIndex = value;
	}
}
#endregion Properties
}
}
