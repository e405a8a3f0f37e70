using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcThirdOrderPolynomialSpiral : IfcSpiral {
	private IfcLengthMeasure cubicTerm;
	private IfcLengthMeasure quadraticTerm;
	private IfcLengthMeasure linearTerm;
	private IfcLengthMeasure constantTerm;
	[Required]
	public IfcLengthMeasure CubicTerm {
		get {
			return this.cubicTerm;
		}
		set {
			cubicTerm = value;
		}
	}
	[Required]
	public IfcLengthMeasure QuadraticTerm {
		get {
			return this.quadraticTerm;
		}
		set {
			quadraticTerm = value;
		}
	}
	[Required]
	public IfcLengthMeasure LinearTerm {
		get {
			return this.linearTerm;
		}
		set {
			linearTerm = value;
		}
	}
	[Required]
	public IfcLengthMeasure ConstantTerm {
		get {
			return this.constantTerm;
		}
		set {
			constantTerm = value;
		}
	}
}
}
