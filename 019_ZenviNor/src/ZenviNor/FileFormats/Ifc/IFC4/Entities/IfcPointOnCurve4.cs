using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPointOnCurve4 : IfcPoint4 {
#region Properties

private IfcCurve4 basisCurve;
[EntityAttribute]
public IfcCurve4 BasisCurve {
	get {
		return this.basisCurve;
	}
	set {
		this.basisCurve = value;
	}
}

private IfcParameterValue4 pointParameter;
[EntityAttribute]
public IfcParameterValue4 PointParameter {
	get {
		return this.pointParameter;
	}
	set {
		this.pointParameter = value;
	}
}
#endregion Properties
}
}
