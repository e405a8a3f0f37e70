using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextureCoordinateIndicesWithVoids : IfcTextureCoordinateIndices {
	private IfcCollection2D<IfcPositiveInteger> innerTexCoordIndices;
	[Required]
	[Inverse(ItemType = typeof(IfcPositiveInteger))]
	public IfcCollection2D<IfcPositiveInteger> InnerTexCoordIndices {
		get {
			return this.innerTexCoordIndices;
		}
		set {
			innerTexCoordIndices = value;
		}
	}
}
}
