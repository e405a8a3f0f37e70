using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextureCoordinateIndices : IfcEntityBase {
	private IfcCollection<IfcPositiveInteger> texCoordIndex;
	private IfcIndexedPolygonalFace texCoordsOf;
	[Required]
	[Inverse(ItemType = typeof(IfcPositiveInteger))]
	public IfcCollection<IfcPositiveInteger> TexCoordIndex {
		get {
			return this.texCoordIndex;
		}
		set {
			texCoordIndex = value;
		}
	}
	[Required]
	public IfcIndexedPolygonalFace TexCoordsOf {
		get {
			return this.texCoordsOf;
		}
		set {
			texCoordsOf = value;
		}
	}
	private bool IsTexCoordIndicesOf(IfcIndexedPolygonalTextureMap textureMap) {
		return textureMap.TexCoordIndices.Equals(this);
	}
}
}
