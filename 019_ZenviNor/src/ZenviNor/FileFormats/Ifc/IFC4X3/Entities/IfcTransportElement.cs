using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTransportElement : IfcTransportationDevice {
	private IfcTransportElementTypeEnum? predefinedType;
	[Required]
	public IfcTransportElementTypeEnum? PredefinedType {
		get {
			return this.predefinedType;
		}
		set {
			predefinedType = value;
		}
	}
}
}
