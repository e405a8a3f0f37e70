using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextureVertex : IfcPresentationItem {
	private IfcCollection<IfcParameterValue> coordinates;
	[Required]
	[Inverse(ItemType = typeof(IfcParameterValue))]
	public IfcCollection<IfcParameterValue> Coordinates {
		get {
			return this.coordinates;
		}
		set {
			coordinates = value;
		}
	}
}
}
