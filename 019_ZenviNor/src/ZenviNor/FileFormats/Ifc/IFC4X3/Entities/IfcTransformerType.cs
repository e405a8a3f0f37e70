using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTransformerType : IfcEnergyConversionDeviceType {
	private IfcTransformerTypeEnum? predefinedType;
	[Required]
	public IfcTransformerTypeEnum? PredefinedType {
		get {
			return this.predefinedType;
		}
		set {
			predefinedType = value;
		}
	}
}
}
