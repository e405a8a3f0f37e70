using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextureVertexList : IfcPresentationItem {
	private IfcCollection2D<IfcParameterValue> texCoordsList;
	[Required]
	[Inverse(ItemType = typeof(IfcParameterValue))]
	public IfcCollection2D<IfcParameterValue> TexCoordsList {
		get {
			return this.texCoordsList;
		}
		set {
			texCoordsList = value;
		}
	}
}
}
