using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPointOnSurface4 : IfcPoint4 {
#region Properties

private IfcSurface4 basisSurface;
[EntityAttribute]
public IfcSurface4 BasisSurface {
	get {
		return this.basisSurface;
	}
	set {
		this.basisSurface = value;
	}
}

private IfcParameterValue4 pointParameterU;
[EntityAttribute]
public IfcParameterValue4 PointParameterU {
	get {
		return this.pointParameterU;
	}
	set {
		this.pointParameterU = value;
	}
}

private IfcParameterValue4 pointParameterV;
[EntityAttribute]
public IfcParameterValue4 PointParameterV {
	get {
		return this.pointParameterV;
	}
	set {
		this.pointParameterV = value;
	}
}
#endregion Properties
}
}
