namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextureMap : IfcTextureCoordinate {
	private IfcCollection<IfcTextureVertex> vertices;
	private IfcFace mappedTo;
	[Required]
	[Inverse(ItemType = typeof(IfcTextureVertex))]
	public IfcCollection<IfcTextureVertex> Vertices {
		get {
			return this.vertices;
		}
		set {
			vertices = value;
		}
	}
	[Required]
	public IfcFace MappedTo {
		get {
			return this.mappedTo;
		}
		set {
			mappedTo = value;
		}
	}
}
}
