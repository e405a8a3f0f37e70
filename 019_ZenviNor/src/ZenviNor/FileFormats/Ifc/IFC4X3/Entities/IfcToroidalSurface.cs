using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcToroidalSurface : IfcElementarySurface {
	private IfcPositiveLengthMeasure majorRadius;
	private IfcPositiveLengthMeasure minorRadius;
	[Required]
	public IfcPositiveLengthMeasure MajorRadius {
		get {
			return this.majorRadius;
		}
		set {
			majorRadius = value;
		}
	}
	[Required]
	public IfcPositiveLengthMeasure MinorRadius {
		get {
			return this.minorRadius;
		}
		set {
			minorRadius = value;
		}
	}
}
}
