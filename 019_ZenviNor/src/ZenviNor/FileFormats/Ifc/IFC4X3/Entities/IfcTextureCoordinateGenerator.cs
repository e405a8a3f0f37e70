using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextureCoordinateGenerator : IfcTextureCoordinate {
	private IfcLabel mode;
	private IfcCollection<IfcReal> parameter;
	[Required]
	public IfcLabel Mode {
		get {
			return this.mode;
		}
		set {
			mode = value;
		}
	}
	[Required]
	[Inverse(ItemType = typeof(IfcReal))]
	public IfcCollection<IfcReal> Parameter {
		get {
			return this.parameter;
		}
		set {
			parameter = value;
		}
	}
}
}
